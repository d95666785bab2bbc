using System.Collections.Generic;
using UnityEngine;


namespace SurvivalEditor
{
    public partial class MoveElements : MonoBehaviour
    {
        public WorldSelections worldSelections;
        public CameraGestureScroll cameraGestureScroll;
        public AnimationCurve magnitud;
        private Vector3 posStart;
        private List<StatePositions> positions = new List<StatePositions>();
        void Awake() {
            this.enabled = false;
        }


        /// <summary>
        /// Saves every selected element's start state and hides and confines the cursor. The offset is
        /// always measured from posStart.
        /// </summary>
        public void Init() {
            this.enabled = true;
            // With the cursor confined, mousePosition keeps reporting the real position, so the
            // offset grows from where the move started.
            posStart = Input.mousePosition;
            for(int i = 0; i < worldSelections.list.Count; i++) {
                positions.Add(new StatePositions(worldSelections.list[i]));
            }
            Cursor.lockState = CursorLockMode.Confined;
            Cursor.visible = false;
        }
        public void End(bool success) {
            if (!success) {
                foreach(StatePositions s in positions) {
                    s.Cancel();
                }
            }
            // The list is cleared in both cases so the next Init starts fresh.
            positions.Clear();
            Cursor.visible = true;
            this.enabled = false;
            Cursor.lockState = CursorLockMode.None;
        }

        public float GetMagnitud() {
                // The scale follows the camera zoom percentage through the curve, so the same
                // mouse travel moves elements further when zoomed out.
                return magnitud.Evaluate(cameraGestureScroll.porcent);
        }

        void Update()
        {
            if (!this.enabled)
                return;

            // Screen X maps to world X and screen Y to world Z, so height stays unchanged.
            Vector3 move = new Vector3(Input.mousePosition.x - posStart.x, 0, Input.mousePosition.y - posStart.y) * GetMagnitud();
            foreach (StatePositions p in positions) {
                p.Apply(move);
            }
        }
    }
}
