using System.IO;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;


/**
 * Clase que guarda datos localmente, sirve para guardar la lista de amigos, y otros
 */
public class IOData {

	//	CONSTRUCTOR
	public IOData() {
	}

	/**
	 * @brief Metodo que permite cargar un objeto contenido en un fichero
	 * @param	[in]	name_file		Nombre o ruta del fichero a cargar
	 * @return		El objeto cargado
	 */
	public static object Load( string name_file ) {

		BinaryFormatter binf = new BinaryFormatter();

		// Every file goes under Application.persistentDataPath, joined with "/"; name_file may
		// carry subfolders.
		if(File.Exists(Application.persistentDataPath + "/" + name_file)){

			FileStream file = File.Open(Application.persistentDataPath + "/" + name_file, FileMode.Open);

			// BinaryFormatter returns the saved object graph as object, so the caller has to cast
			// it back to the saved type.
			object data = binf.Deserialize(file);
			file.Close ();

			return data;
		}


		// Null means no file was found, so a caller cannot tell a missing file from a saved null.
		return null;
	}

 	/**
	 * @brief Metodo que permite guardar un objeto en un fichero
	 * @param	[in]	to_save		Objeto a guardar
	 * @param	[in]	name_file	Nombre o ruta del fichero a guardar
	 */
	public static void Save( object to_save, string name_file ) {

		BinaryFormatter binf = new BinaryFormatter();
		FileStream file;

		// An existing file is opened in place and a missing one is created.
		if(File.Exists(Application.persistentDataPath + "/" + name_file)){
			file = File.Open(Application.persistentDataPath + "/" + name_file, FileMode.Open);
		}else{
			file = File.Create(Application.persistentDataPath + "/" + name_file);
		}

		binf.Serialize(file,to_save);
		file.Close ();
	}

	/**
	 * @brief Metodo que permite eliminar un objeto contenido en un fichero
	 * @param	[in]	name_file	Nombre o ruta del fichero
	 */
	public static void Remove( string name_file ){

		// Removing a file that does not exist does nothing.
		if(File.Exists(Application.persistentDataPath + "/" + name_file)){
			File.Delete (Application.persistentDataPath + "/" + name_file);
		}

	}

	/// <summary>
	/// This builds the same path as Load, Save and Remove, so the same name_file finds the same
	/// file.
	/// </summary>
	public static bool ExistSaved( string name_file ){
		return File.Exists (Application.persistentDataPath + "/" + name_file);
	}
}
