/*
 * Shows a one-time result popup driven by static fields that other code sets. When showCartel is
 * true, Init activates the popup. For a nonzero honor it sets a win or loss title, shows the honor
 * amount and plays the show animation and sound. It then resets both fields so the popup appears
 * once. Hide plays the hide animation, and EndAnim deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Murtiplayer
{
    public class MultiplayerRewardPopup : MonoBehaviour
    {

        public static int honor = 0;
        public static bool showCartel = false;


        public GameObject container;
        public Animator anim;
        public Text t_topic, t_honor;
        public AudioSource audio;

        public void Init()
        {
            if (showCartel)
            {
                gameObject.SetActive(true);
                if (honor > 0)
                {
                    t_topic.text = "¡Te has ganado!";
                    anim.Play("show");
                    audio.Play();
                    t_honor.text = honor + string.Empty;
                }
                else if (honor < 0)
                {
                    t_topic.text = "¡Has perdido!";
                    anim.Play("show");
                    audio.Play();
                    // A loss is stored as negative honor, so the sign is flipped for display.
                    t_honor.text = (-honor) + string.Empty;
                }
                honor = 0;
                showCartel = false;
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        public void Hide()
        {
            anim.Play("hide");
        }

        public void EndAnim()
        {
            gameObject.SetActive(false);
        }
    }
}
