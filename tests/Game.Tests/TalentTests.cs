/*
 * Tests the talent tree scene for the saved user's selected hero, which is drawn in the "Grafica
 * Hero 2" graph. They check which nodes are open or locked, what buying a node costs and adds, and
 * the two reset paths: the SMS payment flow and a direct success notification. Restarts with
 * TestGame.Start show which changes are saved.
 */
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class TalentTests
    {
        [Fact]
        public void OnlyTheSelectedHeroesTreeStaysAndTheBaseNodeOpensItsNeighbours()
        {
            using (var game = MainMenuTests.SavedUser().Start("HabilidadesHero"))
            {
                string screen = game.Screen();
                // Only the selected hero's graph is kept; the graphs of the other heroes are
                // removed.
                Assert.DoesNotContain("Grafica Hero 0", screen);
                Assert.Contains("button Canvas/Grafica Hero 2/Nodo0/Boton", screen);
                // The base node is owned, so it shows neither the locked overlay nor the available
                // overlay.
                Assert.DoesNotContain("Nodo0/Boton/Bloqueado", screen);
                Assert.DoesNotContain("Nodo0/Boton/Disponible", screen);
                Assert.Contains("image Canvas/Grafica Hero 2/Nodo1/Boton/Disponible: abierto", screen);
                Assert.Contains("image Canvas/Grafica Hero 2/Nodo3/Boton/Bloqueado: candado", screen);
            }
        }

        [Fact]
        public void BuyingANodeTakesItsDepthInDiamondsAddsItsEffectAndIsKept()
        {
            using (var game = MainMenuTests.SavedUser().Start("HabilidadesHero"))
            {
                // A locked node still shows its cost, but it has no buy button.
                game.Run("click Nodo3/Boton");
                Assert.Contains("text Canvas/Descripcion/Costo: \"2\"", game.Screen());
                Assert.DoesNotContain("Comprar", game.Screen());

                // Buying Nodo1 first opens Nodo3. The saved user starts with 10 diamonds, so 10 -
                // 1 - 2 leaves 7, and tree.diamantes records the 3 that were spent.
                game.Run("click Descripcion/Cerrar", "click Nodo1/Boton", "click Comprar", "click Nodo3/Boton", "click Comprar");
                var hero = DataStore1.dataUser.GetHeroSelect();
                Assert.Equal(7, (int)DataStore1.dataUser.recursos.diamantes);
                Assert.Equal(60, hero.data_status.hitPoint);
                Assert.Equal(14f, hero.data_status.phyAtk);
                Assert.Equal(3u, hero.tree.diamantes);

                // With no diamonds, the purchase is refused and the skill slot keeps its empty
                // value of -1.
                DataStore1.dataUser.recursos.diamantes = 0;
                game.Run("click Nodo2/Boton", "click Comprar");
                Assert.Contains("text Canvas/PanelInsuficiente/Texto", game.Screen());
                Assert.Equal(-1, DataStore1.dataUser.GetHeroSelect().tree.id_skills[1]);

                game.Start("HabilidadesHero");
                // After the reload the tree holds the base node plus the two nodes bought, which
                // opens Nodo5.
                Assert.Equal(new short[] { 0, 1, 3 }, DataStore1.dataUser.GetHeroSelect().tree.tree.ToArray());
                Assert.DoesNotContain("Nodo3/Boton/Disponible", game.Screen());
                Assert.Contains("image Canvas/Grafica Hero 2/Nodo5/Boton/Disponible: abierto", game.Screen());
            }
        }

        [Fact]
        public void PaidResetGoesThroughTheSmsGatewayAndAWrongCodeResetsNothing()
        {
            using (var game = MainMenuTests.SavedUser().Start("HabilidadesHero"))
            {
                game.Run("click Nodo1/Boton", "click Comprar", "click Resetear");
                Assert.Contains("text Canvas/PopupCompraCUC/Precio: \"1.15 cuc\"", game.Screen());

                // A wrong code fails validation, so the 1 diamond spent on Nodo1 (10 - 1 = 9) and
                // the two owned nodes remain.
                game.Run("click Aceptar", "click Continuar", "type Codigo x", "click Validar");

                Assert.Contains("text Canvas/PasarelaSMS/ConfirmacionSMS/Texto: \"Código inválido\"", game.Screen());
                Assert.Equal(9, (int)DataStore1.dataUser.recursos.diamantes);
                Assert.Equal(2, DataStore1.dataUser.GetHeroSelect().tree.tree.Count);
            }
        }

        [Fact]
        public void ThePaidResultRefundsTheTreeClearsTheSlotsAndReloads()
        {
            using (var game = MainMenuTests.SavedUser().Start("HabilidadesHero"))
            {
                game.Run("click Nodo1/Boton", "click Comprar", "click Nodo2/Boton", "click Comprar");
                // A skill is equipped so the test can check that the reset clears it.
                DataStore1.dataUser.EquiparHabilidad(2, 1, 1);

                // Calling the notification with RESULT_OK directly skips the SMS gateway and goes
                // straight to the paid result.
                UnityEngine.Object.FindObjectOfType<HabilidadesController>().Sent_Notification(MessageStatus.RESULT_OK);
                game.Run("wait 1");
                Assert.Contains("image Canvas/Grafica Hero 2/Nodo1/Boton/Disponible: abierto", game.Screen());

                game.Start("HabilidadesHero");
                var hero = DataStore1.dataUser.GetHeroSelect();
                // The refund restores all 10 diamonds and the base hit points, keeps only the base
                // node, and empties both the tree slot and the skill button.
                Assert.Equal(10, (int)DataStore1.dataUser.recursos.diamantes);
                Assert.Equal(10, hero.data_status.hitPoint);
                Assert.Equal(new short[] { 0 }, hero.tree.tree.ToArray());
                Assert.Equal(-1, hero.tree.id_skills[1]);
                Assert.Equal(-1, hero.idSkillButton_1);
            }
        }
    }
}
