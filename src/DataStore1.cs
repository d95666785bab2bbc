/*
 * Static access to two persisted objects, user data and app data, each tied to a fixed file name
 * handed to IOData. The static fields stay null until the matching Load runs, and Save writes
 * whatever the field holds at that moment.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataStore1
{
    #region DataUser
    public static string name_file_user = "calnerel.vertex.u";
    public static DataUser dataUser;
    #endregion

    #region DataApp
    public static string name_file_app = "calnerel.vertex.a";
    public static DataApp dataApp;
    #endregion

    #region  DataUser Function
    public static bool ExistDataUser() { 
       return IOData.ExistSaved(name_file_user); 
    }

    public static bool ExistDataApp() { 
        return IOData.ExistSaved(name_file_app); 
    }
    #endregion
    #region  DataUser Function
    public static void LoadDataUser()
    {
        // The as cast yields null if the stored object is not a DataUser.
        dataUser = IOData.Load(name_file_user) as DataUser;		
    }

    public static void LoadDataApp()
    { dataApp = IOData.Load(name_file_app) as DataApp; }

    //----------------------------------
    public static void SaveDataUser()
    {
        Debug.Log("SaveUser");
        IOData.Save(dataUser, name_file_user);
    }

    public static void SaveDataApp()
    {
        Debug.Log("SaveApp");
        IOData.Save(dataApp, name_file_app);
    }

    //----------------------------------
    public static void DeleteDataUser()
    { Debug.Log("DeleteUser");
        IOData.Remove(name_file_user); }

    public static void DeleteDataApp()
    { Debug.Log("DeleteApp");
        IOData.Remove(name_file_app); }
    #endregion
}
