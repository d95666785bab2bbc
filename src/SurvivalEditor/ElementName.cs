/*
 * Floating label over an ElementLocation that shows the character's name and spawn delay and turns
 * to face the main camera.
 */
using UnityEngine;
using TMPro;

namespace SurvivalEditor
{
    public class ElementName : MonoBehaviour
    {

        public TextMeshPro t_name;
        public TextMeshPro t_delay;
        public ElementLocation elementLocation;


        /// <summary>
        /// Hides the label, then runs Update once directly so the texts are filled even though
        /// Unity does not call Update on an inactive object.
        /// </summary>
        public void Show()
        {
            Active(false);
            Update();
        }
        public void Active(bool active)
        {
            gameObject.SetActive(active);
        }

        void Update()
        {
            if (!t_name)
                return;
            if (elementLocation.character != null)
            {
                t_name.gameObject.SetActive(true);
                if (!t_name.text.Equals(elementLocation.character.nameCharacter))
                {
                    t_name.text = elementLocation.character.nameCharacter;
                }
                if (!t_delay.text.Equals(elementLocation.instance.delaySpawn.ToString()))
                {
                    t_delay.text = "(" + elementLocation.instance.delaySpawn.ToString() + ")";
                }
                gameObject.transform.forward = Camera.main.gameObject.transform.forward;

            }
        }
    }
}
