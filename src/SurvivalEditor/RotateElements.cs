/*
 * Rotates each selected element about itself as the mouse moves sideways. Init records a
 * StateRotation per element, Update passes the horizontal mouse offset times magnitud to each of
 * them, and End either keeps the result or cancels every state. Outside Init and End the behaviour
 * stays disabled, so Update is idle.
 */
using System.Collections.Generic;
using UnityEngine;


namespace SurvivalEditor
{
    public partial class RotateElements : MonoBehaviour
    {
        public WorldSelections worldSelections;
        public float magnitud = 1;
        private Vector3 posStart;
        private List<StateRotation> rotations = new List<StateRotation>();
        
        void Awake()
        {
            this.enabled = false;
        }

        public void Init()
        {
            this.enabled = true;
            posStart = Input.mousePosition;
            for (int i = 0; i < worldSelections.list.Count; i++)
            {
                rotations.Add(new StateRotation(worldSelections.list[i]));
            }
            Cursor.visible = false;
        }
        public void End(bool success)
        {
            if (!success)
            {
                foreach (StateRotation s in rotations)
                {
                    s.Cancel();
                }
            }
            rotations.Clear();
            Cursor.visible = true;
            this.enabled = false;
        }

        
        // Update is called once per frame
        void Update()
        {
            if (!this.enabled)
                return;

            // The offset is measured from where the mode began, not per frame. Holding the mouse
            // 45 px to the right with magnitud 1 keeps passing 45.
            float angle = (Input.mousePosition.x - posStart.x) * magnitud;

            foreach (StateRotation r in rotations)
            {
                r.Apply(angle);
            }
        }
    }
}
