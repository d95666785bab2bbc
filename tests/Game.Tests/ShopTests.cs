/*
 * Drives the shop scene through a scripted test game and checks what the player sees and what is
 * saved. InShop seeds the saved user's offers, writes them to disk and opens the shop on its
 * inventory tab; each test then clicks through screens and compares lines of the game's screen
 * dump. Money flows are traced from the 500 starting coins: selling, buying, paid refreshes and an
 * SMS pack purchase. Most tests end with a bare Start to reload the game from disk, so the last
 * asserts check what was persisted rather than what is in memory.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        /// <summary>The saved user (hero 2, 500 coins, Ring 0 and Neck 0) with these offers, in the shop.</summary>
        static TestGame InShop(params DataOfertaItem[] offers)
        {
            var game = MainMenuTests.SavedUser();
            // The offers are stored and saved before the scene starts, so the shop reads them from
            // the saved user on load.
            DataStore1.dataUser.dataTienda.SetOferta(offers.ToList());
            DataStore1.SaveDataUser();
            // Static setting read when the shop scene starts, so it has to be set before Start.
            TiendaController.panelShowOnStart = TypePanelTienda.Inventaio;
            game.Start("Tienda");
            // Half a second of play lets the shop build its item lists before the test reads the
            // screen.
            game.Run("wait 0.5");
            return game;
        }

        /// <summary>
        /// Returns one loaded object of type T, or null when none exists.
        /// </summary>
        static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

        [Fact]
        public void PlusButtonOpensTheResourcesTabTabsSwitchAndBackReturnsToTheMenu()
        {
            using (var game = MainMenuTests.SavedUser())
            {
                // The plus button on the coin bar leaves the menu for the shop; the active tab is
                // drawn as a not interactable button.
                game.Run("click MonedasMas", "wait 2");
                Assert.Equal("Tienda", SceneManager.GetActiveScene().name);
                Assert.Equal(TypePanelTienda.Inventaio, TiendaController.panelShowOnStart);
                Assert.Contains("button Canvas/Pestanas/Recursos (not interactable)", game.Screen());
                Assert.DoesNotContain("TiendaItems", game.Screen());

                game.Run("click Pestanas/Items", "wait 1");
                Assert.Contains("button Canvas/Pestanas/Items (not interactable)", game.Screen());
                Assert.Contains("button Canvas/TiendaItems/Opciones/Recargar", game.Screen());
                Assert.DoesNotContain("TiendaRecursos", game.Screen());
                // The selected tab is also marked by scaling it to 1.2 on X and Y.
                Assert.Equal(new Vector3(1.2f, 1.2f, 1f), Find<TiendaController>().v_items.transform.localScale);

                game.Run("click Atras", "wait 2");
                Assert.Equal("ScenaPrincipal", SceneManager.GetActiveScene().name);
            }
        }

        [Fact]
        public void SellsAnOwnedItemForAThirdOfItsPriceButNotAnEquippedOne()
        {
            using (var game = InShop())
            {
                string screen = game.Screen();
                Assert.Contains("image Canvas/TiendaInventario/Contenido/Elemento(Clone)/img: Hero 2 Weapon 0 icono", screen);
                Assert.Contains("text Canvas/TiendaInventario/Contenido/Elemento(Clone)/equip/Texto: \"Equipado\"", screen);
                // For the third inventory entry the sell button stays disabled, which the test
                // name ties to an equipped item.
                game.Run("click Elemento(Clone)#3");
                Assert.Contains("button Canvas/DescripcionInventario/Vender (not interactable)", game.Screen());

                game.Run("click Elemento(Clone)#1");
                // Selling pays 133 coins, so the bar shows 500 + 133 = 633 and the item leaves the
                // list.
                Assert.Contains("text Canvas/DescripcionInventario/cost: \"133 monedas\"", game.Screen());
                game.Run("click DescripcionInventario/Vender");
                Assert.Contains("text Canvas/HeroLocalView/Barra/Monedas: \"633\"", game.Screen());
                Assert.DoesNotContain("Neck 0 icono", game.Screen());

                // Restarting reloads the saves: the coins and the emptied neck list must have been
                // written to disk.
                game.Start();
                Assert.Equal(633, (int)DataStore1.dataUser.recursos.monedas);
                Assert.Empty(DataStore1.dataUser.data_neck_pay);
            }
        }

        [Fact]
        public void BuysAnOfferOnlyWithEnoughCoins()
        {
            using (var game = InShop(new DataOfertaItem { type = TypeItem.Neck, index_item = 1 }, new DataOfertaItem { type = TypeItem.Ring, index_item = 1 }))
            {
                game.Run("click Pestanas/Items", "wait 1");
                // Counts the item buttons listed under the Items tab.
                Assert.Equal(9, game.Screen().Split('\n').Count(l => l.StartsWith("button Canvas/TiendaItems/Contenido/Elemento(Clone)")));
                game.Run("click Elemento(Clone)#1");
                // The first offer costs 900, above the 500 coins, so its buy button is disabled.
                Assert.Contains("text Canvas/DescripcionItems/cost: \"900 kiu\"", game.Screen());
                Assert.Contains("button Canvas/DescripcionItems/Comprar (not interactable)", game.Screen());

                game.Run("click Elemento(Clone)#2", "click DescripcionItems/Comprar");
                // The second offer takes 450 of the 500 coins, leaving 50; the bought offer is
                // removed, so one of the two offers remains.
                Assert.Contains("text Canvas/HeroLocalView/Barra/Monedas: \"50\"", game.Screen());
                Assert.DoesNotContain("Ring 1 icono", game.Screen());

                game.Start();
                Assert.Equal(50, (int)DataStore1.dataUser.recursos.monedas);
                Assert.Contains(DataStore1.dataUser.data_ring_pay, r => r.index_ring == 1);
                Assert.Single(DataStore1.dataUser.dataTienda.GetOferta());
            }
        }

        [Fact]
        public void RefreshCostsLevelAndATenthOfTheCoinsUntilTheTimerRunsOutThenItIsFreeForAll()
        {
            using (var game = InShop(new DataOfertaItem { type = TypeItem.Ring, index_item = 1 }))
            {
                game.Run("click Pestanas/Items", "wait 1", "click Recargar");
                // A paid refresh costs 60 here, and accepting it takes the coins from 500 to 440.
                Assert.Contains("text Canvas/PopupRecargar/Precio: \"60\"", game.Screen());
                game.Run("click PopupRecargar/Aceptar");
                Assert.Equal(440, (int)DataStore1.dataUser.recursos.monedas);
                var offers = DataStore1.dataUser.dataTienda.GetOferta();
                Assert.NotEmpty(offers);
                Assert.DoesNotContain(offers, o => o is DataOfertaWeapon w && w.index_hero == 0 && w.index_item == 2);

                // With coins set to 5, below the 60 price, the button turns disabled after the
                // next update.
                DataStore1.dataUser.recursos.monedas = 5;
                game.Run("wait 1");
                Assert.Contains("button Canvas/TiendaItems/Opciones/Recargar (not interactable)", game.Screen());
                // Moving the stored time 901 seconds back makes the timer count as run out, and
                // the label switches to the free-refresh text.
                DataStore1.dataUser.dataTienda.oldDate = DateTime.Now.AddSeconds(-901);
                game.Run("wait 1");
                Assert.Contains("text Canvas/TiendaItems/Opciones/Temporizador: \"Recarga gratis \\n lista\"", game.Screen());
                Assert.DoesNotContain("error", game.Run("click Recargar"));
                // The free refresh costs nothing, so the 5 coins stay.
                Assert.Equal(5, (int)DataStore1.dataUser.recursos.monedas);
                game.Start();
                Assert.False(DataStore1.dataUser.dataTienda.completado);
            }
        }

        [Fact]
        public void PreviewShowsTheSelectedItemOnceHiddenAndTurnsIt()
        {
            using (var game = InShop())
            {
                // The inventory description owns the preview whose model the test inspects.
                var preview = Find<TiendaDescripcionInventario>().previewController;
                game.Run("click Elemento(Clone)#2");
                Assert.Contains("Ring 0 [MeshFilter, MeshRenderer", game.Run("tree PreviewInventario"));
                float angle = preview.item.ADJ_body2.transform.eulerAngles.y;
                game.Run("wait 1");
                // After one second of play the model is expected to have turned 10 degrees,
                // compared to one decimal place.
                Assert.Equal(angle + 10f, preview.item.ADJ_body2.transform.eulerAngles.y, 1);

                preview.SetItem(Find<HeroDB>().neckDB.neckList[0].icon_3d);
                PlayerLoop.Run(0.1f);
                // A tenth of a second after SetItem the old ring is still shown; the neck only
                // appears after a further half second.
                Assert.Contains("Ring 0 [", game.Run("tree PreviewInventario"));
                game.Run("wait 0.5");
                Assert.Contains("Neck 0 [", game.Run("tree PreviewInventario"));

                // Counts root objects named body, so the two quick SetItem calls below must not
                // leave extra models at the scene root.
                Func<int> looseBodies = () => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == "body" && t.parent == null);
                int before = looseBodies();
                preview.SetItem(Find<HeroDB>().ringDB.ringsList[0].icon_3d);
                preview.SetItem(Find<HeroDB>().neckDB.neckList[0].icon_3d);
                game.Run("wait 1");
                Assert.Equal(before, looseBodies());
            }
        }

        [Fact]
        public void PackGoesThroughTheSmsGatewayAndOnlyAPaidSmsGrantsIt()
        {
            using (var game = InShop())
            {
                game.Run("click Pestanas/Recursos", "wait 1", "click Elemento(Clone)#3");
                string screen = game.Screen();
                Assert.Contains("text Canvas/DescripcionRecursos/t_name: \"Paquete 3\"", screen);
                Assert.Contains("text Canvas/DescripcionRecursos/cost: \"5.00 cuc\"", screen);
                Assert.Contains("text Canvas/DescripcionRecursos/Propiedades/coint: \"5000\"", screen);

                game.Run("click DescripcionRecursos/Comprar");
                Assert.Contains("text Canvas/PopupCompraCUC/Precio: \"5.00 cuc\"", game.Screen());
                // The test host has no SMS service, so accepting logs that error and the gateway
                // warning opens.
                Assert.Contains("log: RESULT_ERROR_NO_SERVICE", game.Run("click PopupCompraCUC/Aceptar"));
                var console = Console.Out;
                var opened = new System.IO.StringWriter();
                // OpenURL is printed to the console in the test host, so it is captured by
                // redirecting Console.Out around the click.
                Console.SetOut(opened);
                game.Run("click AdvertenciaSMS/Descargar");
                Console.SetOut(console);
                Assert.Contains("[OpenURL] " + Find<PasarelaSMS>().dirApkPasarela, opened.ToString());
                game.Run("click AdvertenciaSMS/Continuar");
                var qr = (Texture2D)Find<QRSMS>().imgQR.texture;
                // The QR image must hold pixels with red 0 and red 255, so it is not a blank
                // texture.
                Assert.Contains(qr.GetPixels32(), p => p.r == 0);
                Assert.Contains(qr.GetPixels32(), p => p.r == 255);

                // Five digits: never the 4-digit code.
                game.Run("type QRSMS/Codigo 00000", "click QRSMS/Validar");
                Assert.Contains("text Canvas/PasarelaSMS/ConfirmacionSMS/Texto: \"Código inválido\"", game.Screen());
                game.Run("click ConfirmacionSMS/Ok", "click QRSMS/Atras");
                Assert.Contains("button Canvas/PasarelaSMS/AdvertenciaSMS/Continuar", game.Screen());
                // A rejected code and going back leave the coins at 500.
                Assert.Equal(500, (int)DataStore1.dataUser.recursos.monedas);

                // Calling the notification with RESULT_OK stands for the paid SMS: coins grow by
                // the pack's 5000 to 5500.
                Find<TiendaDescripcionRecursos>().Sent_Notification(MessageStatus.RESULT_OK);
                Assert.Contains("text Canvas/HeroLocalView/Barra/Monedas: \"5500\"", game.Screen());
                game.Start();
                Assert.Equal(5500, (int)DataStore1.dataUser.recursos.monedas);
                Assert.Equal(160, (int)DataStore1.dataUser.recursos.diamantes);
                Assert.Equal(75, DataStore1.dataUser.recursos.Comida);
            }
        }
    }
}
