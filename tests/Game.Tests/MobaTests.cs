/*
 * Plays solo MOBA matches on the Valle map and checks structures, creeps, neutral monsters,
 * levelling, the in-match inventory, targeting, the minimap and victory. Moba() sets up each
 * match, and the helpers reach into it. Local() returns the player's observer. Ai finds an AI
 * observer by team and position. KilledByPlayer calls Death with the player's netId, so a kill is
 * credited without scripting combat. Movement uses axis and wait steps, so where the hero ends up
 * depends on the chosen timings.
 */
using System.Linq;
using Moba;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MobaTests
    {
        /// <summary>A saved user with hero 1 who creates a "Defender cristal" match alone in
        /// Multijugador (map Valle) and presses Comenzar.</summary>
        static TestGame Moba(float wait = 8f)
        {
            // Hero 1 is saved first so that Multijugador loads it. The wait argument is how long
            // the match runs after Comenzar before the test takes over: 5 for tests that move
            // early, 12 for those that need the match further along.
            var game = TestGame.FirstRun(1);
            DataStore1.SaveDataUser();
            game.Start("Multijugador");
            game.Run("click Crear", "wait 1", "choose Mapa 2", "wait 1", "click CrearPartida", "wait 2", "click Comenzar/Comenzar", "wait " + wait);
            return game;
        }

        /// <summary>
        /// The local observer is cast to NetObserverPlayer; the cast throws if it is of another
        /// type.
        /// </summary>
        static NetObserverPlayer Local() { return (NetObserverPlayer)NetObserver.localObserver; }

        /// <summary>The AI of team at about (x, z), by its hero's MOBA AI.</summary>
        static NetObserverIA Ai<T>(int team, float x, float z) where T : HeroActions
        {
            // Among heroes driven by T, this picks the first whose observer is on the given team
            // and within 1.5 units of (x, 0, z), and First throws if there is none. For example,
            // Ai<IATower>(1, 40, 10) picks the team-1 tower near (40, 10).
            return Object.FindObjectsOfType<T>().Select(a => (NetObserverIA)a.Hero().Observer())
                .First(o => o.characterTeam == team && (o.transform.position - new Vector3(x, 0, z)).magnitude < 1.5f);
        }

        /// <summary>The final blow of the player (the combat itself is the match's).</summary>
        static void KilledByPlayer(NetObserver victim) { victim.Hero()._status.Death(Local().netId.Value); }

        [Fact]
        public void StructuresSpawnImmuneUntilTheirDependenciesFallAndATowerSwapsItsLaneToMegaCreeps()
        {
            using (var game = Moba())
            {
                // The map holds eight structure AIs, and the team-1 crystal at (60, 0) starts
                // immune to all damage.
                Assert.Equal(8, Object.FindObjectsOfType<NetObserverIA>().Count(o => o.typeIA == TypeIA.Structure));
                var crystal = Ai<IACristal>(1, 60, 0);
                Assert.True(crystal.Hero()._status.inmuneAll);
                // Killing only the tower at (40, 10) must leave the crystal immune, replace team
                // 0's Creeps_R with MegaCreeps_R, and announce the player's kill.
                KilledByPlayer(Ai<IATower>(1, 40, 10));
                game.Run("wait 1");
                Assert.True(crystal.Hero()._status.inmuneAll);
                Assert.False(GameObject.Find("MapaMoba/Equipo0/Creeps_R"));
                Assert.True(GameObject.Find("MapaMoba/Equipo0/MegaCreeps_R"));
                Assert.Contains("text Canvas/NoteMessageController/Nota(Clone)/Texto: \"¡Ana destruyó una Torre!\"", game.Screen());
                game.Run("wait 4");
                // Four seconds later a team-0 creep with 40 maximum points must exist, spawned by
                // the swapped lane.
                Assert.Contains(Object.FindObjectsOfType<IACreep>(), c => c.CharacterTeam == 0 && c.hero.GetMaxPoint() == 40);
                // Once the second tower, at (40, −10), also falls, the crystal loses its immunity:
                // it depends on both towers.
                KilledByPlayer(Ai<IATower>(1, 40, -10));
                game.Run("wait 1");
                Assert.False(crystal.Hero()._status.inmuneAll);
            }
        }

        [Fact]
        public void CreepsWalkTheirLaneFightAndGrowAndATowerShootsThePlayerFirst()
        {
            using (var game = Moba())
            {
                // By now four creeps are on the map. Ours is the team-0 creep with positive z.
                game.Run("wait 4");
                var creeps = Object.FindObjectsOfType<IACreep>();
                Assert.Equal(4, creeps.Length);
                var ours = creeps.First(c => c.CharacterTeam == 0 && c.transform.position.z > 0).hero;
                float x = ours.transform.position.x;
                // The player walks diagonally for 2.7 s, then only along x for 1 s, beside the
                // creep. The creep must have moved more than 8 units in x along branch 0 of its
                // team's path.
                game.Run("axis Horizontal 1", "axis Vertical 1", "wait 2.7", "axis Vertical 0", "wait 1");
                Assert.True(ours.transform.position.x > x + 8);
                Assert.Equal(0, ours.GetComponent<IACreep>().pathTeam.idBranch);
                // Two more seconds of fighting must kill that creep.
                game.Run("wait 2");
                Assert.True(ours.IsDead());
                var tower = Ai<IATower>(1, 40, 10).Hero().GetComponent<IATower>();
                // After 11.6 s the tower at (40, 10) must be aiming at the local hero rather than
                // a creep, and the team-0 spawner's creep hit points must have grown to 24.
                game.Run("wait 11.6");
                Assert.Same(Local().Hero(), tower.enemyTarget);
                Assert.Equal(24, GameObject.Find("MapaMoba/Equipo0/Creeps_R").GetComponent<MobaSpawnCreep>().data_IA.hitPoint);
            }
        }

        [Fact]
        public void TheSentinelFightsInItsAreaRestsImmuneRegeneratesRespawnsAndGrantsAutoReviveAndTheWandererRespawns()
        {
            using (var game = Moba(5))
            {
                // The timed walk leads the player into the sentinel's area, where the sentinel
                // must target the player and be vulnerable.
                game.Run("wait 3", "axis Horizontal 1", "axis Vertical 1", "wait 1.4", "axis Vertical 0", "wait 12");
                var ai = Object.FindObjectOfType<IASentinel>();
                var sentinel = ai.hero;
                Assert.Same(Local().Hero(), ai.enemyTarget);
                Assert.False(sentinel._status.inmuneAll);
                var home = sentinel.transform.position;
                // Eleven short steps to the left pull the sentinel away from home. After the last
                // one it must be returning, immune, still targeting the player, and more than 11
                // units from home.
                for (int i = 0; i < 10; i++)
                    game.Run("axis Horizontal -0.5", "wait 0.5", "axis Horizontal 0", "wait 1");
                game.Run("axis Horizontal -0.5", "wait 0.5", "axis Horizontal 0", "wait 0.1");
                Assert.True(ai.sentinelReturning);
                Assert.True(sentinel._status.inmuneAll);
                Assert.Same(Local().Hero(), ai.enemyTarget);
                Assert.True((sentinel.transform.position - home).magnitude > 11);
                // Four seconds later it must be back within 1 unit of home.
                game.Run("wait 4");
                Assert.False(ai.sentinelReturning);
                Assert.True((sentinel.transform.position - home).magnitude < 1);
                // Walking away for 3 s makes it rest, immune again. With its points set to 50, it
                // must regenerate above 50 within a second.
                game.Run("axis Horizontal -1", "wait 3", "axis Horizontal 0");
                Assert.True(ai.sentinelResting);
                Assert.True(sentinel._status.inmuneAll);
                sentinel.SetPoint(50);
                game.Run("wait 1");
                Assert.True(sentinel.GetPoint() > 50);
                // Killing the sentinel and the wanderer, which is vulnerable from the start, must
                // arm the player's auto-revive and announce the sentinel kill.
                KilledByPlayer(sentinel.Observer());
                var wanderer = Object.FindObjectOfType<IAWandering>().hero;
                Assert.False(wanderer._status.inmuneAll);
                KilledByPlayer(wanderer.Observer());
                game.Run("wait 1");
                Assert.True(Local().triggerAutoRevive);
                Assert.Contains("text Canvas/NoteMessageController/Nota(Clone)/Texto: \"¡Ana eliminó al Centinela del bosque!\"", game.Screen());
                // Death(0) kills the player without crediting anyone. The auto-revive must bring
                // the player back within 2.5 s and be used up; 8 s later both monsters must have
                // respawned.
                Local().Hero()._status.Death(0);
                game.Run("wait 2.5");
                Assert.False(Local().IsDead());
                Assert.False(Local().triggerAutoRevive);
                game.Run("wait 8");
                Assert.False(Object.FindObjectOfType<IASentinel>().hero.IsDead());
                Assert.False(Object.FindObjectOfType<IAWandering>().hero.IsDead());
            }
        }

        [Fact]
        public void TheHeroLevelsUpFromKillsGrowsUnlocksSkillsHealsInItsSupplyAndPowerUpsSpawn()
        {
            using (var game = Moba(12))
            {
                // At level 1 the hero has ds.hitPoint 10, a 3 s death time, and only skill 0 on
                // the skill bar.
                var hero = Local().Hero();
                Assert.Equal(1, Local().level);
                Assert.Equal(10, Local().ds.hitPoint);
                Assert.Equal(3, Local().timeDead);
                Assert.Contains("image Canvas/SkillController/Habilidad0: Bola", game.Screen());
                Assert.DoesNotContain("Canvas/SkillController/Habilidad1", game.Screen());
                // Going down for 0.6 s puts the hero at z between −3.8 and −2.5, in its supply
                // area, where 20 points must rise to at least 30 within a second.
                game.Run("axis Vertical -1", "wait 0.6", "axis Vertical 0");
                Assert.InRange(Local().transform.position.z, -3.8f, -2.5f);
                hero.SetPoint(20);
                game.Run("wait 1");
                Assert.True(hero.GetPoint() >= 30);
                // Kill credit for every team-1 creep must raise the level to 2. That brings
                // ds.hitPoint 15, a 4 s death time, the level-up effect, skill 1, a glow on the
                // inventory button, and a power-up at (5, 0, 0).
                foreach (var creep in Object.FindObjectsOfType<IACreep>().Where(c => c.CharacterTeam == 1))
                    KilledByPlayer(creep.hero.Observer());
                game.Run("wait 1");
                Assert.Equal(2, Local().level);
                Assert.Equal(15, Local().ds.hitPoint);
                Assert.Equal(4, Local().timeDead);
                Assert.True(Local().GetComponentInChildren<LevelUpEffect>().effect.isPlaying);
                Assert.Contains("Canvas/SkillController/Habilidad1", game.Screen());
                Assert.Contains("image CanvasMoba/Inventario/BotonInventario/Brillo: brillo", game.Screen());
                Assert.Contains(Object.FindObjectsOfType<Damage>(), d => d.isPowerUP && d.transform.position == new Vector3(5, 0, 0));
                // This traces the 4 s death time: the hero is still dead after 3 s and alive after
                // 6.
                hero._status.Death(0);
                game.Run("wait 3");
                Assert.True(Local().IsDead());
                game.Run("wait 3");
                Assert.False(Local().IsDead());
            }
        }

        [Fact]
        public void TheInventoryPreviewsAnItemOnTheFirstTapAndEquipsItOnTheSecond()
        {
            using (var game = Moba())
            {
                // necks is the path of the first neck entry and magDef the magic defence stat row;
                // both are reused by the steps below.
                const string necks = "CanvasMoba/Inventario/Contenedor/Panel/ListaCollares/Contenedor/Elemento(Clone)";
                const string magDef = "text CanvasMoba/Inventario/Contenedor/Estado/Defensa Mágico/";
                // The inventory opens on Armas, where the weapon entry's Elegir is not
                // interactable.
                game.Run("click Mostrar");
                Assert.Contains("text CanvasMoba/Inventario/Contenedor/Panel/Tema: \"Armas\"", game.Screen());
                Assert.Contains("button CanvasMoba/Inventario/Contenedor/Panel/ListaArmas/Contenedor/Elemento(Clone)/Elegir (not interactable)", game.Screen());
                // The first Elegir on the neck only selects it, and the stat row previews Valor 5
                // beside Equipado 9. The second Elegir equips it, setting neckEquip to 0 and Valor
                // to 9.
                game.Run("click Collares", "click " + necks + "/Elegir");
                Assert.Contains("image " + necks + "/Seleccionado: seleccionado", game.Screen());
                Assert.Contains(magDef + "Valor: \"5\"", game.Screen());
                Assert.Contains(magDef + "Equipado: \"9\"", game.Screen());
                game.Run("click " + necks + "/Elegir");
                Assert.Equal(0, Local().ds.neckEquip);
                Assert.Contains("image " + necks + "/Equipado: equipado", game.Screen());
                Assert.Contains(magDef + "Valor: \"9\"", game.Screen());
            }
        }

        [Fact]
        public void AFarEnemyTargetIsDroppedAndTheMinimapShowsHeroesCreepsAndStructures()
        {
            using (var game = Moba(12))
            {
                // named lists the observers of target markers under AI observers, in
                // FindObjectsOfType order. The click's #n is taken as a 1-based position in that
                // order, so IndexOf + 1 aims at the tower's marker.
                var named = Object.FindObjectsOfType<Target_Observer>().Where(t => t.transform.parent.name == "NetObserverIA(Clone)").Select(t => t.observer).ToList();
                var tower = Ai<IATower>(1, 40, 10);
                var selected = new System.Collections.Generic.List<NetObserver>();
                // onSelect records every selection. The far tower must be reported exactly once,
                // yet observerSelect must stay null because the target is dropped for distance.
                TargetLocalPlayerController.instance.onSelect += selected.Add;
                game.Run("click NetObserverIA(Clone)/Target_Observer#" + (named.IndexOf(tower) + 1));
                Assert.Equal(new NetObserver[] { tower }, selected);
                Assert.Null(TargetLocalPlayerController.instance.observerSelect);

                // shown collects the heroes of visible minimap points. The local player and every
                // structure must be there, and each creep exactly when it is on team 0.
                var shown = Object.FindObjectsOfType<Point>().Where(p => p.hero && p.visible).Select(p => p.hero).ToList();
                Assert.Contains(Local(), shown);
                Assert.All(Object.FindObjectsOfType<NetObserverIA>().Where(o => o.typeIA == TypeIA.Structure), s => Assert.Contains(s, shown));
                Assert.All(Object.FindObjectsOfType<IACreep>().Select(c => c.hero.observer), c => Assert.Equal(c.characterTeam == 0, shown.Contains(c)));
            }
        }

        [Fact]
        public void DestroyingTheEnemyCrystalWinsTheMatchAndShowsTheEndAndTheStatistics()
        {
            using (var game = Moba(5))
            {
                // attack is five J presses one second apart, split on commas into separate steps.
                const string attack = "key J,wait 1,key J,wait 1,key J,wait 1,key J,wait 1,key J,wait 1";
                // The timed walk reaches the first enemy tower. The attack's transcript must mark
                // the tower kill as a new line starting with "+ ".
                game.Run("wait 3", "axis Horizontal 1", "axis Vertical 1", "wait 2.7", "axis Vertical 0", "wait 16.2", "axis Horizontal 0", "axis Vertical 1", "wait 1", "axis Vertical 0", "wait 3");
                Assert.Contains("+ text Canvas/NoteMessageController/Nota(Clone)/Texto: \"¡Ana destruyó una Torre!\"", game.Run(attack.Split(',')));
                // Walking down for 5.9 s reaches the second tower, which falls to one more press.
                game.Run("axis Vertical -1", "wait 5.9", "axis Vertical 0");
                Assert.Contains("+ text Canvas/NoteMessageController/Nota(Clone)/Texto: \"¡Ana destruyó una Torre!\"", game.Run("key J", "wait 1"));
                // The last walk reaches the crystal. Two attack rounds and 5 s destroy it, which
                // shows Victoria and the end table with Ana.
                game.Run("axis Horizontal 1", "axis Vertical 1", "wait 4.8", "axis Vertical 0", "wait 2.5", "axis Horizontal 0", "axis Vertical -1", "wait 1", "axis Vertical 0");
                game.Run(attack.Split(','));
                game.Run(attack.Split(','));
                game.Run("wait 5");
                Assert.Contains("text Canvas/Game_PanelEndGame/Victoria: \"¡Victoria!\"", game.Screen());
                Assert.Contains("text Canvas/Game_PanelEndGame/Tabla/Heroe(Clone)/Nombre: \"Ana\"", game.Screen());
                // Salir leads to the statistics table, with Ana's row for team 1.
                game.Run("click Salir", "wait 3");
                Assert.Contains("text Canvas/ControllerStatisticsEndGame/Tabla/Fila(Clone): \"Equipo 1  Ana  0 / 3 / 0\"", game.Screen());
            }
        }
    }
}
