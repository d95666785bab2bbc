/*
 * Tests the first-run dialog: picking a hero, entering a nick that is filtered as it is typed, and
 * the Ok button, which saves both and opens the main menu only once the filtered nick is not
 * empty.
 */
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class DialogTests
    {
        [Fact]
        public void FirstRunGrantsTheChosenHeroSavesTheNickAndOpensTheMainMenu()
        {
            using (var game = new TestGame().Start())
            {
                // Picking Heroe1 should give the user hero index 1 and show its icon at once.
                game.Run("wait 1", "click Siguiente", "wait 1", "click Dialogo2/Heroe1", "wait 2");
                Assert.Contains("image Canvas/Heroe1/Icono: Hero 1 icono_2", game.Screen());
                Assert.Equal(1, DataStore1.dataUser.GetHeroSelect().index_hero);

                // "Pe/pe!" is saved as "Pepe", so the slash and the exclamation mark are filtered
                // out of the nick.
                game.Run("type Nick Pe/pe!", "click Ok", "wait 2");

                Assert.Equal("ScenaPrincipal", SceneManager.GetActiveScene().name);
                game.Start();
                Assert.Equal("Pepe", DataStore1.dataUser.GetNick());
                Assert.Equal(1, DataStore1.dataUser.GetHeroSelect().index_hero);
                // After the restart the main menu shows 500 coins for the new user.
                Assert.Contains("text Canvas/HeroLocalView/Barra/Monedas: \"500\"", game.Screen());
            }
        }

        [Fact]
        public void OkStaysDisabledWhileTheFilteredNickIsEmpty()
        {
            using (var game = new TestGame().Start())
            {
                game.Run("wait 1", "click Siguiente", "wait 1", "click Dialogo2/Heroe0", "wait 2");

                // Every character of "//¿?" is filtered out, leaving an empty nick, so the click
                // on Ok is refused with an error in the transcript, the scene stays on "Dialog"
                // and the saved nick stays "".
                string transcript = game.Run("type Nick //¿?", "click Ok");

                Assert.Contains("button Canvas/Panel_NickUser/Ok (not interactable)", game.Screen());
                Assert.Contains("error: Canvas/Panel_NickUser/Ok is not interactable", transcript);
                Assert.Equal("Dialog", SceneManager.GetActiveScene().name);
                Assert.Equal("", DataStore1.dataUser.GetNick());
            }
        }
    }
}
