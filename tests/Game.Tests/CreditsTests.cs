/*
 * Checks that the credit pages link to each other and that Atras goes back to the main menu, or to
 * the adventure after a win of all worlds.
 */
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class CreditsTests
    {
        [Fact]
        public void CreditsMoveBetweenPagesAndBackGoesToTheMenuOrToTheAdventure()
        {
            using (var game = new TestGame().Start("Dialog"))
            {
                game.Start("Creditos_1");
                game.Run("click Creditos2", "wait 1");
                Assert.Equal("Creditos_2", SceneManager.GetActiveScene().name);

                game.Run("click Atras", "wait 1");
                Assert.Equal("ScenaPrincipal", SceneManager.GetActiveScene().name);

                game.Start("Creditos_3");
                // With this static flag set, Atras on the last page should open "Aventura" instead
                // of the main menu and clear the flag.
                ControllerVictory.AdventureVictoryAllWorld = true;
                game.Run("click Atras", "wait 1");
                Assert.False(ControllerVictory.AdventureVictoryAllWorld);
                Assert.Equal("Aventura", SceneManager.GetActiveScene().name);
            }
        }
    }
}
