/*
 * Zooms by moving the camera along y with the mouse wheel, kept between min_y and max_y, and keeps
 * porcent as the fraction of that range.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace SurvivalEditor {
    public class CameraGestureScroll : MonoBehaviour {
        public Transform v_camera;
        [Range(0f, 1f)]
        public float porcent;
        public float min_y = 50;
        public float max_y = 3;
        public float magnitud = 0.2f;

        private void Start() {
            UpdatePorcetn();
        }

        private void Update() {
            if(EventSystem.current.IsPointerOverGameObject()) {
                return;
            }

            if(new Rect(0f, 0f, Screen.width, Screen.height).Contains(Input.mousePosition)) {
                Scroll();
            }
        }

        private void UpdatePorcetn() {
            // porcent is 0 at min_y and 1 at max_y: with the defaults, y = 26.5 gives (26.5 - 50)
            // / (3 - 50) = 0.5.
            porcent = (v_camera.position.y - min_y) / (max_y - min_y);
        }

        public void Scroll() {
            Vector3 pos = v_camera.position;
            pos.y = Mathf.Clamp(pos.y - magnitud * Input.mouseScrollDelta.y, Mathf.Min(min_y, max_y), Mathf.Max(min_y, max_y));

            v_camera.position = pos;
            UpdatePorcetn();
        }
    }
}
