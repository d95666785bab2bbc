using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Starts the program as a new process would, on its own temporary data folder.</summary>
    public sealed class TestGame : IDisposable
    {
        public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        public TestGame Start(string scene = null)
        {
            // The network ports of this test run, apart from other runs on this machine.
            Environment.SetEnvironmentVariable("GAME_NET_PORT_OFFSET", (Environment.ProcessId % 1000 * 10).ToString());
            PlayerLoop.Reset();
            DataStore1.dataUser = null;
            DataStore1.dataApp = null;
            Player.Start(scene, DataPath);
            return this;
        }

        /// <summary>A new user as the first run leaves it: the hero granted and the nick set, not yet
        /// saved, so the caller may change more before it saves.</summary>
        public static TestGame FirstRun(int hero, string nick = "Ana")
        {
            var game = new TestGame().Start("Dialog");
            UnityEngine.Object.FindObjectOfType<DataStore1MB>().InitConHero(hero);
            DataStore1.dataUser.SetNick(nick);
            return game;
        }

        public string File(string name) { return Path.Combine(DataPath, name); }

        /// <summary>Types the commands as a user would; returns the transcript.</summary>
        public string Run(params string[] lines)
        {
            var output = new StringWriter();
            var commands = new Commands(output);
            foreach (var line in lines)
                commands.Run(line);
            return output.ToString();
        }

        /// <summary>What the screen shows now, a line each.</summary>
        public string Screen() { return string.Join("\n", ScreenText.Lines()); }

        public void Dispose()
        {
            PlayerLoop.Reset();
            if (Directory.Exists(DataPath))
                Directory.Delete(DataPath, true);
        }
    }
}
