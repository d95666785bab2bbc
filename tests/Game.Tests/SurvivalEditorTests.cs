/*
 * Drives the survival map editor through a scripted test game: NewMap creates and saves "mapa1",
 * and each test types, clicks and moves the mouse in screen pixels, then checks the live config of
 * the world platform or the map file read back from disk. Mouse positions follow the class
 * summary's scale, so 796 = 640 + 156 is 5 units along X. Groups, characters and placed instances
 * are tied together: instances go into the open group and point at the selected character. The
 * last tests check moving, rotating, delaying and deleting a selection, and camera control.
 */
using System;
using System.IO;
using Survival;
using SurvivalEditor;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The survival map editor. The camera looks down from 20 units: screen (640,360) is the
    /// world's origin, and 156 pixels are 5 units.</summary>
    public class SurvivalEditorTests
    {
        /// <summary>A saved user's editor with a new map "mapa1" open.</summary>
        static TestGame NewMap(params string[] more)
        {
            var game = MainMenuTests.SavedUser().Start("EditorSurvival");
            // The file dialog is answered with mapa1 and the new-map confirmation with yes, so a
            // map file exists from the start.
            game.Run("file mapa1", "click Nuevo", "click DialogAlert/Si");
            game.Run(more);
            return game;
        }

        /// <summary>The instance's saved ground position and heading, to a decimal.</summary>
        static void At(InstanceSetting instance, float x, float z, float heading)
        {
            // Rounds to one decimal and wraps the heading into 0 to 360 with Mathf.Repeat, so a
            // stored -90 compares as 270.
            Assert.Equal((x, z, heading), ((float)Math.Round(instance.position.x, 1), (float)Math.Round(instance.position.z, 1), (float)Math.Round(Mathf.Repeat(instance.rotation.y, 360f), 1)));
        }

        static SurvivalConfig Config() { return UnityEngine.Object.FindObjectOfType<WorldPlatform>().survivalConfig; }

        static SurvivalConfig Saved(TestGame game)
        {
            // A fresh config is filled from the file on disk, so it shows what was written, not
            // the editor's live state.
            var config = ScriptableObject.CreateInstance<SurvivalConfig>();
            Assert.True(SurvivalIO.ImportJson(config, game.File("survival/mapa1.surv")));
            return config;
        }

        /// <summary>A group "Oleada" open, with the characters IA 100 and IA 101, IA 100 selected.</summary>
        static readonly string[] GroupAndCharacters = { "click Grupos/Agregar", "type Grupos//Nombre Oleada",
            "click Heroe(Clone)/Agregar#1", "click Heroe(Clone)/Agregar#2", "click Personaje(Clone)/Seleccionar#1", "click Grupos//Abrir" };

        [Fact]
        public void NewMapSavesAFileWithANewIdAndRefusesAnExistingOne()
        {
            using (var game = NewMap())
            {
                string id = Saved(game).idSurvival;
                // A new map gets a 32-character id, shown in the id field.
                Assert.Equal(32, id.Length);
                Assert.Contains("input Canvas/Eventos/i_idSurvival: \"" + id + "\"", game.Screen());
                Assert.Contains("dialog \"New Map\": mapa1", game.Run("file mapa1", "click Nuevo"));
                Assert.Contains("text Canvas/DialogAlert/Mensaje: \"El fichero ya existe\"", game.Screen());
                // The refused Nuevo leaves the saved file with its old id.
                Assert.Equal(id, Saved(game).idSurvival);
            }
        }

        [Fact]
        public void OpenMapFillsEveryPanelAndCancelChangesNothing()
        {
            using (var game = NewMap(GroupAndCharacters))
            {
                game.Run("mouse 796 360 0 LeftControl", "type i_name Lava", "click Eventos/Ajustes", "type i_idMap 5", "click AjustesMapa/Ok",
                    "click Guardar", "click Si", "click Si");
                game.Start("EditorSurvival");
                // Opening with no file chosen loads nothing, so the events panel stays hidden.
                game.Run("file", "click Abrir");
                Assert.DoesNotContain("Eventos", game.Screen());
                // Key A selects all placed elements, so the placed enemy and its label appear in
                // the screen dump.
                game.Run("file mapa1.surv", "click Abrir", "click Grupos/Oleada/Abrir", "key A");
                string screen = game.Screen();
                Assert.Contains("input Canvas/Eventos/i_name: \"Lava\"", screen);
                Assert.Contains("input Canvas/Personajes/Lista/Contenido/Personaje(Clone)/Nombre: \"IA 101\"", screen);
                Assert.Contains("text Editor/Mundo/Elementos/Enemigo(Clone)/Etiqueta/Nombre: \"IA 100\"", screen);
                Assert.NotNull(GameObject.Find("Editor/Mundo/Mapa5"));
            }
        }

        [Fact]
        public void SaveAsksThenWritesTheMapThatSurvivalListsAndPlays()
        {
            using (var game = NewMap("type i_name Lava", "click Eventos/Ajustes", "type i_idMap 5", "type i_versionSurvival 1", "click AjustesMapa/Ok", "click Guardar"))
            {
                Assert.NotNull(GameObject.Find("Editor/Mundo/Mapa5"));
                Assert.Contains("text Canvas/DialogAlert/Mensaje: \"Desea guardar el mapa [mapa1.surv]\"", game.Screen());
                game.Run("click No");
                // Answering No writes nothing: the file still has the empty name from map
                // creation.
                Assert.Equal("", Saved(game).info.name);
                game.Run("click Guardar", "click Si");
                Assert.Contains("text Canvas/DialogAlert/Mensaje: \"Mapa Guardado\"", game.Screen());
                var listed = SurvivalIO.GetAllInfo();
                // The saved map is the only one the survival list finds, with the typed name.
                Assert.Equal("Lava", Assert.Single(listed).name);
                var console = Console.Out;
                var opened = new StringWriter();
                Console.SetOut(opened);
                game.Run("click Carpeta");
                Console.SetOut(console);
                Assert.Contains("[OpenURL] " + game.File("survival"), opened.ToString());
                // The survival scene lists the saved map; playing it loads MapaSurvival1 as the
                // second scene and spawns a hero.
                game.Start("Survival").Run("wait 1", "click Desafio(Clone)#1", "click Jugar", "wait 6");
                Assert.Equal("MapaSurvival1", UnityEngine.SceneManagement.SceneManager.GetSceneAt(1).name);
                Assert.Contains("hero HERO[", game.Screen());
            }
        }

        [Fact]
        public void HeaderFieldsAndSettingsWriteTheConfig()
        {
            using (var game = NewMap("type i_name Lava", "type i_number 4", "type i_difficulty 40", "type i_date 2026-12-13", "type i_cost 3",
                "type i_delayStart 5", "type i_delayBetween 8", "type i_oro 100", "type i_diamond 2", "type i_honor 9"))
            {
                // Clearing a number field must not raise an exception.
                Assert.DoesNotContain("exception", game.Run("type i_number"));
                var config = Config();
                Assert.Equal(("Lava", 4, 40, "2026-12-13", 3), (config.info.name, config.info.numberSurvival, config.info.difficultySurvival, config.info.dataCreate, config.info.cost));
                Assert.Equal((5, 8, 100, 2, 9), (config.eventSurvival.delayStart, config.eventSurvival.delayBetweenEvent, config.reward.oro, config.reward.diamond, config.reward.honor));
                game.Run("type i_idSurvival abc", "click Eventos/Ajustes", "type i_idMap 2", "type i_versionSurvival 3", "click AjustesMapa/Ok");
                // The settings dialog writes id, map id and version into the config once Ok is
                // pressed.
                Assert.Equal(("abc", 2, 3), (config.idSurvival, config.idMap, config.versionSurvival));
                // With map id 2, the Mapa5 object seen in other tests is not loaded.
                Assert.Null(GameObject.Find("Editor/Mundo/Mapa5"));
            }
        }

        [Fact]
        public void WaveGroupsAddRenameDelayOpenMoveAndRemove()
        {
            using (var game = NewMap("click Grupos/Agregar", "type Grupos//Nombre A", "type Grupos//Retraso 4", "click Grupos/Agregar", "type Grupos//Nombre#2 B"))
            {
                var groups = Config().eventSurvival.groups;
                Assert.Equal(("A", 4, "B"), (groups[0].name, groups[0].delayStart, groups[1].name));
                // The first group cannot move up, and Down on the last group returns false.
                Assert.Contains("error: Canvas/Eventos/Grupos//Subir is not interactable", game.Run("click Grupos//Subir#1"));
                Assert.False(Config().eventSurvival.Down(groups[1]));
                game.Run("click Grupos//Abrir#1", "click Grupos//Bajar#1");
                Assert.Equal("B", groups[0].name);
                Assert.Contains("image Canvas/Eventos/Grupos/A/Abrir: abierto", game.Screen());
                // The open group cannot be removed.
                Assert.Contains("button Canvas/Eventos/Grupos/A/Quitar (not interactable)", game.Screen());
                game.Run("click B/Quitar");
                Assert.Equal("A", Assert.Single(groups).name);
                // After B goes, A is renumbered to (1).
                Assert.Contains("text Canvas/Eventos/Grupos/A/Numero: \"(1)\"", game.Screen());
            }
        }

        [Fact]
        public void CharactersComeFromTheLibraryAndAreRenamedEditedAndRemoved()
        {
            using (var game = NewMap(GroupAndCharacters))
            {
                var characters = Config().characters;
                // A weapon is set straight on the config so the test can see it replaced when the
                // settings are applied.
                characters[1].weaponEquip = 7;
                game.Run("mouse 796 360 0 LeftControl", "type Personaje(Clone)/Nombre#2 Jefe", "click Personaje(Clone)/Ajustes#2",
                    "type Stats/maxHitPoint 800", "type Stats/phyAtk/input 50", "click Arma(Clone)/Elegir#1");
                // The rename takes effect at once, but the typed stats and weapon choice are not
                // applied before Ok: hit points stay 0 and the weapon stays 7.
                Assert.Equal((101, "Jefe", 0, 7), (characters[1].idHero, characters[1].nameCharacter, characters[1].maxHitPoint, characters[1].weaponEquip));
                Assert.Contains("text Canvas/AjustesPersonaje/Titulo/Texto: \"Jefe\"", game.Screen());
                game.Run("click AjustesPersonaje/Ok");
                Assert.Equal((800, 50f, 0), (characters[1].maxHitPoint, characters[1].phyAtk, characters[1].weaponEquip));
                game.Run("click Personaje(Clone)/Quitar#1");
                Assert.Equal("Jefe", Assert.Single(characters).nameCharacter);
                // Removing IA 100 also drops the instance placed for it from the group.
                Assert.Empty(Config().eventSurvival.groups[0].instances);
            }
        }

        [Fact]
        public void CtrlClickOnTheGroundPlacesTheSelectedCharacter()
        {
            using (var game = NewMap(GroupAndCharacters))
            {
                // A plain click places nothing; only the Ctrl-click adds an instance 5 units along
                // X.
                game.Run("mouse 796 360 0", "mouse 796 360 0 LeftControl");
                var instance = Assert.Single(Config().eventSurvival.groups[0].instances);
                // idCharacter 0 is the index of IA 100 in the character list.
                Assert.Equal(0, instance.idCharacter);
                At(instance, 5f, 0f, 0f);
                // The placed enemy's hand holds one child, its weapon.
                Assert.Equal(1, GameObject.Find("Editor/Mundo/Elementos/Enemigo(Clone)/Cuerpo/IA 100(Clone)/Mano").transform.childCount);
            }
        }

        [Fact]
        public void SelectionMovesRotatesDelaysAndDeletes()
        {
            using (var game = NewMap(GroupAndCharacters))
            {
                // Places three instances at (5, 0), (0, 5) and (-5, 0): screen Y grows upward
                // here, so 516 is 5 units toward +Z.
                game.Run("mouse 796 360 0 LeftControl", "mouse 640 516 0 LeftControl", "mouse 484 360 0 LeftControl");
                var instances = Config().eventSurvival.groups[0].instances;
                // Selects instances 0 and 1 and grabs them; both move by the same offset, which
                // takes instance 1 from (0, 5) to (0, -7.3).
                game.Run("mouse 796 360 0", "mouse 640 516 0 LeftShift", "key G", "mouse 640 360", "mouse 640 360 0");
                At(instances[1], 0f, -7.3f, 0f);
                game.Run("key R", "mouse 730 360", "mouse 730 360 0");
                // Instance 0 moved with it from (5, 0) to (5, -12.3), and R turns both to a
                // heading of 90.
                At(instances[0], 5f, -12.3f, 90f);
                At(instances[1], 0f, -7.3f, 90f);
                game.Run("key R LeftShift", "mouse 820 360", "key Escape", "key D", "type Segundos 1500", "click Retraso/Ok");
                // Escape cancels the Shift+R turn, keeping 90; the 1500 seconds entered are stored
                // as 999 on the selection, while instance 2 keeps 0.
                Assert.Equal((90f, 999f, 0f), (instances[0].rotation.y, instances[0].delaySpawn, instances[2].delaySpawn));
                // Instance 1 sits at screen Y 133, since 7.3 units is about 227 pixels below 360.
                game.Run("mouse 484 360 0", "mouse 640 133 0 LeftShift", "key R LeftShift", "mouse 820 133", "mouse 820 133 0");
                At(instances[2], 0f, -7.3f, 180f);
                // The two positions are swapped and each heading grows by 180, as a half turn
                // about their midpoint (-2.5, -3.65) gives.
                At(instances[1], -5f, 0f, 270f);
                // The dragged box covers only instance 1 at (-5, 0), so one instance is deleted.
                game.Run("drag 440 300 530 420", "key Delete");
                Assert.Equal(2, instances.Count);
                // After three A presses all remaining instances are selected and deleted.
                game.Run("key A", "key A", "key A", "key Delete");
                Assert.Empty(instances);
            }
        }

        [Fact]
        public void MiddleDragPansAndTheWheelZooms()
        {
            using (var game = NewMap("drag 640 360 700 360 2", "scroll 2"))
            {
                var camera = Camera.main.transform.position;
                Assert.True(camera.x < 0f);
                // The middle-button drag to the right moves the camera to negative X, and the
                // wheel lowers it from 20 to 16 units.
                Assert.Equal(16f, camera.y, 3);
            }
        }
    }
}
