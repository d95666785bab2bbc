/*
 * Fills the serialized adventure worlds and levels from MapDB in the editor, so their names match
 * the configured worlds and maps. Entries are matched by position: word[0] takes the first world
 * GetWorldAdventure returns, and each level takes the map at its own index. A missing world or map
 * does not stop the fill; that entry gets an error text as its name, so gaps show up in the
 * inspector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Adventure
{
    //Auto Fill all data
    public class AdventureDB : MonoBehaviour
    {
        public MapDB mapDB;
        public SettingWord[] word;

       /// <summary>
       /// Unity calls this when an inspector value changes. Example: a world with 3 maps and 5
       /// levels gives levels 3 and 4 the error name, while their indexMap is still set to 3 and 4.
       /// </summary>
       public void OnValidate()
        {
            if (word == null || mapDB == null)
                return;

            SettingWorld[] worlds = mapDB.GetWorldAdventure();
            for (int indexWord = 0; indexWord < word.Length; indexWord++)
            {
                // The check covers array length and a null world from GetWorldAdventure.
                if (worlds.Length > indexWord && worlds[indexWord] != null)
                {
                    //Set world data
                    word[indexWord].name = worlds[indexWord].Name;

                    // indexMap always equals the level's position in the array, whatever was typed
                    // in.
                    for (int j = 0; j < word[indexWord].levels.Length; j++)
                    {
                        //Set index level
                        word[indexWord].levels[j].indexMap = j;

                        //Set level data
                        if (worlds[indexWord].maps.Length > j)
                        {
                            word[indexWord].levels[j].name = worlds[indexWord].maps[j].Name;
                        }
                        else { word[indexWord].levels[j].name = "ERROR:El map con id=" + j + " no existe"; }
                    }
                }
                else { word[indexWord].name = "ERROR: El mundo con id="+(indexWord+1)+" no existe"; }
            }
        }
    }

    [Serializable]
    public class SettingWord
    {
        public string name;
        public int indexWord;
        public Vector2 sizeDelta;

        public SettingLevel[] levels;
    }

    [Serializable]
    public class SettingLevel
    {
        public string name;

        //Auto genered
        public int indexMap;

        public TypeNode typeNode;

        public List<int> levelDepende;

        public Vector2 position;

        //Recompensas
        public SettingRecompensa recompensa_1;
        public SettingRecompensa recompensa_2;

        [Header("Time Start")]
        public int start1_second;
        public int start2_second;
        public int start3_second;

        [Header("Unblock Next World")]
        public bool unblockNextWorld;
    }

    [Serializable]
    public class SettingRecompensa
    {
        public int monedas;
        public int diamantes;
    }
}
