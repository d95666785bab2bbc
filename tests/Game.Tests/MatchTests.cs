/*
 * End-to-end tests of an adventure match, run through a TestGame that plays scripted input
 * commands ("click", "key", "axis", "wait") and returns a text dump of the screen. Every test
 * builds its game with Hosted, which seeds and saves a user's adventure progress and skill slots,
 * then clicks through the Aventura menus into a level. Tests then drive input and assert on scene
 * names, game state, hero values, screen lines and saved progress. They read shared static state
 * (DataStore1.dataUser, NetObserver.localObserver, GameController.state), which is only meaningful
 * after the preceding commands have run, and each game is disposed by its using block.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class MatchTests
    {
        /// <summary>A saved user with hero 0 who hosts the first adventure level and presses Comenzar.</summary>
        static TestGame Hosted(float wait = 8f, int level = 1, int world = 1)
        {
            // Hero 0 is the one whose portrait the HUD test expects, "Hero 0 icono_0".
            var game = TestGame.FirstRun(0);
            // These two slots are what the skill test reads back as Habilidad1: Curar and
            // Habilidad2: Explosion.
            DataStore1.dataUser.GetHeroSelect().idSkillButton_1 = 1;
            DataStore1.dataUser.GetHeroSelect().idSkillButton_2 = 2;
            var adventure = DataStore1.dataUser.dataAdventure;
            // Marks every level before the target as won. Earlier worlds get maps 0..2, and the
            // last world gets maps 0..level-2. For level 3, world 2, world 0 gets maps 0, 1, 2 and
            // world 1 gets maps 0, 1. With the defaults, world 0 is created with no victories, so
            // its first level is the one played.
            for (int w = 0; w < world; w++)
            {
                // Worlds are only added when missing, so a user who already has the world keeps
                // its existing victories.
                if (adventure.GetWorld(w) == null)
                    adventure.AddNewWorld(w);
                for (int i = 1; i < (w == world - 1 ? level : 4); i++)
                    adventure.GetWorld(w).levelsVictory.Add(new DataUserLevel { indexMap = i - 1 });
            }
            // Saved before the Aventura scene starts, so its menus show the seeded progress.
            DataStore1.SaveDataUser();
            game.Start("Aventura");
            game.Run("click Crear", "wait 1");
            // One Siguiente per world after the first, so world 2 takes a single click.
            for (int w = 1; w < world; w++)
                game.Run("click Siguiente", "wait 1");
            // The number after # picks the level button. The final wait, 8 seconds by default,
            // runs the match before any assertion, and the tests' timings count from the end of
            // it.
            game.Run("click Elegir", "wait 1", "click Nivel(Clone)#" + level, "click Jugar", "wait 2", "click Comenzar", "wait " + wait);
            return game;
        }

        /// <summary>
        /// Valid only once a match has started and the local observer exists.
        /// </summary>
        static Hero Local() { return NetObserver.localObserver.Hero(); }

        [Fact]
        public void ComenzarLoadsTheMapPlacesTheHeroAndRunsTheClock()
        {
            using (var game = Hosted())
            {
                // The match is two loaded scenes, Partida plus the map of world 1.
                Assert.Equal(new[] { "Partida", "MapaAventura1" }, Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));
                Assert.Equal(GameState.InGame, GameController.state);
                string screen = game.Screen();
                Assert.Contains("hero HERO[Ana](local): at 0.0, -6.0 HP 50/50 energy 20/20", screen);
                // The clock text is read after the default wait, which shows the clock has ticked.
                Assert.Contains("text Canvas/Reloj/Game_Reloj(Clone)/Segundos: \"02\"", screen);
            }
        }

        [Fact]
        public void TheAxesMoveTheHeroUntilAWall()
        {
            using (var game = Hosted())
            {
                // One second of full left input moves the hero between 2 and 4 units.
                game.Run("axis Horizontal -1", "wait 1");
                Assert.InRange(Local().observer.transform.position.x, -4f, -2f);
                game.Run("wait 5");
                // Five more seconds would carry the hero well past -10, so stopping there, to one
                // decimal, shows the wall holds it.
                Assert.Equal(-10f, Local().observer.transform.position.x, 1);
            }
        }

        [Fact]
        public void ClearingTheWavesWinsSavesAndReturnsToTheLevelMap()
        {
            using (var game = Hosted())
            {
                // Twelve attacks, one per second, are enough to clear the waves. The end panel
                // then shows 2 kills and the level is saved with 3 stars.
                for (int i = 0; i < 12; i++)
                    game.Run("key J", "wait 1");
                Assert.Contains("text Canvas/Game_PanelEndGame/Victoria: \"¡Victoria!\"", game.Screen());
                Assert.Contains("text Canvas/Game_PanelEndGame/Tabla/Heroe(Clone)/Muertes: \"2\"", game.Screen());
                Assert.Equal(3, DataStore1.dataUser.dataAdventure.GetWorld(0).GetLevel(0).stars);
                game.Run("click Salir", "wait 3");
                // The row reads team, nick, then three counts, with the 2 kills in the middle.
                Assert.Contains("text Canvas/ControllerStatisticsEndGame/Tabla/Fila(Clone): \"Equipo 1  Ana  0 / 2 / 0\"", game.Screen());
                game.Run("click Continuar", "wait 2");
                Assert.Equal("Aventura", SceneManager.GetActiveScene().name);
                Assert.Contains("text Canvas/LevelSelect/Tabloide/Popup/Recompensa/Contenido/Monedas: \"100\"", game.Screen());
                // Reopening Aventura from scratch checks that the 3 stars were persisted, not just
                // held in memory.
                game.Start("Aventura").Run("click Crear", "wait 1", "click Elegir", "wait 1");
                Assert.Contains("image Canvas/LevelSelect/Detalles/Estrellas: Estrellas 3", game.Screen());
                Assert.Equal(3, DataStore1.dataUser.dataAdventure.GetWorld(0).GetLevel(0).stars);
            }
        }

        [Fact]
        public void LeavingThroughThePauseMenuShowsThisMatchsStatisticsOnly()
        {
            using (var game = Hosted())
            {
                // Leaving early from the pause menu still goes to StatisticsEndGame.
                game.Run("key Escape", "click GameMenu/Menu/Salir", "wait 3");
                Assert.Equal("StatisticsEndGame", SceneManager.GetActiveScene().name);
                // Exactly one row with zero counts shows that only this match's statistics are
                // listed.
                Assert.Equal(new[] { "text Canvas/ControllerStatisticsEndGame/Tabla/Fila(Clone): \"Equipo 1  Ana  0 / 0 / 0\"" },
                    game.Screen().Split('\n').Where(l => l.Contains("Fila(Clone)")));
            }
        }

        [Fact]
        public void SkillsUseTheSavedSlotsTheirCooldownsAndEnergy()
        {
            using (var game = Hosted())
            {
                string screen = game.Screen();
                Assert.Contains("image Canvas/SkillController/Habilidad1: Curar", screen);
                Assert.Contains("image Canvas/SkillController/Habilidad2: Explosion", screen);
                game.Run("key Alpha1");
                // Alpha1 starts the cooldown shown under Habilidad0.
                Assert.Contains("text Canvas/SkillController/Habilidad0/Enfriamiento: \"1\"", game.Screen());
                // The first skill leaves less than 10 of the starting 20 energy.
                Assert.True(Local().GetEnergy() < 10);
                // Half a second later there is too little energy for the second skill, so a note
                // appears instead.
                game.Run("wait 0.5", "key Alpha2");
                Assert.Contains("text Canvas/NoteMessageController/Nota(Clone)/Texto: \"¡ ENERGÍA INSUFICIENTE !\"", game.Screen());
            }
        }

        [Fact]
        public void ATapOnAnEnemySelectsItAsTheTarget()
        {
            using (var game = Hosted())
            {
                // The enemy is fetched before the click, so the three assertions can check that
                // every part of the selection points at the same object.
                var enemy = Object.FindObjectOfType<NetObserverIA>();
                game.Run("click NetObserverIA(Clone)/Target_Observer");
                Assert.Same(enemy, TargetLocalPlayerController.instance.observerSelect);
                Assert.Same(enemy.gameObject, Local().Controller().target);
                Assert.True(enemy.Hero()._target_select.IsTargetActive);
            }
        }

        [Fact]
        public void StandingStillTheHeroDiesAndTheLevelIsLost()
        {
            using (var game = Hosted())
            {
                // Without moving or attacking, the creeps kill the hero within 10 seconds.
                game.Run("wait 10");
                Assert.True(Local().IsDead());
                Assert.True(Local().observer.IsEliminated());
                Assert.Contains("text Canvas/PanelGame_KillerMessageController/Mensaje/nick_dead: \"Ana\"", game.Screen());
                // Another 10 seconds brings the defeat panel.
                game.Run("wait 10");
                Assert.Contains("text Canvas/Game_PanelEndGame/Derrota: \"Derrota\"", game.Screen());
                // A lost level is never recorded, so level 0 of world 0 stays null.
                Assert.Null(DataStore1.dataUser.dataAdventure.GetWorld(0).GetLevel(0));
                // The creeps stop attacking the dead hero, so their energy stays full.
                Assert.All(game.Screen().Split('\n').Where(l => l.StartsWith("hero HERO[](cliente)")), l => Assert.EndsWith("energy 100/100", l));
            }
        }

        [Fact]
        public void TheHudShowsPortraitGuidesKillsStatisticsAndThePauseMenu()
        {
            using (var game = Hosted())
            {
                string screen = game.Screen();
                Assert.Contains("image Canvas/PanelGame_TargetsController/Izquierda/Retrato0/img_hero: Hero 0 icono_0", screen);
                Assert.Contains("image Canvas/PanelGame_TargetGuide/Guia(Clone)/Flecha: Flecha", screen);
                // Attacks once per second until the kill counter leaves 0, for at most 12 tries.
                for (int i = 0; i < 12 && game.Screen().Contains("Muertes/Texto: \"0\""); i++)
                    game.Run("key J", "wait 1");
                Assert.Contains("text Canvas/Muertes/Texto: \"1\"", game.Screen());
                game.Run("click Estadisticas");
                Assert.Contains("text Canvas/Game_PanelEndGame/Tabla/Heroe(Clone)/Muertes: \"1\"", game.Screen());
                // Hiding the statistics and pressing Escape opens the pause menu, and Reanudar
                // closes it again.
                game.Run("click Ocultar", "key Escape");
                Assert.DoesNotContain("Game_PanelEndGame", game.Screen());
                Assert.Contains("button Canvas/GameMenu/Menu/Reanudar", game.Screen());
                game.Run("click Reanudar");
                Assert.DoesNotContain("GameMenu", game.Screen());
            }
        }

        [Fact]
        public void TheLifeItemHeals()
        {
            using (var game = Hosted())
            {
                // The 3-second wait lets the hero take damage and the life rune appear.
                game.Run("wait 3");
                float hurt = Local().GetPoint();
                Assert.NotNull(GameObject.Find("Runa_HP(Clone)"));
                // Moving left for 1.2 seconds reaches the rune. Picking it up raises HP and
                // removes the rune.
                game.Run("axis Horizontal -1", "wait 1.2", "axis Horizontal 0");
                Assert.True(Local().GetPoint() > hurt);
                Assert.Null(GameObject.Find("Runa_HP(Clone)"));
            }
        }

        [Fact]
        public void AnAttackHitsByTheDamageFormulaWithAPopup()
        {
            using (var game = Hosted())
            {
                var creep = Object.FindObjectOfType<HeroIA>();
                // Runs in 0.1-second steps, pressing J on every tenth step. It stops as soon as
                // the creep's HP leaves 20, or after 80 steps (8 seconds).
                for (int i = 0; i < 80 && creep.GetPoint() == 20; i++)
                    game.Run(i % 10 == 0 ? "key J" : "wait 0.1");
                // (15² / (15 + 5)) + (10² / (10 + 5)) = 17.9 of the creep's 20
                Assert.Equal(2, creep.GetPoint());
                // The popup text is 17, the whole part of 17.9.
                Assert.Contains("text DamagePopup(Clone)/Texto(Clone): \"17\"", game.Screen());
            }
        }

        [Fact]
        public void KillingTheBossOfTheLastWorldWinsAndGoesToTheCreditsWhoseBackReturnsToAventura()
        {
            // Level 3 of world 2, with both worlds' earlier levels seeded as won.
            using (var game = Hosted(level: 3, world: 2))
            {
                Assert.Equal("MapaAventura2", SceneManager.GetSceneAt(1).name);
                // A boss hero exists on this map.
                Assert.NotNull(Object.FindObjectOfType<IAHero>().Hero());
                // Moves up for 3 seconds before the six attacks.
                game.Run("axis Vertical 1", "wait 3", "axis Vertical 0");
                for (int i = 0; i < 6; i++)
                    game.Run("key J", "wait 1");
                Assert.Contains("text Canvas/Game_PanelEndGame/Victoria: \"¡Victoria!\"", game.Screen());
                // Winning the last world's boss level leads, after the statistics, to the credits
                // and not back to Aventura.
                game.Run("click Salir", "wait 3", "click Continuar", "wait 2");
                Assert.Equal("Creditos_1", SceneManager.GetActiveScene().name);
                game.Run("click Atras", "wait 2");
                Assert.Equal("Aventura", SceneManager.GetActiveScene().name);
            }
        }
    
        [Fact]
        public void TheStunningExplosionAndTheHealWorkAsTheirSkillTypesSay()
        {
            using (var game = Hosted())
            {
                // Targets the enemy numbered #1, then uses the explosion skill on Alpha3.
                game.Run("wait 3", "click NetObserverIA(Clone)/Target_Observer#1", "key Alpha3", "wait 0.3");
                // At least one enemy, not necessarily the targeted one, must be stunned.
                Assert.Contains(Object.FindObjectsOfType<NetObserverIA>(), o => o.isStunned);
                game.Run("wait 2.5");
                float hurt = Local().GetPoint();
                // After the stun test, the hero has been hurt, so the heal on Alpha2 must raise
                // HP.
                game.Run("key Alpha2");
                Assert.True(Local().GetPoint() > hurt);
            }
        }
    }
}
