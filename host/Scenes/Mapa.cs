// The adventure map scenes that MapDB names, loaded additively into "Partida": a floor and walls
// (plain colliders), the start points of WordConfiguration, and the AI seeds. "MapaAventura1" is won
// by clearing its waves (WaveController's seeds), "MapaAventura2" by killing its boss (a seed with
// victoryGameOnKillerCreep), whom an AI hero (OnlineSeedPlayerIA) helps. SpawnItem brings a rune and
// a life item. Positions and the AI's stats are in data/<scene>.json.
using UnityEngine;

namespace Host.Scenes
{
    public static class Mapa
    {
        public static void Build(string scene, int waves, int bosses, System.Action<Transform, NetObserverIA> parts = null)
        {
            var root = new GameObject("Mapa").transform;
            Scenes.Build.Child("Suelo", root).AddComponent<BoxCollider>();
            foreach (var side in new[] { "Norte", "Sur", "Este", "Oeste" })
                Scenes.Build.Child("Pared" + side, root).AddComponent<BoxCollider>();

            var config = Scenes.Build.Object<WordConfiguration>("WordConfiguration", root);
            config.configTodo = Scenes.Build.Object<ConfigPoss_Todo>("ConfigPoss_Todo", config.transform);
            config.configEquipo = Scenes.Build.Object<ConfigPoss_Team>("ConfigPoss_Team", config.transform);
            config.configTodo.net_start_positions = new System.Collections.Generic.List<StartPoint>();
            config.configEquipo.net_start_positions_0 = new System.Collections.Generic.List<StartPoint>();
            config.configEquipo.net_start_positions_1 = new System.Collections.Generic.List<StartPoint>();
            var equipo1 = Scenes.Build.Child("Equipo1", config.configEquipo.transform).transform;
            for (int i = 0; i < 2; i++)
            {
                config.configTodo.net_start_positions.Add(Scenes.Build.Object<StartPoint>("StartPoint" + i, config.configTodo.transform));
                config.configEquipo.net_start_positions_0.Add(Scenes.Build.Object<StartPoint>("StartPoint" + i, config.configEquipo.transform));
                config.configEquipo.net_start_positions_1.Add(Scenes.Build.Object<StartPoint>("StartPoint" + i, equipo1));
            }

            var observer = Heroes.AiObserver(root);
            if (waves > 0)
            {
                var wave = Scenes.Build.Object<WaveController>("WaveController", root);
                wave.SeedSpawns = new GameObject[waves];
                for (int i = 0; i < waves; i++)
                    wave.SeedSpawns[i] = Seed("Oleada" + i, wave.transform, observer).gameObject;
            }
            for (int i = 0; i < bosses; i++)
            {
                Seed("Jefe" + i, root, observer).victoryGameOnKillerCreep = true;
                Scenes.Build.Object<OnlineSeedPlayerIA>("HeroeIA" + i, root).observer_prefab = observer;
            }
            var items = Scenes.Build.Object<SpawnItem>("SpawnItem", root);
            items.powerUp = new[] { Heroes.Item("Runa", root.Find("Prefabs")) };
            items.life = new[] { Heroes.Item("Runa_HP", root.Find("Prefabs")) };
            items.powerUpSpawnLocation = new[] { Scenes.Build.Child("LugarRuna", items.transform).transform };
            items.lifeSpawnLocation = new[] { Scenes.Build.Child("LugarVida", items.transform).transform };
            parts?.Invoke(root, observer);
            Data.Apply(scene, root);
        }

        static OnlineSeedSpawnCreep Seed(string name, Transform parent, NetObserverIA observer)
        {
            var seed = Scenes.Build.Object<OnlineSeedSpawnCreep>(name, parent);
            seed.observer_prefab = observer;
            return seed;
        }
    }
}
