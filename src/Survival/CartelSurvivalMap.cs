/*
 * Map intro banner that shows the survival name and how many waves to survive. Unlike the wave
 * banner, EndAnim destroys the object, so it can be shown only once.
 */
using TMPro;
using UnityEngine;

namespace Survival
{
    public class CartelSurvivalMap : MonoBehaviour
    {
        public TextMeshProUGUI t_name;
        public TextMeshProUGUI t_events;

        public void Init(bool active){
            gameObject.SetActive(active);
        }
        public void Show(string nameMap, int countEvent){
            gameObject.SetActive(true);
            t_name.text = nameMap;
            t_events.text = "Sobrevive a " + countEvent + " oleadas.";
        }

        public void EndAnim(){
            Destroy(gameObject);
        }
    }
}
