/*
 * Drives the hero inventory scene through TestGame and checks the rendered screen text, the hero
 * preview model and the saved user data. Each test starts from MainMenuTests.SavedUser, a saved
 * first-run user with hero 2. It then edits DataStore1.dataUser or clicks through the scene.
 * Calling game.Start("InventarioHero") again reloads the scene from the save, so anything asserted
 * after that call shows what was stored, not only what is held in memory.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class HeroInventoryTests
    {
        [Fact]
        public void TheListShowsEveryHeroAndSelectingAnOwnedOneEquipsIt()
        {
            using (var game = MainMenuTests.SavedUser())
            {
                // InitConHero(0) runs and the data is saved before the inventory scene starts, so
                // the scene loads the changed user. The click below then expects hero 0 to be
                // selectable.
                Object.FindObjectOfType<DataStore1MB>().InitConHero(0);
                DataStore1.SaveDataUser();
                game.Start("InventarioHero");
                Assert.Contains("text Canvas/Descripcion/Nombre: \"Hero 2\"", game.Screen());
                Assert.Contains("image Canvas/ListaHeroes/Scroll/Contenido/Heroe(Clone)/Icono: Hero 1 icono_2", game.Screen());

                // #1 targets the first Heroe(Clone) entry. The top bar icon and the preview model
                // must then switch to hero 0.
                game.Run("click Heroe(Clone)#1");

                Assert.Contains("image Canvas/HeroLocalView/Barra/Icono: Hero 0 icono_0", game.Screen());
                Assert.Equal("Hero 0(Clone)", Object.FindObjectOfType<HeroMuestraController>().hero_select.name);
                // Restarting reloads the user from the save, so this proves the selection was
                // stored and not only shown.
                game.Start("InventarioHero");
                Assert.Equal(0, DataStore1.dataUser.GetHeroSelect().index_hero);
            }
        }

        [Fact]
        public void BuyingAHeroTakesItsCoinsAddsItsWeaponsAndEquipsIt()
        {
            using (var game = MainMenuTests.SavedUser().Start("InventarioHero"))
            {
                // With the first-run coins, buying the second entry, priced 1000, must fail: the
                // insufficient-resources panel opens and hero 1 stays unowned.
                game.Run("click Heroe(Clone)#2", "click Comprar");
                Assert.Contains("text Canvas/ListaHeroes/Bloqueado/Precio: \"1000\"", game.Screen());
                Assert.Contains("text Canvas/PanelInsuficiente/Texto", game.Screen());
                Assert.False(DataStore1.dataUser.HasHero(1));
                game.Run("click IrTienda", "wait 1");
                Assert.Equal("Tienda", SceneManager.GetActiveScene().name);

                game.Start("InventarioHero");
                // The coins are set after the scene has loaded, so only the in-memory user
                // changes; paying 1000 out of 1500 leaves the 500 checked after the reload below.
                DataStore1.dataUser.recursos.monedas = 1500;
                game.Run("click Heroe(Clone)#2", "click Comprar");

                // The reload shows that the purchase was saved together with selecting hero 1 and
                // granting its weapon (1, 0).
                game.Start("InventarioHero");
                Assert.Equal(500, (int)DataStore1.dataUser.recursos.monedas);
                Assert.Equal(1, DataStore1.dataUser.GetHeroSelect().index_hero);
                Assert.True(DataStore1.dataUser.HasWeapon(1, 0));
            }
        }

        [Fact]
        public void TheFirstClickOnAnItemPreviewsItsStatsAndTheSecondEquipsIt()
        {
            using (var game = MainMenuTests.SavedUser())
            {
                // Weapon 1 is added to hero 2's paid weapons and ring 1 to the paid rings, then
                // saved, so the inventory lists them.
                DataStore1.dataUser.GetWeaponPay(2).weapon_pay.Add(new DataWeapon { index_weapon = 1 });
                DataStore1.dataUser.data_ring_pay.Add(new DataRing { index_ring = 1 });
                DataStore1.SaveDataUser();
                game.Start("InventarioHero");
                // The first click on the second weapon entry only previews it: its magic attack
                // reads 18 while weaponEquip stays 0.
                game.Run("click Inventario", "click Arma(Clone)#2", "wait 2");
                Assert.Contains("text Canvas/Descripcion/Grafico/AtaqueMagico: \"18\"", game.Screen());
                Assert.Equal(0u, DataStore1.dataUser.GetHeroSelect().data_status.weaponEquip);

                // Each item is clicked twice, first to preview and then to equip. After that, the
                // hero model's right hand must hold the new weapon.
                game.Run("click Arma(Clone)#2", "click Anillo(Clone)#1", "click Anillo(Clone)#1", "click Anillo(Clone)#2", "click Anillo(Clone)#2", "click Collar(Clone)", "click Collar(Clone)");
                Assert.Equal("Hero 2 Weapon 1(Clone)", Object.FindObjectOfType<HeroMuestraController>().hero_select.rightHand.GetChild(0).name);

                game.Start("InventarioHero");
                var ds = DataStore1.dataUser.GetHeroSelect().data_status;
                // After the reload the saved slots must be weapon 1, ring1 0, ring2 1 and neck 0.
                Assert.Equal((1u, 0, 1, 0), (ds.weaponEquip, ds.ring1Equip, ds.ring2Equip, ds.neckEquip));
                game.Run("wait 2");
                Assert.Contains("text Canvas/Descripcion/Grafico/DefensaFisica: \"10\"", game.Screen());
            }
        }

        [Fact]
        public void ASkillSlotTakesAnUnlockedSkillButNotALockedOneAndADragTurnsThePreview()
        {
            using (var game = MainMenuTests.SavedUser())
            {
                // Zeroing the second entry of the hero's skill tree and saving it is what must
                // leave Habilidad2 unchoosable below, while Habilidad1 stays available.
                DataStore1.dataUser.GetHeroSelect().tree.id_skills[1] = 0;
                DataStore1.SaveDataUser();
                game.Start("InventarioHero");
                game.Run("click Canvas/Habilidades", "click Slot1");
                Assert.Contains("button Canvas/TodasHabilidades/Habilidad2/Elegir (not interactable)", game.Screen());

                game.Run("click Habilidad1/Elegir");

                Assert.Contains("text Canvas/Habilidades/Slot1/Nombre: \"Curar\"", game.Screen());
                game.Start("InventarioHero");
                // The slot choice is saved: after a reload the first skill button holds skill id
                // 1.
                Assert.Equal(1, DataStore1.dataUser.GetHeroSelect().idSkillButton_1);

                // A 640-pixel drag to the right must turn the preview stage to −150° about y.
                // DeltaAngle maps the Euler angle into −180..180, so 210° compares as −150, to one
                // decimal place.
                game.Run("drag 0 0 640 0");
                var stage = Object.FindObjectOfType<HeroMuestraController>().hero_contend.transform;
                Assert.Equal(-150f, Mathf.DeltaAngle(0f, stage.eulerAngles.y), 1);
            }
        }

        [Fact]
        public void TalentsOpenFromTheInventoryAndBackLeadsToTheMainMenu()
        {
            using (var game = MainMenuTests.SavedUser().Start("InventarioHero"))
            {
                // Talentos opens HabilidadesHero, and each Atras steps back one scene: first to
                // the inventory, then to the main menu.
                game.Run("click Talentos", "wait 1");
                Assert.Equal("HabilidadesHero", SceneManager.GetActiveScene().name);
                game.Run("click Atras", "wait 1");
                Assert.Equal("InventarioHero", SceneManager.GetActiveScene().name);
                game.Run("click Atras", "wait 1");
                Assert.Equal("ScenaPrincipal", SceneManager.GetActiveScene().name);
            }
        }
    }
}
