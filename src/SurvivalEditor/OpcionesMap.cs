/*
 * Drives the map file menu: opening, creating and saving the survival map held in survivalConfig.
 * A chosen path is split into v_directoryPath and v_fileName. PathFull joins them again for
 * saving, and OpenPath uses the directory to show the folder. Opening and creating both go through
 * LoadSurvival, which imports the JSON. Only when the import succeeds does it record the path and
 * rebuild the event, instance and character lists and the world.
 */
using SimpleFileBrowser;
using Survival;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace SurvivalEditor {
    public class OpcionesMap : MonoBehaviour {
        public SurvivalConfig survivalConfig;

        [TextArea]
        public string v_directoryPath;
        [TextArea]
        public string v_fileName;

        public InputField inputPath;
        public InfoSurvival infoSurvival;

        public ListSurvivalEvents ListSurvivalEvents;
        public ListSurvivalInstances ListSurvivalInstances;
        public ListSurvivalCharacters ListSurvivalCharacters;

        public WorldPlatform WorldPlatform;

        public BrowserLoadMapSurvival browserLoad;
        public BrowserNewMapSurvival browserNew;
        public DialogAlert dialogAlert;

        void Start() {
            infoSurvival.Init();
            browserLoad.Init(Survival.SurvivalIO.folderPath, Survival.SurvivalIO.fileExt);
            dialogAlert.Init();
        }

        public string PathFull {
            get {
                return Path.Combine(DirectoryPathJson, NameJson);
            }
        }
        public string DirectoryPathJson {
            get {
                return v_directoryPath;
                
            }
            
        }
        public string NameJson {
            get {
                return v_fileName;

            }
        }
        public void OpenPath() {
            if (Directory.Exists(DirectoryPathJson)) {
                Application.OpenURL(DirectoryPathJson);
            }else {
                dialogAlert.Show("Error", "Directorio no existe:"+ DirectoryPathJson, "Ok");
            }
        }

        public void OpenMap() {
            StartCoroutine(
                browserLoad.LoadSurvival("Seleccione el mapa", 
                (string path) => {
                    // A null or empty path means nothing was chosen, so the current map stays
                    // loaded.
                    if (path == null || path == "") {
                        return;
                    }
                    if (LoadSurvival(path)) {
                        Debug.Log("Mapa Cargado");
                    } else {
                        Debug.LogError("Fichero no existe o no tiene un formato correcto:" + DirectoryPathJson);
                    }
                }, 
                ()=>{})
                );
        }
        private bool LoadSurvival(string path) {
            if (Survival.SurvivalIO.ImportJson(survivalConfig, path)) {
                UpdateInput(path);
                return true;
            }
            return false;
        }

        public void SaveMap() {
            dialogAlert.Show("Salvar Mapa", "Desea guardar el mapa ["+NameJson+"]", "Si", "No",
                (bool result) => {
                    if (result) {
                        // Saving only overwrites an existing file. A map must first be made with
                        // NewMap or opened before SaveMap writes anything; otherwise an error
                        // dialog appears.
                        if (File.Exists(PathFull)) {
                            Survival.SurvivalIO.SaveJson(survivalConfig, PathFull);
                            dialogAlert.Show("Guardado", "Mapa Guardado", "Ok");
                        } else {
                            dialogAlert.Show("Error", "El fichero no existe aun", "Ok");
                        }
                    }
                }
                );
        }
        public void NewMap() {
            browserNew.NewSurvival("New Map",
            (string path) => {
                if (path == null || path == "") {
                    return;
                }
                // The new file is written from the current survivalConfig after ChangeIdConfig. It
                // is then read back through LoadSurvival, so the panels refresh just as they do
                // after opening a map.
                if (!File.Exists(path)) {
                    survivalConfig.ChangeIdConfig();
                    Survival.SurvivalIO.SaveJson(survivalConfig, path);
                    LoadSurvival(path);
                    dialogAlert.Show("Creado", "Mapa creado", "Ok");
                } else {
                    dialogAlert.Show("Error", "El fichero ya existe", "Ok");
                }
            }, 
            () => {
            });
        }


        private void UpdateInput(string fullPath) {
        
            // The directory and file name are kept apart: a chosen maps/a.json gives maps and
            // a.json. NameJson appears in the save prompt and PathFull rebuilds the full path.
            v_directoryPath = Path.GetDirectoryName(fullPath);
            v_fileName = Path.GetFileName(fullPath);
            inputPath.text = v_directoryPath;

            // Every view is refreshed from the new config. LoadIA builds the hero list only the
            // first time, and the world unloads its event before reloading the map.
            ListSurvivalEvents.LoadSurvival(-1);
            ListSurvivalInstances.LoadIA();
            ListSurvivalCharacters.RefreshCharacter();
            WorldPlatform.UnloadEvent();
            WorldPlatform.LoadMap();
        }
    }
}
