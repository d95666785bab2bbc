// The survival map scenes that MapDB's survival world names ("MapaSurvival1"), loaded additively into
// "Partida": the map of Mapa.cs whose player start comes from the challenge (WordConfiguration's
// SurvivalConfig), the wave driver SurvivalEventsController with its SpawnInstance (the AI's
// observer prefab), and the posters of the map and of each wave. Values in data/<scene>.json.
using Survival;
using UnityEngine;

namespace Host.Scenes
{
    public static class MapaSurvival
    {
        public static void Build(string scene)
        {
            Mapa.Build(scene, 0, 0, (root, observer) =>
            {
                root.GetComponentInChildren<WordConfiguration>().survivalConfig_cache = SurvivalScene.Config;
                var events = Scenes.Build.Object<SurvivalEventsController>("SurvivalEventsController", root);
                events.survivalConfig_cache = SurvivalScene.Config;
                events.spawnInstance = Scenes.Build.Object<SpawnInstance>("SpawnInstance", events.transform);
                events.spawnInstance.survivalEventsController = events;
                events.spawnInstance.observer_prefab = observer;

                events.cartelSurvivalMap = Scenes.Build.Fill(Scenes.Build.Object<CartelSurvivalMap>("CartelSurvivalMap", events.transform));
                Ui.Animator(events.cartelSurvivalMap.gameObject, "show", ("show", 3f)).Find("show").AddEvent(3f, "EndAnim");
                events.cartelOleada = Scenes.Build.Object<CartelOleada>("CartelOleada", events.transform);
                Ui.Animator(events.cartelOleada.gameObject, "idle", ("idle", 0f), ("Show", 2f)).Find("Show").AddEvent(2f, "EndAnim");
                events.cartelOleada.anim = events.cartelOleada.GetComponent<Animator>();
                Scenes.Build.Fill(events.cartelOleada).gameObject.SetActive(false);
            });
        }
    }
}
