/*
 * Fills the level details panel for the node chosen on the map and starts a match from its play
 * button. SelectNode shows the name, the reward that applies, the best time and the star sprite.
 * CreatePartida checks food before passing control to Adventure_LevelSelect.
 */
using UnityEngine;
using UnityEngine.UI;
using Adventure;

namespace Adventure
{
    public class Adv_Detalles : MonoBehaviour
    {
        public RecursoInsuficiente recursoInsuficiente;
        public Adventure_LevelSelect levelSelect; 

        public Button botonJugar;

        public Text namelevel;

        public Image img_estrella;
        public Sprite[] estrellas;

        public GameObject c_monedas;
        public Text t_monedas;

        public GameObject c_diamantes;
        public Text t_diamantes;


        public Text t_minutos;
        public Text t_segundos;

        /// <summary>
        /// Set by SelectNode. Adventure_LevelSelect reads its indexMap when creating the match.
        /// </summary>
        [HideInInspector]
        public Adv_Node nodeSelect;
    

    public void SelectNode(Adv_Node node, int idWord) {
        nodeSelect = node;

        namelevel.text = node.settingLevel.name;

        // A level not yet won shows recompensa_1 and a won level shows recompensa_2. A reward
        // amount of 0 hides its container.
        if (!node.levelVictory)
        {
            c_diamantes.SetActive(node.settingLevel.recompensa_1.diamantes != 0);
            t_diamantes.text = node.settingLevel.recompensa_1.diamantes.ToString();

            c_monedas.SetActive(node.settingLevel.recompensa_1.monedas != 0);
            t_monedas.text = node.settingLevel.recompensa_1.monedas.ToString();
        }
        else
        {
            c_diamantes.SetActive(node.settingLevel.recompensa_2.diamantes != 0);
            t_diamantes.text = node.settingLevel.recompensa_2.diamantes.ToString();

            c_monedas.SetActive(node.settingLevel.recompensa_2.monedas != 0);
            t_monedas.text = node.settingLevel.recompensa_2.monedas.ToString();
        }



        // The play button works only for unlocked levels.
        botonJugar.interactable = node.levelUnlocked;



        if (node.dataUserLevel.Length != 0)
        {
            //cargar datos de stars y tiempo
            SimpleDate time = node.dataUserLevel[0].highestDate;
            string minu = time.minute.ToString();
            string seg =  time.second.ToString();

            // Pads single digits with a zero: minute 5 becomes "05", while 12 stays "12".
            t_minutos.text = ((minu.Length == 1) ? "0" : "") + minu;
            t_segundos.text = ((seg.Length == 1) ? "0" : "") + seg;

        }else
        {
            // Without a user record no time exists, so placeholders are shown.
            t_minutos.text = "ˍˍ";
            t_segundos.text = "ˍˍ";
            
        }

        if (node.dataUserLevel.Length != 0)
        {
            // stars indexes estrellas directly, so estrellas needs an entry for every possible
            // star count. Index 0 is used when there is no record.
            img_estrella.sprite = estrellas[node.dataUserLevel[0].stars];
        }
        else
        {
            img_estrella.sprite = estrellas[0];
        }
    }

    #region Boton Jugar
    public void CreatePartida()
        {
            // Starting a match requires at least one unit of food. Otherwise the
            // insufficient-resource panel is shown, and its callback destroys the lobby.
            if (DataStore1.dataUser.recursos.HasComida(1))
            {
                levelSelect.CreatePartida();
            }
            else
            {

                recursoInsuficiente.Mostrar(() =>
                {
                    ActionNetManager.DestroyLobby();
                });

            }

        }
#endregion






}

}
