/*
 * Checks the main menu scene: the top bar, food regeneration, the exit panel, the options drawer,
 * the settings panel and the missing-resources panel. SavedUser builds the shared starting point:
 * a first-run user with hero 2, saved, with the main scene loaded; the inventory tests reuse it.
 * Later calls to game.Start() reload from that save to check what was persisted.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class MainMenuTests
    {
        /// <summary>A saved user with hero 2, as the first run leaves it.</summary>
        internal static TestGame SavedUser()
        {
            // The user is saved before Start, so the scene loads it from disk. Start with no scene
            // name opens ScenaPrincipal, as the first test asserts.
            var game = TestGame.FirstRun(2);
            DataStore1.SaveDataUser();
            return game.Start();
        }

        [Fact]
        public void TopBarShowsTheSavedHeroAndCurrencies()
        {
            using (var game = SavedUser())
            {
                Assert.Equal("ScenaPrincipal", SceneManager.GetActiveScene().name);
                string screen = game.Screen();
                Assert.Contains("image Canvas/HeroLocalView/Barra/Icono: Hero 2 icono_0", screen);
                Assert.Contains("text Canvas/HeroLocalView/Barra/Nivel: \"1\"", screen);
                Assert.Contains("text Canvas/HeroLocalView/Barra/Diamantes: \"10\"", screen);
                Assert.Contains("text Canvas/HeroLocalView/Barra/Comida: \"25 / 25\"", screen);
                Assert.Contains("text Canvas/Version: \"v " + Application.version + "\"", screen);
                Assert.Matches("text Canvas/Consejo: \".+\"", screen);
            }
        }

        [Fact]
        public void FoodComesBackOnePerTenMinutesUpToTheCapAndIsSaved()
        {
            using (var game = SavedUser())
            {
                var recursos = DataStore1.dataUser.recursos;
                // Food starts at 25 of 25. Taking 5 leaves 20, and backdating the last gain by 35
                // minutes gives three full ten-minute steps, so one frame later food reads 23.
                recursos.SubtractComida(5);
                recursos.dateComidaPlus = DateTime.Now.AddMinutes(-35);
                game.Run("wait 0.1");
                Assert.Equal(23, recursos.Comida);
                Assert.Contains("text Canvas/HeroLocalView/Barra/Comida: \"23 / 25\"", game.Screen());
                Assert.Contains("image Canvas/HeroLocalView/Barra/Relleno: (no sprite) fill 0", game.Screen());

                // 300 minutes would give 30 steps, but food must stop at the cap of 25. The
                // restart below reads the value back from the save.
                recursos.dateComidaPlus = DateTime.Now.AddMinutes(-300);
                game.Run("wait 0.1");
                game.Start();
                Assert.Equal(25, DataStore1.dataUser.recursos.Comida);
            }
        }

        [Fact]
        public void EscapeOpensAndClosesTheExitPanelAndExitQuits()
        {
            using (var game = SavedUser())
            {
                // Escape toggles the exit panel: the first press shows it and the second removes
                // it from the screen entirely.
                game.Run("key Escape");
                Assert.Contains("button Canvas/PanelExit/Salir", game.Screen());
                game.Run("key Escape");
                Assert.DoesNotContain("PanelExit", game.Screen());
                // Run returns the transcript of its steps, which must record the quit after Salir.
                string transcript = game.Run("key Escape", "click Salir");
                Assert.True(Application.quitRequested);
                Assert.Contains("(the game quit)", transcript);
            }
        }

        [Fact]
        public void OptionsDrawerOpensAndCloses()
        {
            using (var game = SavedUser())
            {
                var drawer = UnityEngine.Object.FindObjectOfType<PrincipalOptionsController>();
                Assert.False(drawer.opened);
                // Each click flips opened. The drawer animator's speed parameter goes to 1 when
                // opening and to −1 when closing.
                game.Run("click Opciones");
                Assert.True(drawer.opened);
                Assert.Equal(1f, drawer.anim.GetFloat("speed"));
                game.Run("click Opciones");
                Assert.False(drawer.opened);
                Assert.Equal(-1f, drawer.anim.GetFloat("speed"));
            }
        }

        [Fact]
        public void SettingsAreSavedAppliedAndShownOnTheNextStart()
        {
            using (var game = SavedUser())
            {
                // Graficos2 sets quality level 2, Musica mutes the music, and Efectos drops the
                // effect mixer's EffectVolume to −80.
                game.Run("click Opciones", "click Ajustes", "click Graficos2", "click Musica", "click Efectos");
                Assert.Equal(2, QualitySettings.GetQualityLevel());
                Assert.True(UnityEngine.Object.FindObjectOfType<MusicManager>().music.mute);
                UnityEngine.Object.FindObjectOfType<AudioMixerController>().EffectAudioMixer.GetFloat("EffectVolume", out float volume);
                Assert.Equal(-80f, volume);
                game.Run("click PanelSetting/Cerrar");
                // Quality is forced back to 0, so the level 2 seen after the restart can only come
                // from the saved settings being applied again.
                QualitySettings.SetQualityLevel(0);

                game.Start();
                game.Run("click Opciones", "click Ajustes");
                string screen = game.Screen();
                Assert.Contains("toggle Canvas/PanelSetting/Graficos2: on", screen);
                Assert.Contains("toggle Canvas/PanelSetting/Musica: off", screen);
                Assert.Contains("toggle Canvas/PanelSetting/Efectos: off", screen);
                Assert.Equal(2, QualitySettings.GetQualityLevel());
                Assert.True(UnityEngine.Object.FindObjectOfType<MusicManager>().music.mute);
            }
        }

        [Fact]
        public void MissingResourcesPanelSendsToTheShop()
        {
            using (var game = SavedUser())
            {
                // Mostrar is called directly to show the panel without a real shortage. IrTienda
                // must then open Tienda with its Recursos tab not interactable.
                UnityEngine.Object.FindObjectOfType<RecursoInsuficiente>().Mostrar();
                game.Run("click IrTienda", "wait 1");
                Assert.Equal("Tienda", SceneManager.GetActiveScene().name);
                Assert.Contains("button Canvas/Pestanas/Recursos (not interactable)", game.Screen());
            }
        }
    }
}
