/*
 * Persists objects that implement JsonSerializable as JSON text files in a folder under Unity's
 * persistent data path, shifting every character before writing and shifting it back after
 * reading. Save serializes with JsonUtility, shifts by key and writes to PathFile; Load reads
 * through _load, which reverses the shift, then overwrites the object's fields. LoadOrCreate
 * combines them so that a missing or unreadable file is written from the object's current values.
 */
using UnityEngine;
using System;
using System.IO;

[Serializable]
public static class IOJson
{
	#region public API
	public static string folderStore = "save";

	public static void Save(this JsonSerializable obj)
	{
		string returnJson = string.Empty;
		returnJson = JsonUtility.ToJson(obj);
		File.WriteAllText(PathFile(obj), returnJson.Caesar(key));
		Debug.Log("Saved:" + PathFile(obj));
		return;
	}

	/// <summary>
	/// If the file exists, it is read, otherwise it is created
	/// </summary>
	/// <returns>The loaded or created object.</returns>
	/// <param name="obj">Object.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T LoadOrCreate<T>( this JsonSerializable obj )
	{
		// When Load returns false, obj keeps its in-memory values, and Save then writes those out.
		if( !obj.Load() ) obj.Save();	// Attempt to get the file, if not exist, save it
		return (T)(object)obj;
	}

	public static bool Load(this JsonSerializable obj)
	{
		string loadData = _load(PathFile(obj));
		if (loadData == null) return false;	//File not exist
		// FromJsonOverwrite fills the existing instance instead of creating one, so fields absent
		// from the file keep their current values.
		try { JsonUtility.FromJsonOverwrite(loadData, obj); }
		catch (Exception)
		{
			Debug.LogError("ImportJson Exception");
			return false;
		}
		return true;
	}

	public static void Delete(this JsonSerializable obj)
	{
        Debug.Log("NO IMPLEMENTADO");
		return;
	}
	public static bool Exist(this JsonSerializable obj)
	{
		return File.Exists(PathFile(obj));
	}


	#endregion

	#region tools

	public static string folderPath
	{
		get
		{
			string ret = string.Empty;
			// Only in play mode is the directory created and Path.Combine used; outside play mode
			// the path is joined with "/" and nothing is created.
			if (Application.isPlaying)
			{
				ret = Path.Combine(Application.persistentDataPath, IOJson.folderStore);
				if (!Directory.Exists(ret))
				{
					Directory.CreateDirectory(ret);
				}
			}
			else
			{
				ret = Application.persistentDataPath + "/" + IOJson.folderStore;
			}
			return ret;
		}
	}

	public static string PathFile(JsonSerializable obj) { return (Application.isPlaying) ? Path.Combine(folderPath, obj.NameFile()) : folderPath + "/" + obj.NameFile(); }

	static string _load(string pathFile)
	{
		// No esta el archivo
		if (!File.Exists(pathFile)) return null;
		// Coge el archivo
		string loadedData = File.ReadAllText(pathFile);

		// Negating key and casting back to short reverses the shift that Save applied.
		return loadedData.Caesar((short)-key);
	}

	public static string Caesar(this string source, short shift)
	{
		var maxChar = Convert.ToInt32(char.MaxValue);
		var minChar = Convert.ToInt32(char.MinValue);
		var buffer = source.ToCharArray();
		for (int i = 0; i < buffer.Length; i++)
		{
			// Results outside the char range are brought back by adding or subtracting maxChar;
			// for example, char 10 with shift -42 gives -32, which becomes 65503.
			var shifted = Convert.ToInt32(buffer[i]) + shift;
			if (shifted > maxChar) shifted -= maxChar;
			else if (shifted < minChar) shifted += maxChar;

			buffer[i] = Convert.ToChar(shifted);
		}

		return new string(buffer);
	}
	static readonly short key = 42;
	#endregion
}
