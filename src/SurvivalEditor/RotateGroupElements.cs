/*
 * Turns the whole selection as one group about its centre. Init places the container at the
 * centroid, records a StateRotationPosition per element and parents each element under the
 * container. Update sets the container's yaw from the mouse offset. End applies or cancels every
 * state and sets the container's rotation back to zero.
 */
using System.Collections.Generic;
using UnityEngine;


namespace SurvivalEditor
{
    public partial class RotateGroupElements : MonoBehaviour
    {
        public WorldSelections worldSelections;
        public Transform container;
        public float magnitud = 1;
        private Vector3 posStart;
        private List<StateRotationPosition> state = new List<StateRotationPosition>();

        void Awake() {
            this.enabled = false;
        }

        public void Init() {

            this.enabled = true;
            container.transform.eulerAngles = Vector3.zero;
            posStart = Input.mousePosition;
            // The container is positioned before the elements are parented, so each element keeps
            // its world position and then orbits the centroid.
            container.position = GetCentroide();
            for (int i = 0; i < worldSelections.list.Count; i++)
            {
                state.Add(new StateRotationPosition(worldSelections.list[i]));
                worldSelections.list[i].transform.parent = container.transform;
            }
            Cursor.visible = false;
        }

        public void End(bool success) {
            if(success) {
                foreach(StateRotationPosition s in state) {
                    s.Apply();
                }
            }else {
                foreach(StateRotationPosition s in state) {
                     s.Cancel();
                }
            }
            container.transform.eulerAngles = Vector3.zero;
            state.Clear();
            Cursor.visible = true;
            this.enabled = false;
        }



        private Vector3 GetCentroide() {
            Vector3 media = Vector3.zero;
            for (int i = 0; i < worldSelections.list.Count; i++) {
                media.x += worldSelections.list[i].transform.position.x;
                media.y += worldSelections.list[i].transform.position.y;
                media.z += worldSelections.list[i].transform.position.z;
            }
            // This is a plain average: elements at (0,0,0) and (4,0,2) give (2,0,1).
            // KeyInputController only starts this mode with a non-empty selection.
            return media / worldSelections.list.Count;
        }   


        void Update() {
            if (!this.enabled)
                return;

            float angle = (Input.mousePosition.x - posStart.x) * magnitud;
            Vector3 euler = container.transform.eulerAngles;
            // Yaw is set absolutely from the start offset, so 90 px to the right with magnitud 1
            // turns the group to 90 degrees.
            euler.y = angle;

            container.transform.eulerAngles = euler;
        }
    
    
    
    }
}
