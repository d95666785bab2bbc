// The scenes the program knows: each name the scripts load, with the builder that creates it.
using UnityEngine.SceneManagement;

namespace Host.Scenes
{
    public static class SceneRegistry
    {
        /// <summary>
        /// Clear drops any builder that is not listed below, so after Register the table holds
        /// exactly these twenty names.
        /// </summary>
        public static void Register()
        {
            SceneManager.builders.Clear();
            SceneManager.builders["Dialog"] = Dialog.Build;
            SceneManager.builders["ScenaPrincipal"] = ScenaPrincipal.Build;
            // The three credit scenes share one builder and differ only by the number passed.
            SceneManager.builders["Creditos_1"] = () => Creditos.Build(1);
            SceneManager.builders["Creditos_2"] = () => Creditos.Build(2);
            SceneManager.builders["Creditos_3"] = () => Creditos.Build(3);
            SceneManager.builders["Tienda"] = Tienda.Build;
            SceneManager.builders["Aventura"] = Aventura.Build;
            SceneManager.builders["Multijugador"] = Multijugador.Build;
            // The map scenes share Mapa.Build. Each passes its own name and two numbers: 0,0 here;
            // 2,0 for MapaAventura1; 0,1 for MapaAventura2.
            SceneManager.builders["MapaMultijugador1"] = () => Mapa.Build("MapaMultijugador1", 0, 0);
            SceneManager.builders["Partida"] = Partida.Build;
            SceneManager.builders["MapaAventura1"] = () => Mapa.Build("MapaAventura1", 2, 0);
            SceneManager.builders["MapaAventura2"] = () => Mapa.Build("MapaAventura2", 0, 1);
            SceneManager.builders["StatisticsEndGame"] = StatisticsEndGame.Build;
            SceneManager.builders["Survival"] = SurvivalScene.Build;
            // The lambdas hold constants only, so each load runs a fresh build with the same
            // arguments.
            SceneManager.builders["MapaSurvival1"] = () => MapaSurvival.Build("MapaSurvival1");
            SceneManager.builders["EditorSurvival"] = EditorSurvival.Build;
            SceneManager.builders["Entrenamiento"] = Entrenamiento.Build;
            SceneManager.builders["HabilidadesHero"] = HabilidadesHero.Build;
            SceneManager.builders["InventarioHero"] = InventarioHero.Build;
            SceneManager.builders["MapaMoba"] = MapaMoba.Build;
        }
    }
}
