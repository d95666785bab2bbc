// The Unity player's part, headless: sets the data folder, fills the scene registry, loads the
// game's first scene and steps the frames.
using System;
using System.IO;
using Host.Scenes;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Player
    {
        /// <summary>Starts the game: SCENE if given, else the first-run "Dialog" while no user is
        /// saved, else "ScenaPrincipal".</summary>
        public static void Start(string scene = null, string dataPath = null)
        {
            PlayerLoop.Reset();
            Application.persistentDataPath = dataPath ?? Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? "save";
            Application.quitRequested = false;
            Application.version = typeof(Player).Assembly.GetName().Version.ToString(2);
            UnityEngine.Random.InitState(1);
            SceneRegistry.Register();
            SceneManager.LoadNow(scene ?? (DataStore1.ExistDataUser() ? "ScenaPrincipal" : "Dialog"));
            PlayerLoop.Run(1f);
        }
    }
}
