/*
 * Runs the created-room panel, which holds a fixed array of player slots. Enabling it gives each
 * slot its shield and gem icons by team and index, then clears the slot's contents. The controller
 * seats players through AddPlayerLobby or InsertPlayerInRanura and calls IsFilled to decide
 * whether more clients may join. Back differs by side: the host stops the discovery broadcast and
 * the server, while a client disconnects its own seated player.
 */
using DevionGames.GamingCore;
using UnityEngine;
using UnityEngine.UI;
using Networking;
using System.Linq;
using DevionGames;
using UnityEngine.Networking;

namespace Adventure
{
    public class Adventure_CreatedGame : AdventurePanel
    {
        public AdventureController adventureController;
        public Sprite iconoNull;
        public UIRunasDB uiRunasDB;
        public Text t_PartidaCreada;
        public Button b_comenzar;
        public Adventure_Ranura[] Ranuras;

        public override void Show()
        {
            base.Show();
            // Only the host, where the network server is active, sees the start button.
            b_comenzar.gameObject.SetActive(NetworkServer.active);
        }

        void OnDisable()
        {
                HeroLocalView.Enable(true);
        }

        void OnEnable()
        {
            // The local hero view stays off while this panel is enabled and is turned back on in
            // OnDisable.
            HeroLocalView.Enable(false);
            for(int i = 0; i<Ranuras.Length; i++)
            {
                // The first sprite returned becomes the shield image and the second the gem.
                Sprite[] obj = uiRunasDB.getIconoGema(Ranuras[i].team,i);
                Ranuras[i].init(i, obj[0], obj[1]);
                Ranuras[i].desactivarComponentes();
            }
        }

        /// <summary>
        /// verifica si todas las ranuras estan con un jugador asignado
        /// </summary>
        public bool IsFilled() {
            // With an empty slot array All returns true, so a room with no slots counts as full.
            return Ranuras.All(t =>t.HasPlayer());
        }

        public void SetModoPartida(string namepartida, DataMapConfig datamapconfig) {
            t_PartidaCreada.text = namepartida;
            ActionNetManager.instance.dataMapConfig = datamapconfig;
        }

        public override void Back()
        {
            BackCreateGame();
        }

        public short AddPlayerLobby(Online_NetPlayerLobby playerLobby)
        {
            // Fills the lowest-numbered free slot; with slot 0 taken and slot 1 empty, the player
            // goes to 1 and 1 is returned.
            for (int i = 0; i < Ranuras.Length; i++)
                if (!Ranuras[i].HasPlayer()) {
                    Ranuras[i].SetPlayer(playerLobby);
                    return (short)i;
                }
            return -1;
        }

        public void InsertPlayerInRanura(Online_NetPlayerLobby playerl, short indexranura) {
            // An occupied target slot is left as it is; the player is only logged and not placed
            // anywhere else.
            if (!Ranuras[indexranura].HasPlayer())
            {
                Ranuras[indexranura].SetPlayer(playerl);
            }
            else {
                Debug.LogError("Index incorrecto");
            }
        }

        private void BackCreateGame()
        {
            if (NetworkServer.active)
            {
                // The broadcast stop runs as a coroutine on the controller, while the server stop
                // waits for the transition callback one second in.
                adventureController.StartCoroutine(NetDiscovery.instance.stopBroadcast());
                FindObjectOfType<Transicion_Panel>().Show(()=>{
                    ActionNetManager.instance.ServerStopToBack();
                }, 1f, false);
            }
            else {
                Adventure_Ranura ranura = GetRanuraLocal();
                if(ranura)
                    ranura.DesconectarPlayer();
            }
        }

        public Adventure_Ranura GetRanuraLocal() {
            foreach (Adventure_Ranura t in Ranuras)
            {
                // HasPlayer is tested first because isPlayerInterno reads the slot's player.
                if (t.HasPlayer() && t.isPlayerInterno())
                {
                    return t;
                }
            }
            return null;
        }

        public void ComenzarConteo() {
            ActionNetManager.instance.SendRedyForStart();
            // After marking ready, SubtractComida takes 1 and the user data is saved straight
            // away.
            DataStore1.dataUser.recursos.SubtractComida(1);
            DataStore1.SaveDataUser();
        }
    }
}
