/*
 * Wave banner: Show activates the object, restarts its animator and writes the wave number under a
 * smaller heading. EndAnim only deactivates the object, so the next wave can show it again.
 */
using TMPro;
using UnityEngine;

namespace Survival
{
    public class CartelOleada : MonoBehaviour
    {
        public TextMeshProUGUI t_oleada;
        public Animator anim;
        public void Init(bool active){
            gameObject.SetActive(active);
        }
        public void Show(int numberEvent){
            gameObject.SetActive(true);
            // Rebind resets the animator so that Play starts the clip again from the beginning.
            anim.Rebind();
            anim.Play("Show");
            t_oleada.text = "<size=35>Oleada</size>\n" + numberEvent; //es cuando aparece un cartel con el numero de oleada
        }

        public void EndAnim(){
            gameObject.SetActive(false);
        }
    }
}
