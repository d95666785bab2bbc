/*
 * Drives the Survival scene end to end for a saved user by typing commands through TestGame.Run
 * and checking the screen text, the static DataStore1 and DataStore2 data, and the loaded scenes.
 * Server starts a local HTTP server on a free port and puts its address in an environment variable
 * before any scene reads it. WithChallenges copies the server's "1.1" challenge files into the
 * user's folder, so the list is filled without a download. Every test relies on TestGame.Start
 * reloading the saved data, so what a test asserts after a restart is what was written to disk.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using DataGame;
using Host.Scenes;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class SurvivalTests
    {
        /// <summary>The download server's stand-in on a free port, which the scenes are pointed at.</summary>
        static HttpListener Server()
        {
            // Binding to port 0 makes the OS pick a free port. The probe is stopped before the
            // server binds the port, so the port is only likely to still be free.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // Both callers run this before starting the game, so the scenes read this URL.
            Environment.SetEnvironmentVariable("SURVIVAL_SERVER_URL", "http://localhost:" + port + "/");
            // The caller owns the listener and disposes it with using. Calling Stop on it is how
            // the tests make the server unreachable.
            return SurvivalServer.Server.Start(port, SurvivalServer.Server.Files);
        }

        /// <summary>A saved user in "Survival" with the server's challenges already downloaded.</summary>
        static TestGame WithChallenges()
        {
            var game = MainMenuTests.SavedUser();
            // The folder must exist before File.Copy, which does not create folders.
            Directory.CreateDirectory(game.File("survival"));
            foreach (var file in Directory.GetFiles(Path.Combine(SurvivalServer.Server.Files, "1.1")))
                File.Copy(file, game.File("survival/" + Path.GetFileName(file)));
            // The game starts only after the copy, so the Survival scene finds the files when it
            // loads.
            return game.Start("Survival");
        }

        [Fact]
        public void OpenPaysThePendingRewardOnceAndRefusesOtherClients()
        {
            using (var game = MainMenuTests.SavedUser().Start("Survival"))
            {
                Assert.DoesNotContain("SurvivalRewardPopup", game.Screen());
                // While the Survival menu is open, the lobby does not accept clients.
                Assert.False(ActionNetManager.instance.eventLobby.serverAcceptClient());
                // The reward is queued in the saved data rather than earned. The next Start loads
                // it from disk.
                DataStore2.SurvivalDataDB.reward.Add(new SurvivalReward { idSurvival = "arena", oro = 100, diamond = 2, honor = 10 });
                IOJson.Save(DataStore2.SurvivalDataDB);

                // Re-entering the scene pays the pending reward and shows the popup.
                game.Start("Survival");
                string screen = game.Screen();
                Assert.Contains("text Canvas/SurvivalRewardPopup/Monedas: \"100\"", screen);
                // Subtracting the reward gives the saved user's starting values of 500 coins, 10
                // diamonds and 0 glory: 600 - 100, 12 - 2 and 10 - 10.
                Assert.Contains("text Canvas/HeroLocalView/Barra/Monedas: \"600\"", screen);
                Assert.Contains("text Canvas/HeroLocalView/Barra/Diamantes: \"12\"", screen);
                Assert.Contains("text Canvas/HeroLocalView/Barra/Gloria: \"10\"", screen);
                game.Run("click SurvivalRewardPopup/Cerrar");
                Assert.DoesNotContain("SurvivalRewardPopup", game.Screen());

                // A third entry shows no popup, and the coins are not paid twice, so the reward
                // was removed once it was paid.
                game.Start("Survival");
                Assert.DoesNotContain("SurvivalRewardPopup", game.Screen());
                Assert.Equal(600, (int)DataStore1.dataUser.recursos.monedas);
            }
        }

        [Fact]
        public void ListShowsTheChallengesOfItsVersionByNumberWithReachedWaves()
        {
            // With no challenge files in the user's folder, no challenge entries are shown.
            using (var game = MainMenuTests.SavedUser().Start("Survival"))
                Assert.DoesNotContain("Desafio(Clone)", game.Screen());
            using (var game = WithChallenges())
            {
                // This records wave 2 as the best wave reached in arena, which is also that
                // challenge's wave count.
                DataStore2.SurvivalDataDB.listSurvivalInfo.CreateInfo("arena");
                DataStore2.SurvivalDataDB.listSurvivalInfo.BestEventReached("arena", 2);
                IOJson.Save(DataStore2.SurvivalDataDB);
                game.Start("Survival");
                string screen = game.Screen();
                // The (.|\n)* parts match across lines, so the pattern also requires Arena to be
                // listed before Bosque.
                Assert.Matches("nameSurvival: \"Arena\"(.|\n)*countEvent: \"2/2\"(.|\n)*Media(.|\n)*nameSurvival: \"Bosque\"(.|\n)*countEvent: \"0/3\"", screen);
                // Only Arena, with 2 of 2 waves reached, shows the victory mark.
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(screen, "Victoria: Victoria"));
                // Volcan is not listed, although the server offers volcan.surv (see the download
                // test).
                Assert.DoesNotContain("Volcan", screen);
            }
        }

        [Fact]
        public void NewChallengesAreCountedDownloadedRecordedAndListedAndTheServerDownIsShown()
        {
            // The server starts before the game, so the game reads the URL that Server set.
            using (var server = Server())
            using (var game = MainMenuTests.SavedUser().Start("Survival"))
            {
                game.Run("click NuevosDesafios");
                Assert.Contains("text Canvas/SurvivalFindUpdate/Texto: \"Desafíos disponibles <color=#40FF15>[3]</color>\"", game.Screen());
                // The two-second wait gives the download time to finish.
                game.Run("click Actualizar", "wait 2");
                Assert.Equal(new[] { "arena.surv", "bosque.surv", "volcan.surv" }, DataStore2.ListSurvivalDownloadedDB.files);
                Assert.Contains("Desafio(Clone)/nameSurvival: \"Bosque\"", game.Screen());

                // With the server stopped, the same request fails. The four-second wait covers the
                // failure, after which the update button is disabled.
                server.Stop();
                game.Run("click NuevosDesafios", "wait 4");
                string screen = game.Screen();
                Assert.Contains("text Canvas/SurvivalFindUpdate/Texto: \"Error de conexión\"", screen);
                Assert.Contains("button Canvas/SurvivalFindUpdate/Actualizar (not interactable)", screen);
            }
        }

        [Fact]
        public void PlayStartsTheHostReadiesTheLobbyTakesFoodAndLoadsThePlayScene()
        {
            using (var game = WithChallenges())
            {
                // The "#1" suffix picks the first cloned challenge entry.
                game.Run("click Desafio(Clone)#1", "click Jugar", "wait 2");
                Assert.Equal("arena", SurvivalScene.Config.idSurvival);
                Assert.True(NetworkServer.active);
                // The play scene is active and the map is loaded as a second scene at index 1.
                Assert.Equal("Partida", SceneManager.GetActiveScene().name);
                Assert.Equal("MapaSurvival1", SceneManager.GetSceneAt(1).name);
                // Restarting reloads the user from disk, so the food check shows that the
                // deduction was saved.
                game.Start("Survival");
                Assert.Equal(20, (int)DataStore1.dataUser.recursos.Comida);

                // This leaves 5 food, which is too little to play the second challenge, so the
                // shop prompt appears.
                DataStore1.dataUser.recursos.SubtractComida(15);
                game.Run("click Desafio(Clone)#2", "click Jugar");
                Assert.Contains("PanelInsuficiente/IrTienda", game.Screen());
                game.Run("click IrTienda", "wait 1");
                Assert.Equal("Tienda", SceneManager.GetActiveScene().name);
            }
        }

        /// <summary>The saved survival progress, as read from save/002.</summary>
        static SurvivalDataDB Saved()
        {
            // This loads a new instance from disk instead of reading DataStore2, so the asserts
            // see only what was saved.
            var saved = new SurvivalDataDB();
            saved.Load();
            return saved;
        }

        [Fact]
        public void WavesComeAfterThePosterEachOnceThePreviousIsDeadAndTheBestWaveIsSaved()
        {
            using (var game = WithChallenges())
            {
                // The six-second wait covers the scene load and the poster that shows the wave
                // goal.
                game.Run("click Desafio(Clone)#1", "click Jugar", "wait 6");
                Assert.Contains("text Mapa/SurvivalEventsController/CartelSurvivalMap/t_events: \"Sobrevive a 2 oleadas.\"", game.Screen());
                game.Run("wait 3");
                Assert.Contains("CartelOleada/t_oleada: \"<size=35>Oleada</size>\\n1\"", game.Screen());
                game.Run("wait 5");
                // The first wave has exactly one enemy, on team 1, with 20 hit points.
                var enemy = Assert.Single(UnityEngine.Object.FindObjectsOfType<NetObserverIA>());
                Assert.Equal(20, enemy.ds.maxHitPoint);
                Assert.Equal(1, enemy.characterTeam);
                // No wave is recorded until the first one is cleared.
                Assert.Equal(0, Saved().listSurvivalInfo.GetEventReached("arena"));
                // After four key presses one second apart, the first wave counts as cleared and is
                // saved.
                for (int i = 0; i < 4; i++)
                    game.Run("key J", "wait 1");
                Assert.Equal(1, Saved().listSurvivalInfo.GetEventReached("arena"));
            }
        }

        [Fact]
        public void TheFirstClearQueuesTheRewardPaidBackInSurvivalAndTheHerosDeathLoses()
        {
            using (var game = WithChallenges())
            {
                // The 14 presses are enough to clear both waves of arena.
                game.Run("click Desafio(Clone)#1", "click Jugar", "wait 9");
                for (int i = 0; i < 14; i++)
                    game.Run("key J", "wait 1");
                Assert.Contains("text Canvas/Game_PanelEndGame/Victoria: \"¡Victoria!\"", game.Screen());
                // The first clear queues exactly one reward, of 100 gold.
                Assert.Equal(100, Assert.Single(Saved().reward).oro);
                game.Run("click Salir", "wait 3", "click Continuar", "wait 2");
                Assert.Equal("Survival", SceneManager.GetActiveScene().name);
                Assert.Contains("text Canvas/SurvivalRewardPopup/Monedas: \"100\"", game.Screen());
                Assert.Contains("text Canvas/HeroLocalView/Barra/Monedas: \"600\"", game.Screen());
                // With no input for 80 seconds, the hero dies and the match is lost.
                game.Run("click SurvivalRewardPopup/Cerrar", "click Desafio(Clone)#1", "click Jugar", "wait 80");
                Assert.Contains("text Canvas/Game_PanelEndGame/Derrota", game.Screen());
                // The queue is empty because the popup paid the reward and a loss adds none.
                Assert.Empty(Saved().reward);
            }
        }

        [Fact]
        public void BackDestroysTheLobbyAndLoadsTheMainMenu()
        {
            using (var game = MainMenuTests.SavedUser().Start("Survival"))
            {
                game.Run("click Atras", "wait 1");
                Assert.Equal("ScenaPrincipal", SceneManager.GetActiveScene().name);
                // Leaving the menu also destroys the lobby's singleton.
                Assert.True(ActionNetManager.instance == null);
            }
        }

        [Fact]
        public void MainMenuDownloadsShowTheServersLinksAndOpenThem()
        {
            using (var server = Server())
            using (var game = MainMenuTests.SavedUser())
            {
                game.Run("click Opciones", "click Descargas");
                Assert.Contains("text Canvas/PanelDownload/Enlace(Clone)/nameSite: \"Web de prueba\"", game.Screen());
                // Console output is captured only around the click, where the opened URL is
                // printed. The original writer is restored before asserting.
                var console = Console.Out;
                var output = new StringWriter();
                Console.SetOut(output);
                game.Run("click Enlace(Clone)#2");
                Console.SetOut(console);
                Assert.Contains("[OpenURL] http://localhost:8080/descargas/juego.zip", output.ToString());

                // Start with no scene reopens the main menu. With the server down, the panel shows
                // the error and no links.
                server.Stop();
                game.Start();
                game.Run("click Opciones", "click Descargas", "wait 4");
                Assert.Contains("text Canvas/PanelDownload/text: \"Error de conexión\"", game.Screen());
                Assert.DoesNotContain("Enlace(Clone)", game.Screen());
            }
        }
    }
}
