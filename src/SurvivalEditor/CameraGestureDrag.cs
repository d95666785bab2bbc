/*
 * Pans the camera in x and z while the middle mouse button is held. Presses that begin over UI are
 * ignored. Pan speed follows an AnimationCurve evaluated at the scroll component's zoom fraction.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace SurvivalEditor {
    public partial class CameraGestureDrag : MonoBehaviour {
        public Transform v_camera;
        public Canvas canvas;
        public CameraGestureScroll cameraGestureScroll;
        public bool isDrag;
        public AnimationCurve magnitud;
        private Vector3 lasPosMouse, lasPosCamera, offsetPos;

        public float GetMagnitud() {
            return magnitud.Evaluate(cameraGestureScroll.porcent);
        }

        private void Update() {
            if(!EventSystem.current.IsPointerOverGameObject() && Input.GetMouseButtonDown(2)) {
                Down();
            }

            if(Input.GetMouseButtonUp(2)) {
                Up();
            }

            if(Input.GetMouseButton(2)) {
                Drag();
            }
        }


        public void Down() {
            lasPosMouse = Input.mousePosition;
            lasPosCamera = v_camera.position;
            isDrag = true;
        }

        public void Up() {
            isDrag = false;
        }

        public void Drag() {
            if(isDrag && Input.GetMouseButton(2)) {
                // The offset is taken from the press position, so each frame sets the camera from
                // its starting position; screen y drives world z.
                offsetPos = lasPosMouse - Input.mousePosition;
                v_camera.position = 
                new Vector3(lasPosCamera.x + offsetPos.x / canvas.scaleFactor * GetMagnitud(), lasPosCamera.y, lasPosCamera.z + offsetPos.y / canvas.scaleFactor * GetMagnitud());
            }
        }
    }
}
