/*
 * Tests for the "Aventura" scene drive the headless game with scripted commands ("click", "wait")
 * through TestGame.Run, then check the rendered screen text, the run's transcript, saved data in
 * DataStore1 and the networking singletons. Each test builds a saved user, lets an optional setup
 * change the user or app data, saves both and only then starts the scene, so the scene reads the
 * changed saves. The tests go from the create/join panel through the world carousel and level map
 * to hosting a level, its lobby and the match start. Some tests call Start again before checking
 * values the scene should have kept.
 */
using System;
using Adventure;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class AdventureTests
    {
        /// <summary>A saved user (nick "Ana", hero 2) whose saves the setup may change, in "Aventura".</summary>
        static TestGame Aventura(Action setup = null)
        {
            var game = MainMenuTests.SavedUser();
            setup?.Invoke();
            // Both saves come after the setup so that the scene started on the next line sees its
            // changes; with no setup the user from SavedUser is saved unchanged.
            DataStore1.SaveDataUser();
            DataStore1.SaveDataApp();
            return game.Start("Aventura");
        }

        /// <summary>Level 0 of the first world won in 1:05 with 2 stars.</summary>
        static void FirstLevelWon()
        {
            // Several tests rely on this one win: it unlocks the second level of the map, fills
            // the details with a best time of 01:05 and 2 stars, and feeds the record popup its
            // "1:5".
            DataStore1.dataUser.dataAdventure.GetWorld(0).levelsVictory.Add(new DataUserLevel { indexMap = 0, highestDate = new SimpleDate { minute = 1, second = 5 }, stars = 2 });
        }

        /// <summary>
        /// Reaches the first live component of type T in the running scene, so a test can inspect
        /// state that the screen text does not show.
        /// </summary>
        static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

        [Fact]
        public void OpenShowsCreateJoinHooksTheLobbyAndBackGoesToTheMainMenu()
        {
            using (var game = Aventura())
            {
                // Right after opening, the scene should show the create/join panel, set the
                // network type to Adventure, hook the lobby's slot event and run discovery as a
                // client.
                game.Run("wait 1");
                Assert.Contains("button Canvas/CreateJoin/Crear", game.Screen());
                Assert.Equal(TypeNetworkConfig.Adventure, ActionNetManager.instance.TypeNet);
                Assert.NotNull(ActionNetManager.instance.eventLobby.eventAddClientInRanura);
                Assert.True(NetDiscovery.instance.isClient);

                game.Run("click CreateJoin/Atras", "wait 2");
                Assert.Equal("ScenaPrincipal", SceneManager.GetActiveScene().name);
                // Assert.False on a UnityEngine.Object uses Unity's bool conversion, so this
                // passes when the net manager has been destroyed by leaving the scene.
                Assert.False(ActionNetManager.instance);

                // Setting the static panel state before restarting should make the scene open
                // straight on the level select and skip the create/join panel, which the next two
                // asserts check.
                AdventureController.stateAdventurePanels = AdventureController.StateAdventurePanels.SelectMap;
                game.Start("Aventura");
                Assert.Contains("button Canvas/LevelSelect/Detalles/Jugar", game.Screen());
                Assert.DoesNotContain("CreateJoin", game.Screen());
            }
        }

        [Fact]
        public void WorldCarouselMovesAmongUnlockedWorldsKeepsTheChoiceAndOpensItsMap()
        {
            // AddNewWorld(1) gives the user a second world, so the carousel has somewhere to move
            // to.
            using (var game = Aventura(() => DataStore1.dataUser.dataAdventure.AddNewWorld(1)))
            {
                game.Run("click Crear", "wait 1", "click Siguiente", "click Siguiente");
                Assert.Contains("text Canvas/WordSelect/Carrusel/Mundo2/Nombre: \"Mundo 2\"", game.Screen());
                game.Run("click Elegir", "wait 1");
                Assert.Contains("text Canvas/LevelSelect/Detalles/Nombre: \"Nivel 2-1\"", game.Screen());

                // After a restart the carousel index 1 must still be in the app data, which shows
                // the chosen world was stored.
                game.Start("Aventura");
                Assert.Equal(1, DataStore1.dataApp.indexCarrusel);
            }
        }

        [Fact]
        public void LevelMapUnlocksByDependenciesAndKeepsTheSelectedLevelAndScroll()
        {
            using (var game = Aventura(FirstLevelWon))
            {
                game.Run("click Crear", "wait 1", "click Elegir", "wait 1");
                var tabloide = Find<Adv_Tabloide>();
                // With only level 0 won, nodes 0 and 1 are unlocked and node 2 is not; the locked
                // node's "color" animator flag stays false, and the map has two edges.
                Assert.Equal(new[] { true, true, false }, tabloide.nodes.ConvertAll(n => n.levelUnlocked));
                Assert.False(tabloide.nodes[2].anim.GetBool("color"));
                Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Adv_Arista>().Length);

                // The clone picked here is the one that shows up as "Nivel 1-2" once the scene has
                // been reopened.
                game.Run("click Nivel(Clone)#2");
                // The scroll position is set directly on the scroll view, since no command scrolls
                // it.
                tabloide.scrollView.scrollView.verticalNormalizedPosition = 0.3f;
                game.Run("click LevelSelect/Atras", "wait 1");

                game.Start("Aventura");
                game.Run("click Crear", "wait 1", "click Elegir", "wait 1");
                Assert.Contains("text Canvas/LevelSelect/Detalles/Nombre: \"Nivel 1-2\"", game.Screen());
                Assert.Equal(0.3f, Find<Adv_ScrollView>().scrollView.verticalNormalizedPosition);
            }
        }

        [Fact]
        public void DetailsShowRewardBestTimeAndStarsAndPlayOnlyForAnUnlockedLevel()
        {
            using (var game = Aventura(FirstLevelWon))
            {
                game.Run("click Crear", "wait 1", "click Elegir", "wait 1");
                string screen = game.Screen();
                // Level 1-1 is selected by default: a reward of 20 coins, and the 1 minute 5
                // seconds of the saved win shown padded as "01" and "05".
                Assert.Contains("text Canvas/LevelSelect/Detalles/Monedas/Cantidad: \"20\"", screen);
                Assert.Contains("text Canvas/LevelSelect/Detalles/Minutos: \"01\"", screen);
                Assert.Contains("text Canvas/LevelSelect/Detalles/Segundos: \"05\"", screen);
                Assert.Contains("image Canvas/LevelSelect/Detalles/Estrellas: Estrellas 2", screen);

                // Level 3 is locked, so clicking Jugar does not throw: it leaves an error line in
                // the transcript, and the asserts check that no server was started.
                string transcript = game.Run("click Nivel(Clone)#3", "click Jugar");
                screen = game.Screen();
                Assert.Contains("text Canvas/LevelSelect/Detalles/Nombre: \"Nivel 1-3\"", screen);
                Assert.Contains("text Canvas/LevelSelect/Detalles/Monedas/Cantidad: \"300\"", screen);
                Assert.Contains("text Canvas/LevelSelect/Detalles/Diamantes/Cantidad: \"5\"", screen);
                Assert.Contains("image Canvas/LevelSelect/Detalles/Estrellas: Estrellas 0", screen);
                Assert.Contains("error: Canvas/LevelSelect/Detalles/Jugar is not interactable", transcript);
                Assert.False(NetworkServer.active);
            }
        }

        [Fact]
        public void WinPopupsShowInOrderThenPlayTheUnlockAnimationsAndClearTheTriggers()
        {
            using (var game = Aventura(() =>
            {
                FirstLevelWon();
                DataStore1.dataUser.dataAdventure.AddNewWorld(1);
                var level = DataStore1.dataApp.GetWorld(0).AddDataAppLevel(0);
                // All five triggers are set on level 0, which should bring up the record, star,
                // new world and reward popups one after another.
                level.triggerVictory = level.triggerUnloked = level.triggerNewRecord = level.triggerNewStar = level.triggerUnlokedWorld = true;
            }))
            {
                game.Run("click Crear", "wait 1", "click Elegir", "wait 1");
                // The record popup shows the time unpadded as "1:5", unlike the "01"/"05" of the
                // details panel.
                Assert.Contains("text Canvas/LevelSelect/Tabloide/Popup/Record/Contenido/Tiempo: \"1:5\"", game.Screen());
                string transcript = game.Run("click Record/Cerrar", "wait 1");
                // The star popup is looked for in this run's transcript, since once the wait is
                // over the screen already shows the new world popup.
                Assert.Contains("+ image Canvas/LevelSelect/Tabloide/Popup/Estrellas/Contenido/Estrellas: Estrellas 2", transcript);
                Assert.Contains("text Canvas/LevelSelect/Tabloide/Popup/Mundo/Contenido/Titulo: \"¡Nuevo mundo desbloqueado!\"", game.Screen());
                game.Run("click Mundo/Cerrar", "wait 1");
                Assert.Contains("text Canvas/LevelSelect/Tabloide/Popup/Recompensa/Contenido/Monedas: \"100\"", game.Screen());
                var tabloide = Find<Adv_Tabloide>();
                // While a popup is open, node 1 stays in its "gris" state; only once the last
                // popup has closed should it turn "color" and the edge play "fire".
                Assert.True(tabloide.nodes[1].anim.GetCurrentAnimatorStateInfo(0).IsName("gris"));

                game.Run("click Recompensa/Cerrar", "wait 1");
                Assert.DoesNotContain("Popup", game.Screen());
                Assert.True(tabloide.nodes[1].anim.GetCurrentAnimatorStateInfo(0).IsName("color"));
                Assert.True(Find<Adv_Arista>().anim.GetCurrentAnimatorStateInfo(0).IsName("fire"));
                // After a restart no level triggers remain in the app data, so each popup is shown
                // only once.
                game.Start();
                Assert.Empty(DataStore1.dataApp.GetWorld(0).levelsTriggers);
            }
        }

        [Fact]
        public void PlayHostsTheLevelAndWithoutFoodOffersTheShop()
        {
            using (var game = Aventura())
            {
                game.Run("click Crear", "wait 1", "click Elegir", "wait 1", "click Jugar", "wait 1");
                Assert.True(NetworkServer.active);
                Assert.True(NetDiscovery.instance.isServer);
                // The exact discovery broadcast expected from the host for this user.
                Assert.Equal("Ana/2/1/0/10/0<end>", NetDiscovery.instance.broadcastData);
                Assert.Equal(1, ActionNetManager.instance.dataMapConfig.world_select);
                Assert.Equal("Aventura", NetworkManager.networkSceneName);
            }
            // As the later lobby test ends with 24 food after one was taken, the user starts with
            // 25, so subtracting 25 leaves none; Jugar then offers the shop and does not host.
            using (var game = Aventura(() => DataStore1.dataUser.recursos.SubtractComida(25)))
            {
                game.Run("click Crear", "wait 1", "click Elegir", "wait 1", "click Jugar", "wait 1");
                Assert.False(NetworkServer.active);
                game.Run("click IrTienda", "wait 1");
                Assert.Equal("Tienda", SceneManager.GetActiveScene().name);
                // The shop opens with its resources tab not interactable, and the adventure's net
                // manager is gone.
                Assert.Contains("button Canvas/Pestanas/Recursos (not interactable)", game.Screen());
                Assert.False(ActionNetManager.instance);
            }
        }

        [Fact]
        public void LobbyShowsTheOwnSlotBackReturnsToTheMapAndComenzarTakesOneFoodAndStartsTheMatch()
        {
            using (var game = Aventura())
            {
                game.Run("click Crear", "wait 1", "click Elegir", "wait 1", "click Jugar", "wait 2");
                string screen = game.Screen();
                // Slot 0 shows the host's own nick and hero, and slot 1 has no content because no
                // one has joined.
                Assert.Contains("text Canvas/CreatedGame/Ranura0/Contenido/Nick: \"Ana\"", screen);
                Assert.Contains("text Canvas/CreatedGame/Ranura0/Contenido/NombreHeroe: \"Hero 2\"", screen);
                Assert.DoesNotContain("Ranura1/Contenido", screen);

                // Leaving the lobby stops both the server and discovery and returns to the level
                // details, from where the level can be hosted again.
                game.Run("click CreatedGame/Atras", "wait 3");
                Assert.False(NetworkServer.active);
                Assert.False(NetDiscovery.instance.isServer);
                Assert.Contains("button Canvas/LevelSelect/Detalles/Jugar", game.Screen());

                game.Run("click Jugar", "wait 2", "click Comenzar", "wait 1");
                // One second after Comenzar the countdown reads "2", and two seconds more bring
                // the network scene to "Partida".
                Assert.Contains("text Canvas/PanelStartGameContador/Cuenta: \"2\"", game.Screen());
                game.Run("wait 2");
                Assert.Equal("Partida", NetworkManager.networkSceneName);
                game.Start();
                // 25 food less the one taken by Comenzar leaves 24, read from the saves after a
                // restart.
                Assert.Equal(24, DataStore1.dataUser.recursos.Comida);
            }
        }
    }
}
