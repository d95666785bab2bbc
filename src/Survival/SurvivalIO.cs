using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;

namespace Survival
{
    public static class SurvivalIO
    {
        public static string fileExt = "surv"; //extension del archivos
        public static string folderStore = "survival"; //Nombre de la carpeta donde se almacenará el contenido de los survival
        public static string folderPath = Path.Combine(Application.persistentDataPath, folderStore); //Sitio donde se almacenará el contenido de los survival

        /// <summary>
        /// Obtiene la información de todos los ficheros survival de la carpeta folderPath
        /// </summary>
        public static List<DataSurvivalMinimal> GetAllInfo()
        {
            var result = new List<DataSurvivalMinimal>();
            var files = GetFiles(true);
            for (int i = 0; i < files.Count; i++)
            {
                var info = GetInfo(files[i]);
                if (info != null)
                {
                    result.Add(new DataSurvivalMinimal(info, Path.GetFileName(files[i])));
                }
            }
            result = result.OrderBy(e => e.numberSurvival).ToList();
            return result;
        }

        /// <summary>
        /// Shift applied by Caesar when saving; LoadFile applies its negation, so every stored file
        /// must be written and read with the same value.
        /// </summary>
        private static readonly short key = 42; //Aqui abra una key para cifrar los archivos surv
        /// <summary>
        /// Lee el Json de un archivo survival
        /// </summary>
        public static JSONNode GetInfo(string pathFile)
        {
            var content = LoadFile(pathFile);
            if (content == null) return null;
            try
            {
                return JSON.Parse(content);
            }
            catch (Exception)
            {
                Debug.LogError("GetInfo Exception");
                return null;
            }
        }

        /// <summary>
        /// Writes the config as JSON shifted by key; the file is only readable back through
        /// LoadFile.
        /// </summary>
        public static void SaveJson(SurvivalConfig survivalConfig, string pathFile)
        {
            var info = JsonUtility.ToJson(survivalConfig);
            File.WriteAllText(pathFile, Caesar(info, key));
            Debug.Log("Save:" + pathFile);
        }

        /// <summary>
        /// Fills the given config in place; returns false when the file is missing or the JSON is
        /// rejected, leaving earlier field values as they were.
        /// </summary>
        public static bool ImportJson(SurvivalConfig survivalConfig, string pathFile)
        {
            string oldFile = LoadFile(pathFile);
            if (oldFile == null) return false;
            try
            {
                JsonUtility.FromJsonOverwrite(oldFile, survivalConfig);
            }
            catch (Exception)
            {
                Debug.LogError("ImportJson Exception");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates the storage folder on demand so a following write does not fail on a missing
        /// directory.
        /// </summary>
        public static string PathSurvival(string fileName)
        {
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            return Path.Combine(folderPath, fileName);
        }

        public static List<string> GetFiles(bool getFullname)
        {
            // No folder yet means nothing has been stored, so an empty list is returned instead of
            // throwing.
            if (!Directory.Exists(folderPath)) return new List<string>();
            DirectoryInfo d = new DirectoryInfo(folderPath);

            FileInfo[] directoryInfo = d.GetFiles("*." + fileExt);
            List<string> files = new List<string>();
            foreach (FileInfo file in directoryInfo)
            {
                files.Add(getFullname ? file.FullName : file.Name);
            }
            return files;
        }

        public static string LoadFile(string pathFile)
        {
            if (!File.Exists(pathFile)) return null;
            var content = File.ReadAllText(pathFile);
            // Undoes the shift applied in SaveJson.
            return Caesar(content, (short)-key);
        }

        /// <summary>
        /// Shifts every UTF-16 unit by shift and wraps past the char range, so a shift and its
        /// negation round-trip. Example: 'A' (65) with shift 42 gives 107.
        /// </summary>
        public static string Caesar(this string source, short shift)
        {

            int maxCharValue = Convert.ToInt32(char.MaxValue);
            int minCharValue = Convert.ToInt32(char.MinValue);
            char[] buffer = source.ToCharArray();

            for (int i = 0; i < buffer.Length; i++)
            {

                int convertedValue = Convert.ToInt32(buffer[i]) + shift; // Gets the character value and adds the shift

                // Wrapping subtracts or adds char.MaxValue (65535), not 65536, so wrapped values
                // land one off the plain modular result; both directions use the same rule.
                if (convertedValue > maxCharValue) // Checks if the sum is greater than max
                {
                    convertedValue -= maxCharValue;
                }
                else if (convertedValue < minCharValue) // Checks if the sum is less than min
                {
                    convertedValue += maxCharValue;
                }
                buffer[i] = Convert.ToChar(convertedValue); // Sets the character to the new value.
            }

            return new string(buffer);
        }
    }
}
