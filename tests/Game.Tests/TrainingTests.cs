/*
 * Tests the training scene for the saved user's selected hero. They cover how a stat's training
 * cost is shown, paying diamonds and food to start training, and finishing after the cooldown both
 * naturally and by paying to end it early. A restart with TestGame.Start in between shows that the
 * cooldown and the raised stat are saved.
 */
using System;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class TrainingTests
    {
        [Fact]
        public void ClickingAnItemShowsItsCostInDiamondsFoodAndTime()
        {
            using (var game = MainMenuTests.SavedUser().Start("Entrenamiento"))
            {
                Assert.Contains("text Gimnasio/AtaqueFisico/Estado/Stats/Valor: \"12\"", game.Screen());
                game.Run("click AtaqueFisico");
                string screen = game.Screen();
                Assert.Contains("text Canvas/EntrenarMensaje/Nombre: \"Ataque físico\"", screen);
                Assert.Contains("text Canvas/EntrenarMensaje/Diamantes: \"2\"", screen);
                Assert.Contains("text Canvas/EntrenarMensaje/Comida: \"1\"", screen);
                Assert.Contains("text Canvas/EntrenarMensaje/Tiempo: \"00:00:10\"", screen);
            }
        }

        [Fact]
        public void TrainingTakesDiamondsAndFoodAndRaisesTheStatWhenTheTimeIsUpAcrossARestart()
        {
            using (var game = MainMenuTests.SavedUser().Start("Entrenamiento"))
            {
                // With one diamond, training is refused and no cooldown starts.
                DataStore1.dataUser.recursos.diamantes = 1;
                game.Run("click Vida", "click Entrenar");
                Assert.Contains("text Canvas/PanelInsuficiente/Texto", game.Screen());
                Assert.Null(DataStore1.dataUser.GetHeroSelect().training.getTrainingCooldown());

                DataStore1.dataUser.recursos.diamantes = 10;
                game.Run("click Cerrar", "click Entrenar");
                var hero = DataStore1.dataUser.GetHeroSelect();
                // Training takes 2 of the 10 diamonds, leaving 8, and food drops to 24.
                Assert.Equal(8, (int)DataStore1.dataUser.recursos.diamantes);
                Assert.Equal(24, DataStore1.dataUser.recursos.Comida);
                Assert.Contains("text Gimnasio/Vida/Estado/Cooldown/Tiempo: \"00:00:10\"", game.Screen());

                // The cooldown is still shown after the restart, so it was saved.
                game.Start("Entrenamiento");
                Assert.Contains("text Gimnasio/Vida/Estado/Cooldown/Tiempo: \"00:00:10\"", game.Screen());
                // Moving the start two minutes back expires the ten-second cooldown without
                // waiting. The short wait lets the scene complete the training.
                DataStore1.dataUser.GetHeroSelect().training.trainingCooldown[0].oldDate = DateTime.Now.AddMinutes(-2);
                game.Run("wait 0.1");

                game.Start("Entrenamiento");
                hero = DataStore1.dataUser.GetHeroSelect();
                // Completing the training raises hit points to 11, raises the level to 2, and
                // counts one Vida upgrade.
                Assert.Equal(11, hero.data_status.hitPoint);
                Assert.Equal(2, hero.data_status.Level);
                Assert.Equal(1, hero.training.urgrade[TypeEntrenar.vida]);
                Assert.Contains("text Gimnasio/Vida/Estado/Stats/Valor: \"11\"", game.Screen());
            }
        }

        [Fact]
        public void FinishingEarlyPaysByTheCurveAndCompletesAtOnceThenBackGoesToTheMenu()
        {
            using (var game = MainMenuTests.SavedUser().Start("Entrenamiento"))
            {
                game.Run("click Energia", "click Entrenar", "click Terminar", "click Pagar");
                var hero = DataStore1.dataUser.GetHeroSelect();
                // The 3 diamonds spent out of 10 cover both starting the training and paying to
                // finish early. Finishing clears the cooldown at once.
                Assert.Equal(7, (int)DataStore1.dataUser.recursos.diamantes);
                Assert.Equal(11, hero.data_status.energyPoint);
                Assert.Null(hero.training.getTrainingCooldown());

                // Atras returns to the main menu after the one-second wait.
                game.Run("click Atras", "wait 1");
                Assert.Equal("ScenaPrincipal", SceneManager.GetActiveScene().name);
            }
        }
    }
}
