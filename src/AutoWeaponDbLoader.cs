/*
 * Turns tab-separated text pasted into the inspector into weapon rows and writes them into the
 * WeaponDB on the same object. Because the component runs in edit mode, Update reparses the text
 * through ClearData, keeping dataParceItem, countElements and the corruption flags current.
 * ResetData then rebuilds the weapon array from the parsed rows. SetData instead overwrites the
 * stats of the existing entries, only when the counts match, and keeps their sprites and prefabs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

[System.Serializable]
public class DataParceItem
{
    public string name;
    public List<string> data = new List<string>();

    /*
     0"DE_ID: weapon",
     1"DE_NAME: arma",
     2"DE_CHARACTER: Aqua",
              
     3"DE_LEVEL: 0",
     4"DE_PHYATK: 8.5",
     5"DE_MAGATK: 7",
               
     6"DE_PHYDEF: 1.5",
     7"DE_MAGDEF: 2",
               
     8"DE_PRICE: 100"
    */
    public void AddData(string d)
    {
        // name collects every field followed by '|', giving the row a readable label in the
        // inspector.
        name += (d + "|");
        data.Add(d);
    }

    /// <summary>
    /// Writes the parsed columns onto the given item and returns that same object; the numeric
    /// columns must hold integer text for int.Parse.
    /// </summary>
    public WeaponItem SetDataWeaponItem(WeaponItem copia)
    {
        copia.name = data[(int)E_DataUser.NAME];
        copia.level = int.Parse(data[(int)E_DataUser.LEVEL]);
        copia.phyAtk = int.Parse(data[(int)E_DataUser.PHYATK]);
        copia.magAtk = int.Parse(data[(int)E_DataUser.MAGATK]);
        copia.phyDef = int.Parse(data[(int)E_DataUser.PHYDEF]);
        copia.magDef = int.Parse(data[(int)E_DataUser.MAGDEF]);
        copia.setPrice = int.Parse(data[(int)E_DataUser.PRICE]);

        return copia;
    }

    /// <summary>
    /// Creates a fresh item, so fields not in the text, such as icon_1 and weaponPrefab, stay
    /// unset.
    /// </summary>
    public WeaponItem GetWeaponItem()
    {
        return new WeaponItem()
        {
            name =data[(int)E_DataUser.NAME],
            level=int.Parse(data[(int)E_DataUser.LEVEL]),
            phyAtk = int.Parse(data[(int)E_DataUser.PHYATK]),
            magAtk = int.Parse(data[(int)E_DataUser.MAGATK]),

            phyDef = int.Parse(data[(int)E_DataUser.PHYDEF]),
            magDef = int.Parse(data[(int)E_DataUser.MAGDEF]),
            setPrice = int.Parse(data[(int)E_DataUser.PRICE]),
        };
    }
}

[ExecuteInEditMode]
[RequireComponent(typeof(WeaponDB))]
public class AutoWeaponDbFill : MonoBehaviour
{
    public WeaponType weaponType;

    [TextArea(4, 20)]
    public string data;

    [Header("Data Clear")]
    public int countElements;
    public bool isCorrupto;
    public int lineCorrupto;
    public List<DataParceItem> dataParceItem;
    void Update()
    {
        ClearData();
    }

    public void ResetData()
    {
        // Replaces the whole array with one sized to the parsed row count, discarding the previous
        // items.
        GetComponent<WeaponDB>().weaponList = new WeaponItem[dataParceItem.Count];
        var weaponsList = GetComponent<WeaponDB>().weaponList;
        for (int i = 0; i < weaponsList.Length; i++)
        {
            weaponsList[i] = dataParceItem[i].GetWeaponItem();
            weaponsList[i].type = weaponType;
        }

        Debug.Log("Datos reseteados");
    }

    public void SetData()
    {
        // Row i is written to weapon i, so the counts must match before anything is changed.
        if (CamSetValue())
        {
            var weaponsList = GetComponent<WeaponDB>().weaponList;
            for (int i = 0; i < weaponsList.Length; i++)
            {
                weaponsList[i] = dataParceItem[i].SetDataWeaponItem(weaponsList[i]);
                weaponsList[i].type = weaponType;
            }

            Debug.Log("Datos insertados");
        }
    }

    public bool CamSetValue()
    {
        return (GetComponent<WeaponDB>().weaponList.Length == dataParceItem.Count);
    }

    public void ClearData()
    {
        // Tabs are rewritten to '|' in the stored text itself, so a literal '|' in the paste also
        // splits fields.
        data = Regex.Replace(this.data, @"[\u0009]", "|");

        isCorrupto = false;
        lineCorrupto = -1;

        countElements = 0;
        dataParceItem = new List<DataParceItem>() { new DataParceItem() };

        // Both flags turn true on any other character. A '|' or newline only ends a field or row
        // when one is pending, so repeated separators and blank lines add nothing.
        bool ceparador = false;
        bool saltoLinea = false;

        int countDataElement = 0;
        string dataItem = string.Empty;

        data.ToList().ForEach(c =>
        {
            if (c == '\n')
            {
                if (saltoLinea)
                {
                    saltoLinea = false;

                    dataParceItem.LastOrDefault().AddData(dataItem);
                    dataParceItem.Add(new DataParceItem());

                    // countDataElement counts fields closed by '|', so a valid row has 8
                    // separators and 9 fields, as in "weapon|arma|Aqua|0|8|7|1|2|100".
                    // lineCorrupto keeps the zero-based index of the last bad row.
                    if (countDataElement != 8)
                    {
                        lineCorrupto = countElements;
                        isCorrupto = true;
                    }

                    dataItem = string.Empty;
                    countDataElement = 0;
                    countElements += 1;
                }
            }
            else if (c == '|')
            {
                if (ceparador)
                {
                    ceparador = false;

                    dataParceItem.LastOrDefault().AddData(dataItem);

                    dataItem = string.Empty;
                    countDataElement += 1;
                }
            }
            else
            { saltoLinea = ceparador = true; dataItem += c; }
        });

        // An empty item is opened after each row, so the last item is either that empty one or a
        // row not ended by a newline, and removing it drops both. The list starts with one item
        // and only grows, so this check always passes.
        if (dataParceItem.Count > 0)
        {
            dataParceItem.RemoveAt(dataParceItem.Count - 1);
        }
    }
}

/// <summary>
/// Column index of each field in a pasted row (see DataParceItem).
/// </summary>
public enum E_DataUser
{
    /// <summary>
    /// Implicit values follow LEVEL: PHYATK 4, MAGATK 5, PHYDEF 6, MAGDEF 7, PRICE 8; columns 0 and
    /// 2 are not read.
    /// </summary>
    NAME = 1,
    LEVEL = 3,
    PHYATK,
    MAGATK,
    PHYDEF,
    MAGDEF,
    PRICE
}
