/*
 * Saves Adventure progress after a level is won on the server. It flags the level in the app data
 * for the victory screen, records the finish time, grants the first-clear or repeat reward, may
 * unlock the next world, recomputes stars, and writes both user and app data. Nothing is saved on
 * defeat, on a client, or when the user has no entry for the current world. Worlds are indexed
 * from zero here, so world_select is reduced by one.
 */
using Adventure; 
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Networking;

public static class VictoryDataSave
{
    public static void SaveVictoryData(this ControllerVictory controllerVictory, bool victory)
    {
        DataMapConfig dataMapConfig = controllerVictory.DataMapConfig;

        int worldAventura = dataMapConfig.world_select - 1;

        DataUserWorld dataUserWorld = DataStore1.dataUser.dataAdventure.GetWorld(worldAventura);
        if (dataUserWorld != null && victory && NetworkServer.active)
        {
            DataAppWorld dataAppWorld = DataStore1.dataApp.GetWorld(worldAventura);

            if (dataAppWorld != null)
            {
                DataAppLevel dataAppWorldLevel = dataAppWorld.AddDataAppLevel(dataMapConfig.map_select);
                dataAppWorldLevel.triggerVictory = true;

                // The finish time is the game clock's minute and second when this method runs.
                SimpleDate victoryDate = new SimpleDate {
                    minute = controllerVictory.spawnReloj.reloj.minute,
                    second = controllerVictory.spawnReloj.reloj.second
                };

                DataUserLevel dataUserLevel = dataUserWorld.GetLevel(dataMapConfig.map_select);
                // First clear of this level: it is flagged as newly unlocked, both stored times
                // start at this victory, and reward 1 is paid.
                if (dataUserLevel == null)
                {
                    dataAppWorldLevel.triggerUnloked = true;

                    dataUserLevel = new DataUserLevel
                    {
                        indexMap = dataMapConfig.map_select,
                        highestDate = victoryDate,
                        lastDate = victoryDate
                    };

                    //obtener Recompensa
                    ObtenerRecompensa(controllerVictory, worldAventura, dataUserLevel.indexMap, 1);

                    dataUserWorld.levelsVictory.Add(dataUserLevel);
                }
                else
                {
                    dataUserLevel.lastDate = victoryDate;

                    //Para Objtener Estrellas Debes comparar hightestdate con victorydate
                    if(dataUserLevel.highestDate > victoryDate)
                    {
                        dataUserLevel.highestDate = victoryDate;

                        dataAppWorldLevel.triggerNewRecord = true;
                    }

                    //obtener Recompensa
                    ObtenerRecompensa(controllerVictory, worldAventura, dataUserLevel.indexMap, 2);
                }

                //Desbloquear el proximo mundo
                dataAppWorldLevel.triggerUnlokedWorld = VerificarNextWorld(controllerVictory, worldAventura, dataUserLevel.indexMap);

                //Evaluar Estrellas
                ObtenerEstrellas(controllerVictory, worldAventura, dataUserLevel, dataAppWorldLevel);

                DataStore1.SaveDataUser();
                DataStore1.SaveDataApp();
            }
        }
    }

    /// <summary>
    /// Stars come from the best time compared with three thresholds, strictest first: under
    /// start3_second gives 3, under start2_second gives 2, under start1_second gives 1, otherwise
    /// 0. For example, thresholds 60/90/120 and a best time of 75 seconds give 2. triggerNewStar is
    /// set whenever the count changes.
    /// </summary>
    static void ObtenerEstrellas(ControllerVictory controllerVictory, int worldAventura, DataUserLevel dataUser, DataAppLevel dataApp)
    {
        AdventureDB adventureDB = controllerVictory.adventureDB;
        if (adventureDB != null)
        {
            int numStars = dataUser.stars;

            SettingLevel levelSetting = adventureDB.word[worldAventura].levels[dataUser.indexMap];

            int totalSecondVictory = dataUser.highestDate.TotalSeconds();

            if (totalSecondVictory < levelSetting.start3_second)
            {
                dataUser.stars = 3;
            }
            else
            {
                if (totalSecondVictory < levelSetting.start2_second)
                {
                    dataUser.stars = 2;
                }
                else
                {
                    if (totalSecondVictory < levelSetting.start1_second)
                    {
                        dataUser.stars = 1;
                    }
                    else
                    {
                        dataUser.stars = 0;
                    }
                }
            }

            if (dataUser.stars != numStars)
            {
                dataApp.triggerNewStar = true;
            }
         }  
    }

    /// <summary>
    /// Returns true only when this level unlocks the next world and the user did not have that
    /// world yet. Winning such a level in the last world sets AdventureVictoryAllWorld instead and
    /// returns false.
    /// </summary>
    static bool VerificarNextWorld(ControllerVictory controllerVictory, int worldAventura, int indexMap)
    {
        AdventureDB adventureDB = controllerVictory.adventureDB;
        SettingLevel levelSetting = adventureDB.word[worldAventura].levels[indexMap];

        if (levelSetting.unblockNextWorld)
        {
            int nextWorldIndex = worldAventura + 1;

            if (nextWorldIndex < adventureDB.word.Length)
            {
                DataUserWorld dataNextWorld = DataStore1.dataUser.dataAdventure.GetWorld(nextWorldIndex);

                if (dataNextWorld == null) //no ha sido desbloqueado
                {
                    //Nuevo mundo desbloqueado
                    DataStore1.dataUser.dataAdventure.AddNewWorld(nextWorldIndex);
                    return true;
                }
            }
            else
            {
                ControllerVictory.AdventureVictoryAllWorld = true;
            }
        }
        return false;
    }

    /// <summary>
    /// Adds coins and diamonds from recompensa_1 when recompensa is 1, and from recompensa_2 for
    /// any other value.
    /// </summary>
    static void ObtenerRecompensa(ControllerVictory controllerVictory, int worldAventura, int indexMap, int recompensa)
    {
        AdventureDB adventureDB = controllerVictory.adventureDB;
        if (adventureDB == null)
        {
            Debug.LogError("!!!!!!!!!!!!!FALTA LA BASE DE DATOS DE ADVENTURE!!!!!!!!!!!!!!!!!!!");
        }
        SettingLevel levelSetting = adventureDB.word[worldAventura].levels[indexMap];

        if (recompensa == 1)
        {
            DataStore1.dataUser.recursos.monedas += levelSetting.recompensa_1.monedas;
            DataStore1.dataUser.recursos.diamantes += levelSetting.recompensa_1.diamantes;
        }
        else
        {
            DataStore1.dataUser.recursos.monedas += levelSetting.recompensa_2.monedas;
            DataStore1.dataUser.recursos.diamantes += levelSetting.recompensa_2.diamantes;
        }
    }
}
