/*
 * Base for the adventure menu panels: Show and Hide toggle the GameObject's active state, and Back
 * plays the scene's Transicion_Panel, whose callback hides this panel and shows panelback.
 */
using UnityEngine;

namespace Adventure
{
    public class AdventurePanel : MonoBehaviour
    {
        public AdventurePanel panelback;

        #region Show&Hide
        public virtual void Init(bool show)
        {
            this.gameObject.SetActive(show);
        }

        public virtual void Back()
        {
            FindObjectOfType<Transicion_Panel>().Show(() =>
            {
                Hide();
                panelback.Show();
            } ,0,false);
        }

        public virtual void Show()
        {
            this.gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            this.gameObject.SetActive(false);
        }
        #endregion
    }
}
