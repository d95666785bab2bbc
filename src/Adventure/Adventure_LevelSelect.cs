/*
 * Panel for picking a level on the current world's map and hosting a match on it. MostrarLevels
 * builds the map for the world chosen in the carousel. CreatePartida copies the chosen world and
 * level into the shared map config. CreateServer then, inside a transition, starts the broadcast,
 * the server and the game mode.
 */
using UnityEngine;
using Carrusel;

namespace Adventure
{
    public class Adventure_LevelSelect : AdventurePanel
    {
        public AdventureController adventureController;
        public Adv_Tabloide Tabloide;
        public Adv_Detalles Detalles;

        

        public override void Init(bool show)
        {
            base.Init(show);
            
            if(show)
            {
                MostrarLevels();
            }
        }
        
        /// <summary>
        /// Mostrar TabloideAventura en la escano del pla001
        /// </summary>
        public void MostrarLevels()
        {
            
            gameObject.SetActive(true);

            //pasar al TabloideAventura los datos del Mundo seleccionado.
            int index = CarruselStoreIndex.GetIndex();
            // The carousel index is passed as the zero-based world index.
            Tabloide.MostrarWorld(index);

        }

        public void CreatePartida()
        {
            // world_select is one-based here, so indexWord 0 becomes 1.
            adventureController.dataMapConfig.world_select = Tabloide.indexWord + 1;
            // Requires a node to be selected in Detalles.
            adventureController.dataMapConfig.map_select = Detalles.nodeSelect.settingLevel.indexMap;

            ActionNetManager.instance.dataMapConfig = adventureController.dataMapConfig;
            CreateServer();

        }

        public void CreateServer()
        {
            // The config is read before the transition, so the callback uses this object.
            DataMapConfig dmc = ActionNetManager.instance.dataMapConfig;
            FindObjectOfType<Transicion_Panel>().Show(()=>
            {
                gameObject.SetActive(false);

                // The emit coroutine runs on adventureController because this panel was just
                // deactivated, and an inactive object cannot run coroutines.
                adventureController.StartCoroutine(NetDiscovery.instance.SERVER_initEmit_Broadcast(GenerateDataEmit()));

                ActionNetManager.instance.SetLimiteGame(dmc);
                ActionNetManager.instance.ServerStart();

                var nick = DataStore1.dataUser.GetNick();
                // The mode name is the nick, an underscore and the game mode name.
                var gameMode = nick + "_" + ClassTipeGameMode.GetNameGameMode(dmc.mode_select);


                adventureController.SetModoPartida(gameMode, dmc);
            },0.3f);

        }

        string GenerateDataEmit()
        {

            // Builds the broadcast payload as six fields joined by '/': nick, mode, world, map,
            // victory mode and client count. For example, nick "player", mode 1, world 2, map 3,
            // victory 0 and 4 clients gives "player/1/2/3/0/4".
            string nick = DataStore1.dataUser.GetNick();
            DataMapConfig dmc = ActionNetManager.instance.dataMapConfig;

            //Nombre, TipoJuego, EscenaGame
            var data = nick
                        + "/"
                        + (int)dmc.mode_select
                        + "/"
                        + dmc.world_select
                        + "/"
                        + dmc.map_select
                        + "/"
                        + (int)dmc.mode_victory
                        + "/"
                        + (int)dmc.number_client;
            return data;

        }



    }

}
