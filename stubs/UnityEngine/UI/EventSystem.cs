// Stand-in for Unity's event system (UnityEngine.EventSystems): UIBehaviour and the EventSystem that
// keeps the selected object; the pointer is over the UI only when the host says so, headless.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>The base of the UI components.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();
        [System.NonSerialized] GameObject selected;

        /// <summary>The first enabled event system.</summary>
        public static EventSystem current
        {
            get
            {
                enabledSystems.RemoveAll(e => e == null);
                return enabledSystems.Count > 0 ? enabledSystems[0] : null;
            }
        }

        /// <summary>Set by the host while the pointer is over a UI element.</summary>
        public bool pointerOverGameObject { get; set; }

        public GameObject currentSelectedGameObject { get { return selected; } }

        public bool IsPointerOverGameObject() { return pointerOverGameObject; }

        /// <summary>Moves the selection: the old object's selectables hear they are deselected, then the
        /// new one's that they are selected.</summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (this.selected == selected)
                return;
            var old = this.selected;
            this.selected = selected;
            if (old != null)
                foreach (var s in old.GetComponents<UI.Selectable>())
                    s.OnDeselected();
            if (selected != null && this.selected == selected)
                foreach (var s in selected.GetComponents<UI.Selectable>())
                    s.OnSelected();
        }

        void OnEnable()
        {
            if (!enabledSystems.Contains(this))
                enabledSystems.Add(this);
        }

        void OnDisable()
        {
            enabledSystems.Remove(this);
        }
    }
}
