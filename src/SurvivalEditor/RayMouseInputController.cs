/*
 * Routes mouse presses on the 3D world to objects that implement IRaySelectMouse. When nothing
 * holds the mouse and the pointer is off the UI, a left or right press casts a ray from the main
 * camera. A hit object whose FirstInputMouse returns true keeps the mouse and gets
 * UpdateInputMouse every frame until that returns false. m_state reports whether the mouse is
 * held, and the controller stays idle while KeyInputController has a mode active.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace SurvivalEditor
{
    public abstract class IRaySelectMouse : MonoBehaviour
    {
        /// <summary>
        /// Returns true to take over the mouse after a press of the given button, where 0 is left
        /// and 1 is right.
        /// </summary>
        public abstract bool FirstInputMouse(int buttonMouse);
        /// <summary>
        /// Called every frame while this object holds the mouse. Returning false releases it.
        /// </summary>
        public abstract bool UpdateInputMouse();
    }

    public class RayMouseInputController: MonoBehaviour
    {
        private static RayMouseInputController instance;

        public WorldPlatform worldPlatform;
        public CameraGestureDrag cameraGestureDrag;
        public Canvas canvasUI;

        public IRaySelectMouse LastRaySelectMouse;
        public StateMouseInput m_state;
        public float distanceImpact = 200;
        public static StateMouseInput state { get => instance.m_state; }

        void Awake() {
            instance = this;
            m_state = StateMouseInput.None;
        }
        void Start() {
            LastRaySelectMouse = null;
        }

        void Update()
        {
            if (KeyInputController.state != StateKeyinput.None)
            {
                return;
            }
            if (LastRaySelectMouse == null) {
                if (!EventSystem.current.IsPointerOverGameObject())
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        TryRay(0);
                    }
                    if (Input.GetMouseButtonDown(1))
                    {
                        TryRay(1);
                    }
                }
            }else {
                if (!LastRaySelectMouse.UpdateInputMouse()) {
                    LastRaySelectMouse = null;
                }
            }
            if (LastRaySelectMouse == null) {
                m_state = StateMouseInput.None;
            }else {
                m_state = StateMouseInput.RaySelectMouse;
            }
        }
        public void TryRay(int keyMouse) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, distanceImpact))
            {
                Debug.DrawRay(ray.origin, ray.direction * hit.distance, Color.green, 1);

                // Only the component on the hit transform itself is checked, not on its parents.
                IRaySelectMouse selectMouse = hit.transform.GetComponent<IRaySelectMouse>();
                if (selectMouse) {
                    if (selectMouse.FirstInputMouse(keyMouse)) {
                        LastRaySelectMouse = selectMouse;
                        return;
                    }
                }else {
                    Debug.Log("Un objeto esta delante de los colliders");
                }
            }
        }
    }
}
