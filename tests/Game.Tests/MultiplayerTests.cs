/*
 * Tests the multiplayer lobby and match flows, mostly with two programs. This process hosts as
 * Ana. Remote starts a second copy of the game with dotnet on another user's data folder, feeding
 * it commands on standard input and collecting its output as text. WaitFor, WaitForScreen and
 * Until poll with a timeout while advancing this process in 0.2 s steps, so the host keeps
 * serving. The helpers stack: User, Setup, Hosting, Joined, Playing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Murtiplayer;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class MultiplayerTests
    {
        /// <summary>A saved user (hero 1) with that nick and honor, in its own data folder.</summary>
        static TestGame User(string nick, int gloria)
        {
            // Each user gets its own data folder from FirstRun, so Ana, Beto and Cris keep
            // separate saves. gloria is the honor that bets are paid from, as the start test
            // shows.
            var game = TestGame.FirstRun(1, nick);
            DataStore1.dataUser.recursos.gloria = gloria;
            DataStore1.SaveDataUser();
            return game;
        }

        /// <summary>Ana (honor 20) in "Multijugador" on the match setup panel.</summary>
        static TestGame Setup()
        {
            // Ana gets honor 20, enough for every bet used here.
            var game = User("Ana", 20).Start("Multijugador");
            game.Run("wait 1", "click Crear", "wait 1");
            return game;
        }

        /// <summary>Ana hosts a match on Arena: against all, 2 or 4 players, Deathmatch to 3 kills
        /// (or 1), the bet.</summary>
        static TestGame Hosting(int players, int bet, int kills = 3)
        {
            var game = Setup();
            // The dropdown indices come from the arguments. Players 2 gives Jugadores 0 and 4
            // gives 1; kills 3 gives Cantidad 1 and 1 gives 0; bet 10 gives Apuesta 1 and 0 gives
            // 0. Victoria is always 2.
            game.Run("choose Jugadores " + (players / 2 - 1), "choose Victoria 2", "choose Cantidad " + kills / 3, "choose Apuesta " + bet / 10, "click CrearPartida", "wait 2");
            return game;
        }

        /// <summary>The second player: the program in another process, on the data folder of user,
        /// in "Multijugador", typing lines as they are given.</summary>
        sealed class Remote : IDisposable
        {
            /// <summary>
            /// Holds the child process, its collected output, and the local game that is advanced
            /// while waiting on the child.
            /// </summary>
            readonly Process process;
            /// <summary>
            /// The output event handler appends to output on another thread, so every read and
            /// write takes its lock.
            /// </summary>
            readonly StringBuilder output = new StringBuilder();
            readonly TestGame game;

            public Remote(TestGame game, TestGame user, string scene = "Multijugador")
            {
                this.game = game;
                // The child runs Host.dll from the test output folder, with the scene to open as
                // its argument. GAME_DATA_PATH points at the given user's data folder, so the
                // child plays as that user.
                var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll") + " " + scene)
                {
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                };
                start.Environment["GAME_DATA_PATH"] = user.DataPath;
                process = Process.Start(start);
                // Lines are gathered asynchronously. Standard error is read as well, but its text
                // is not kept.
                process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
            }

            /// <summary>
            /// Returns a snapshot copy made under the lock, so callers get a stable string while
            /// output keeps arriving.
            /// </summary>
            public string Output { get { lock (output) return output.ToString(); } }

            public void Type(params string[] lines)
            {
                // Each line is one command for the child, such as click, wait, axis or key,
                // written like TestGame.Run's steps.
                foreach (var line in lines)
                    process.StandardInput.WriteLine(line);
            }

            /// <summary>What the remote program's screen shows now (its loaded scenes follow).</summary>
            public string Screen()
            {
                // Output before from is ignored. The child answers "screen" and then "scene", and
                // its scene list marks the active scene with " (active)". That marker therefore
                // ends a fresh answer, which must arrive within 10 s.
                int from = Output.Length;
                Type("screen", "scene");
                WaitFor(" (active)", 10, from);
                return Output.Substring(from);
            }

            /// <summary>This program keeps running until the remote one printed text (after from).</summary>
            public void WaitFor(string text, float seconds = 30, int from = 0)
            {
                // Polls the collected output from index from. Each miss runs this program 0.2 s
                // further so a host here keeps working; after seconds the assertion fails and
                // prints the whole remote output.
                var clock = Stopwatch.StartNew();
                while (Output.IndexOf(text, from) < 0)
                {
                    Assert.True(clock.Elapsed.TotalSeconds < seconds, "the second program did not show " + text + ":\n" + Output);
                    game.Run("wait 0.2");
                }
            }

            public void Dispose()
            {
                // Kills the child if it is still running, so a failed test leaves no second
                // program behind.
                if (!process.HasExited)
                    process.Kill();
            }
        }

        /// <summary>This program keeps running until its screen shows text.</summary>
        static void WaitForScreen(TestGame game, string text, float seconds = 30)
        {
            // Reads this program's screen on every poll, up to Until's default of 30 seconds.
            Until(game, () => game.Screen().Contains(text), "the screen did not show " + text);
        }

        /// <summary>This program keeps running until done is true.</summary>
        static void Until(TestGame game, Func<bool> done, string what, float seconds = 30)
        {
            // done is checked first, so a condition that is already true returns without running
            // the game. Each miss runs 0.2 s more, and past seconds the test fails with what and
            // the current screen.
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.Elapsed.TotalSeconds < seconds, what + ":\n" + game.Screen());
                game.Run("wait 0.2");
            }
        }

        static Hero HeroOf(string nick)
        {
            // Hero objects are named HERO[nick] followed by more text. Array.Find gives null when
            // no such hero exists, which the revive check allows for.
            return Array.Find(UnityEngine.Object.FindObjectsOfType<Hero>(), h => h.name.StartsWith("HERO[" + nick + "]"));
        }

        /// <summary>Ana hosts a 2-player Deathmatch, Beto joins, Ana starts; both see both heroes.</summary>
        static Remote Playing(TestGame game, TestGame beto, int bet)
        {
            // The host clicks Comenzar only after Beto's slot is shown. Each side then waits until
            // it sees the other's hero, tagged (cliente), while its own hero is tagged (local).
            var remote = Joined(game, beto, bet);
            game.Run("wait 1", "click Comenzar/Comenzar");
            WaitForScreen(game, "hero HERO[Beto](cliente)");
            remote.WaitFor("hero HERO[Ana](cliente)");
            return remote;
        }

        [Fact]
        public void OpenShowsCreateJoinAndThePendingRewardAndBackGoesToTheMainMenu()
        {
            // The reward popup's static state is set before the scene starts, so Multijugador
            // opens with a pending reward of 20 honor.
            MultiplayerRewardPopup.showCartel = true;
            MultiplayerRewardPopup.honor = 20;
            using (var game = User("Ana", 0).Start("Multijugador"))
            {
                game.Run("wait 1");
                string screen = game.Screen();
                Assert.Contains("button Canvas/Lobby/CreateUnirse/Unirse", screen);
                Assert.Contains("text Canvas/RewardPopup/Contenido/Titulo: \"¡Te has ganado!\"", screen);
                Assert.Contains("text Canvas/RewardPopup/Contenido/Honor: \"20\"", screen);
                // Opening the scene must also hook the network manager's disconnect callback and
                // its slot-filling lobby event.
                Assert.NotNull(ActionNetManager.instance.onClientDisconect);
                Assert.NotNull(ActionNetManager.instance.eventLobby.eventAddClientInRanura);

                // Closing the popup and leaving must return to ScenaPrincipal and destroy the
                // network manager, so its instance tests false.
                game.Run("click Cerrar", "click CreateUnirse/Atras", "wait 2");
                Assert.DoesNotContain("RewardPopup", game.Screen());
                Assert.Equal("ScenaPrincipal", SceneManager.GetActiveScene().name);
                Assert.False(ActionNetManager.instance);
            }
        }

        [Fact]
        public void SetupFillsTheMatchFromTheMultiplayerMapsLimitsTheBetAndKeepsTheChoices()
        {
            using (var game = Setup())
            {
                // Mapa 1 is Fortaleza. There the choices must give team mode, four players,
                // Deathmatch, 5 kills and a bet of 20, and with Ana's honor of 20 the bet list has
                // three options.
                game.Run("choose Mapa 1", "choose Jugadores 1", "choose Victoria 1", "choose Cantidad 1", "choose Apuesta 2");
                var config = UnityEngine.Object.FindObjectOfType<Panel_SelectorMapa>().dataMapConfig;
                Assert.Equal((TypeGameMode.Equipo, NumberClient.four, ModeVictory.Deathmatch, 5, 20), (config.mode_select, config.number_client, config.mode_victory, config.count_data, config.bet_honor));
                Assert.Equal(3, UnityEngine.Object.FindObjectOfType<Panel_SelectorMapa>().bet_honor.drop.options.Count);

                // Reopening the scene must show the same choices, so they are kept across scene
                // loads.
                game.Start("Multijugador");
                game.Run("wait 1", "click Crear", "wait 1");
                string screen = game.Screen();
                Assert.Contains("dropdown Canvas/Lobby/SelectorMapa/Mapa: 1 \"Fortaleza\"", screen);
                Assert.Contains("dropdown Canvas/Lobby/SelectorMapa/Modo: 0 \"Por equipos\"", screen);
                Assert.Contains("dropdown Canvas/Lobby/SelectorMapa/Jugadores: 1 \"4 Jugadores\"", screen);
                Assert.Contains("dropdown Canvas/Lobby/SelectorMapa/Victoria: 1 \"Masacre\"", screen);
                Assert.Contains("dropdown Canvas/Lobby/SelectorMapa/Cantidad: 1 \"5 Muertes\"", screen);
                Assert.Contains("dropdown Canvas/Lobby/SelectorMapa/Apuesta: 2 \"20\"", screen);
            }
        }

        [Fact]
        public void CreateBroadcastsTheMatchStartsTheHostAndShowsTheOwnSlotAndAddress()
        {
            using (var game = Hosting(2, 10))
            {
                // Creating the match starts a server and a discovery broadcast, and a two-player
                // match allows exactly 2 players. The broadcast's final field reads 1 here and
                // becomes 2 once Beto joins in the next test.
                Assert.True(NetworkServer.active);
                Assert.Equal("Ana/3/0/0/2/0/10/1<end>", NetDiscovery.instance.broadcastData);
                Assert.Equal((2, 2), (ActionNetManager.instance.minPlayers, ActionNetManager.instance.maxPlayers));
                string screen = game.Screen();
                Assert.Contains("text Canvas/Lobby/PartidaCreada/Nombre: \"Ana_Contra todos\"", screen);
                Assert.Contains("text Canvas/Lobby/PartidaCreada/Todos/Ranuras/RanuraIzq(Clone)/Contenido/Nick: \"Ana\"", screen);
                Assert.Contains("text Canvas/Lobby/PartidaCreada/HonorEnJuego/Cantidad: \"10\"", screen);
                // The host's own address is shown one octet at a time; here it starts with 127 and
                // ends with 1.
                Assert.Contains("text Canvas/Lobby/PartidaCreada/MiIP/Direccion/Octeto0: \"127\"", screen);
                Assert.Contains("text Canvas/Lobby/PartidaCreada/MiIP/Direccion/Octeto3: \"1\"", screen);
            }
        }

        [Fact]
        public void SecondProgramFindsTheMatchJoinsWithTheBetAndBothLobbiesShowBoth()
        {
            // Cris has honor 5, below the bet of 10, while Beto has 20.
            using (var poor = User("Cris", 5))
            using (var beto = User("Beto", 20))
            using (var game = Hosting(2, 10))
            {
                using (var remote = new Remote(game, poor))
                {
                    // Cris types an address by hand. Octet 3 gets 9, 0, 9, which must show 255 at
                    // some point; it then gets 1 before he connects.
                    remote.Type("wait 1", "click Unirse", "wait 1", "click Octeto3", "click Tecla9", "click Tecla0", "click Tecla9", "click Siguiente",
                        "click Octeto3", "click Tecla1", "click Siguiente", "click IP/Conectar", "wait 3");
                    // The attempt must end with the external-client log, leave Cris on the
                    // Conectar screen, and never put him in the host's lobby.
                    remote.WaitFor("log: Cliente externo del servidor");
                    Assert.Contains("+ input Canvas/Lobby/UnirsePartida/IP/Octeto3: \"255\"", remote.Output);
                    Assert.Contains("button Canvas/Lobby/UnirsePartida/IP/Conectar", remote.Screen());
                    Assert.DoesNotContain("Nick: \"Cris\"", game.Screen());
                }
                using (var remote = new Remote(game, beto))
                {
                    // Beto instead picks the broadcast match from the list. Its detail view must
                    // show Masacre and the bet icon, and joining needs the Entrar confirmation.
                    remote.Type("wait 1", "click Unirse", "wait 3", "click Partida(Clone)");
                    remote.WaitFor("text Canvas/Lobby/UnirsePartida/PartidaSelectView/Victoria: \"Masacre\"");
                    Assert.Contains("image Canvas/Lobby/UnirsePartida/PartidaSelectView/IconoUnirse: Con apuesta", remote.Output);
                    remote.Type("click PartidaSelectView/Unirse", "wait 1", "click Entrar", "wait 3");
                    // Both lobbies must show Beto in the right slot and Ana in the left. The honor
                    // at stake rises to 10 + 10 = 20, and the broadcast's final field becomes 2.
                    WaitForScreen(game, "RanuraDer(Clone)/Contenido/Nick: \"Beto\"");
                    remote.WaitFor("RanuraDer(Clone)/Contenido/Nick: \"Beto\"");
                    Assert.Contains("RanuraIzq(Clone)/Contenido/Nick: \"Ana\"", remote.Output);
                    Assert.Contains("text Canvas/Lobby/PartidaCreada/HonorEnJuego/Cantidad: \"20\"", game.Screen());
                    Assert.Equal("Ana/3/0/0/2/0/10/2<end>", NetDiscovery.instance.broadcastData);
                }
            }
        }

        /// <summary>Ana hosts a 2-player Deathmatch with that bet, Beto (honor 20) joins from the
        /// list; both lobbies show both.</summary>
        static Remote Joined(TestGame game, TestGame beto, int bet)
        {
            var remote = new Remote(game, beto);
            remote.Type("wait 1", "click Unirse", "wait 3", "click Partida(Clone)", "click PartidaSelectView/Unirse", "wait 1");
            // Only a match with a bet needs the extra Entrar click, as the join test above shows.
            if (bet > 0)
                remote.Type("click Entrar");
            // Returns once both programs show Beto in the right slot.
            WaitForScreen(game, "RanuraDer(Clone)/Contenido/Nick: \"Beto\"");
            remote.WaitFor("RanuraDer(Clone)/Contenido/Nick: \"Beto\"");
            return remote;
        }

        [Fact]
        public void StartCountsDownOnBothEachPaysItsBetAndBothLoadTheMatchWithBothHeroes()
        {
            using (var beto = User("Beto", 20))
            using (var game = Hosting(2, 10))
            {
                using (var remote = Joined(game, beto, 10))
                {
                    // After Comenzar, the remote must show the countdown at 2, and the host must
                    // load Partida with MapaMultijugador1 and both heroes.
                    game.Run("wait 1", "click Comenzar/Comenzar", "wait 1");
                    remote.WaitFor("text Canvas/PanelStartGameContador/Cuenta: \"2\"");
                    WaitForScreen(game, "hero HERO[Beto](cliente)");
                    // Ana's honor falls from 20 to 10, and the manager holds the 20 bet by both
                    // players together.
                    Assert.Equal((10, 20), ((int)DataStore1.dataUser.recursos.gloria, ActionNetManager.instance.amountBetHonor));
                    Assert.Equal(new[] { "Partida", "MapaMultijugador1" }, new[] { SceneManager.GetSceneAt(0).name, SceneManager.GetSceneAt(1).name });
                    remote.WaitFor("hero HERO[Ana](cliente)");
                    Assert.Contains("hero HERO[Beto](local)", remote.Output);
                }
                // With the remote closed, Beto's save is loaded into this process; it shows his 20
                // also fell to 10.
                beto.Start();
                Assert.Equal(10, (int)DataStore1.dataUser.recursos.gloria);
            }
        }

        [Fact]
        public void EachMovesItsHeroAndSeesTheOtherMoveHitsHurtOnBothAndADeathShowsAndRevives()
        {
            using (var beto = User("Beto", 0))
            using (var game = Hosting(2, 0))
            using (var remote = Playing(game, beto, 0))
            {
                // Beto walks down and Ana walks up for 1.6 s each until they meet near z 0. The
                // remote must then see Ana at x 0.0 with z of −0.x or −1.x.
                remote.Type("axis Vertical -1", "wait 1.6", "axis Vertical 0");
                game.Run("axis Vertical 1", "wait 1.6", "axis Vertical 0");
                Until(game, () => HeroOf("Beto").transform.position.z < 1.5f, "Beto did not come");
                Assert.True(HeroOf("Ana").transform.position.z > -1.5f);
                Until(game, () => System.Text.RegularExpressions.Regex.IsMatch(remote.Screen(), @"hero HERO\[Ana\]\(cliente\): at 0\.0, -[01]\."), "Beto did not see Ana come");

                // Beto's J must drop Ana below her 55 points. Ana then presses J once a second
                // until Beto is dead.
                remote.Type("key J");
                Until(game, () => HeroOf("Ana").GetPoint() < 55, "Beto's attack did not hurt Ana");
                Until(game, () => { game.Run("key J", "wait 1"); return HeroOf("Beto").IsDead(); }, "Ana did not kill Beto");
                // died marks the remote output at Beto's death, so the revive line is searched for
                // only after it.
                int died = remote.Output.Length;
                remote.WaitFor("text Canvas/PanelGame_KillerMessageController/Mensaje/nick_dead: \"Beto\"");
                Assert.Contains("text Canvas/PanelGame_KillerMessageController/Mensaje/nick_killer: \"Ana\"", remote.Output);
                // The remote must show the kill message with both nicks, and Ana hurt to between
                // 10 and 49 of 55 points.
                Assert.Matches(@"hero HERO\[Ana\]\(cliente\): at .* HP [1-4]\d/55", remote.Output);
                Until(game, () => HeroOf("Beto") != null && !HeroOf("Beto").IsDead(), "Beto did not revive");
                // Beto must come back at (0.0, 6.0) with all 55 points within 10 s.
                remote.WaitFor("hero HERO[Beto](local): at 0.0, 6.0 HP 55/55", 10, died);

                // Stopping the host must show the remote a Desconectado end panel.
                ActionNetManager.instance.StopHost();
                remote.WaitFor("text Canvas/Game_PanelEndGame/Desconectado: \"Desconectado\"");
            }
        }

        [Fact]
        public void TheKillEndsTheDeathmatchOnBothTheWinnerTakesThePotAndBothSeeTheirRewardBackInTheLobby()
        {
            using (var beto = User("Beto", 20))
            using (var game = Hosting(2, 10, 1))
            {
                using (var remote = Playing(game, beto, 10))
                {
                    remote.Type("axis Vertical -1", "wait 1.6", "axis Vertical 0");
                    game.Run("axis Vertical 1", "wait 1.6", "axis Vertical 0");
                    Until(game, () => HeroOf("Beto").transform.position.z < 1.5f, "Beto did not come");
                    // Ana attacks until her screen shows Victoria, and Beto must see Derrota.
                    // Ana's honor goes from 10 after her bet to 30 once she takes the 20 pot.
                    Until(game, () => { game.Run("key J", "wait 1"); return game.Screen().Contains("¡Victoria!"); }, "Ana did not win");
                    remote.WaitFor("text Canvas/Game_PanelEndGame/Derrota: \"Derrota\"");
                    Assert.Equal(30, (int)DataStore1.dataUser.recursos.gloria);

                    // Leaving passes through the statistics table, with Ana's row for team 1.
                    // Continuar then returns to Multijugador, where the popup shows a win of 10.
                    game.Run("click Salir", "wait 3");
                    Assert.Contains("text Canvas/ControllerStatisticsEndGame/Tabla/Fila(Clone): \"Equipo 1  Ana  1 / 0 / 0\"", game.Screen());
                    game.Run("click Continuar", "wait 2");
                    Assert.Equal("Multijugador", SceneManager.GetActiveScene().name);
                    Assert.Contains("text Canvas/RewardPopup/Contenido/Titulo: \"¡Te has ganado!\"", game.Screen());
                    Assert.Contains("text Canvas/RewardPopup/Contenido/Honor: \"10\"", game.Screen());
                    // Beto's popup shows a loss of 10, and after the remote closes his saved honor
                    // stays at 10.
                    remote.Type("click Salir", "wait 3", "click Continuar", "wait 2");
                    remote.WaitFor("text Canvas/RewardPopup/Contenido/Titulo: \"¡Has perdido!\"");
                    Assert.Contains("text Canvas/RewardPopup/Contenido/Honor: \"10\"", remote.Output);
                }
                beto.Start();
                Assert.Equal(10, (int)DataStore1.dataUser.recursos.gloria);
            }
        }

        [Fact]
        public void AFortalezaTeamMatchStartsWithAHeroInEachTeamOnBoth()
        {
            using (var beto = User("Beto", 0))
            using (var game = Setup())
            {
                // Only the map changes, to Fortaleza, which makes a team match. Beto's hero must
                // start at (0, 6) on the host, and Ana's at (0, −6) on the remote.
                game.Run("choose Mapa 1", "click CrearPartida", "wait 2");
                using (var remote = Playing(game, beto, 0))
                {
                    Assert.Contains("hero HERO[Beto](cliente): at 0.0, 6.0", game.Screen());
                    remote.WaitFor("hero HERO[Ana](cliente): at 0.0, -6.0");
                }
            }
        }

        [Fact]
        public void InTheLobbyPlayersMoveTheHostKicksAClientLeavesAndTheHostsBackEndsItForBoth()
        {
            // slot2 is Beto's line in the right-hand slot; it is matched on both programs.
            const string slot2 = "Canvas/Lobby/PartidaCreada/Todos/Ranuras/RanuraDer(Clone)/Contenido/Nick: \"Beto\"";
            using (var beto = User("Beto", 0))
            using (var game = Hosting(4, 0))
            using (var remote = new Remote(game, beto))
            {
                // Connecting by address without typing puts Beto in a left slot, and the second
                // team's share must read 50 %.
                remote.Type("wait 1", "click Unirse", "wait 1", "click IP/Conectar", "wait 2");
                WaitForScreen(game, "RanuraIzq(Clone)/Contenido/Nick: \"Beto\"");
                Assert.Contains("text Canvas/Lobby/PartidaCreada/Todos/Porcentaje/Equipo2: \"50 %\"", game.Screen());
                remote.WaitFor("RanuraIzq(Clone)/Contenido/Nick: \"Beto\"");
                // Clicking the first right slot moves Beto there. The remote must show this as a
                // new line, and the share drops to 0 %.
                remote.Type("click RanuraDer(Clone)#1", "wait 1");
                WaitForScreen(game, slot2);
                remote.WaitFor("+ text " + slot2);
                Assert.Contains("text Canvas/Lobby/PartidaCreada/Todos/Porcentaje/Equipo2: \"0 %\"", game.Screen());
                Assert.Equal("Ana/3/0/0/2/1/0/2<end>", NetDiscovery.instance.broadcastData);

                // Expulsar removes Beto from the host's lobby, the broadcast's final field returns
                // to 1, and the remote lands back on Conectar.
                game.Run("click RanuraDer(Clone)/Expulsar", "wait 3");
                Assert.DoesNotContain("Beto", game.Screen());
                Assert.Equal("Ana/3/0/0/2/1/0/1<end>", NetDiscovery.instance.broadcastData);
                Assert.Contains("button Canvas/Lobby/UnirsePartida/IP/Conectar", remote.Screen());

                remote.Type("click IP/Conectar", "wait 2");
                WaitForScreen(game, "Nick: \"Beto\"");
                // Searching from the last echoed "> click IP/Conectar" line keeps the earlier join
                // from satisfying this wait.
                remote.WaitFor("RanuraIzq(Clone)/Contenido/Nick: \"Beto\"", 30, remote.Output.LastIndexOf("> click IP/Conectar"));
                // When the client leaves with Atras, the host drops him and the remote shows
                // Conectar again.
                remote.Type("click PartidaCreada/Atras", "wait 2");
                game.Run("wait 3");
                Assert.DoesNotContain("Beto", game.Screen());
                Assert.Contains("button Canvas/Lobby/UnirsePartida/IP/Conectar", remote.Screen());

                remote.Type("click IP/Conectar", "wait 2");
                WaitForScreen(game, "Nick: \"Beto\"");
                // When the host leaves, the server stops. After 4 s the remote shows Conectar with
                // no match listed.
                game.Run("wait 2", "click PartidaCreada/Atras", "wait 3");
                Assert.Contains("button Canvas/Lobby/SelectorMapa/CrearPartida", game.Screen());
                Assert.False(NetworkServer.active);
                remote.Type("wait 4");
                string screen = remote.Screen();
                Assert.Contains("button Canvas/Lobby/UnirsePartida/IP/Conectar", screen);
                Assert.DoesNotContain("Partida(Clone)", screen);
            }
        }

        [Fact]
        public void InAventuraASecondProgramJoinsTheHostedLevelAndBothPlayIt()
        {
            using (var beto = User("Beto", 0))
            using (var game = User("Ana", 0).Start("Aventura"))
            using (var remote = new Remote(game, beto, "Aventura"))
            {
                // In Aventura, Ana creates and starts a level, and the remote, opened on the same
                // scene, joins it with Unirse. Both CreatedGame slots must fill before Comenzar.
                game.Run("wait 1", "click Crear", "wait 1", "click Elegir", "wait 1", "click Jugar", "wait 2");
                remote.Type("wait 3", "click Unirse", "wait 3");
                WaitForScreen(game, "text Canvas/CreatedGame/Ranura1/Contenido/Nick: \"Beto\"");
                remote.WaitFor("text Canvas/CreatedGame/Ranura0/Contenido/Nick: \"Ana\"");
                game.Run("click Comenzar");
                WaitForScreen(game, "hero HERO[Beto](cliente)");
                remote.WaitFor("hero HERO[Ana](cliente)");
                // The remote must see heroes with an empty name, the level's creeps, at a negative
                // z.
                Until(game, () => System.Text.RegularExpressions.Regex.IsMatch(remote.Screen(), @"hero HERO\[\]\(cliente\): at \S+, -"), "the second program did not show the level's creeps walk");
            }
        }
    }
}
