/*
 * List entry for one survival map. Init stores the minimal data and fills the texts, difficulty
 * icons and victory marker from it, together with the recorded wave count kept in DataStore2.
 * ClickButton hands the entry back to its SurvivalList.
 */
using DataGame;
using TMPro;
using UnityEngine;


namespace Survival
{
    public class Element : MonoBehaviour
    {
        public SurvivalList survivalMapController;

        public TextMeshProUGUI levelMap;
        public GameObject[] dificultad;
        public TextMeshProUGUI nameSurvival;
        public TextMeshProUGUI costSurvival;
        public TextMeshProUGUI oroSurvival;
        public TextMeshProUGUI diamondSurvival;
        public TextMeshProUGUI honorSurvival;
        public TextMeshProUGUI countEvent;
        public GameObject victory;

        public DataSurvivalMinimal dataSurvival;
        public void Init(DataSurvivalMinimal survival)
        {
            dataSurvival = survival;
            gameObject.SetActive(true);
            UpdateData();
        }

        public void UpdateData()
        {
            levelMap.text = dataSurvival.numberSurvival.ToString();
            nameSurvival.text = dataSurvival.name;

            // Difficulty bands: below 33 shows icon 0, 33 to 65 shows icon 1, and 66 and up shows
            // icon 2; for example, 50 selects icon 1.
            if (dataSurvival.difficultySurvival < 33)
            {
                Dificultad(0);
            }
            else if (dataSurvival.difficultySurvival < 66)
            {
                Dificultad(1);
            }
            else
            {
                Dificultad(2);
            }

            costSurvival.text = dataSurvival.cost.ToString();
            oroSurvival.text = dataSurvival.oro.ToString();
            diamondSurvival.text = dataSurvival.diamond.ToString();
            honorSurvival.text = dataSurvival.honor.ToString();
            int eventReached =DataStore2.SurvivalDataDB.listSurvivalInfo.GetEventReached(dataSurvival.idSurvival);
            // A stored value of -1 is shown as 0, so a map with 10 waves and no record reads 0/10.
            countEvent.text =(eventReached == -1 ? "0" : eventReached.ToString()) + "/" + dataSurvival.countEvent.ToString();
            // The victory marker is active only when the recorded wave count equals the map's
            // total.
            victory.SetActive(eventReached == dataSurvival.countEvent);
        }

        private void Dificultad(int dif)
        {
            // Exactly one of the three icons stays active, so the array must hold at least three
            // entries.
            dificultad[0].SetActive(dif == 0);
            dificultad[1].SetActive(dif == 1);
            dificultad[2].SetActive(dif == 2);
        }

        public void ClickButton()
        {
            survivalMapController.SelectEvent(this);
        }
    }
}
