/*
 * Turns keyboard shortcuts into editing modes on the world selection and keeps the active mode in
 * m_state, which the static state exposes. With no mode active, G starts a move, R rotates each
 * element, Shift+R rotates the group, D opens the delay editor, A selects all and Delete removes
 * the selection. In a move or rotate mode, a left click confirms with End(true) and Escape cancels
 * with End(false). This controller is idle while RayMouseInputController holds the mouse, and that
 * controller waits while a mode here is active.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SurvivalEditor
{
    public class KeyInputController : MonoBehaviour
    {
        private static KeyInputController instance;

        public WorldPlatform worldPlatform;

        public MoveElements moveElements;
        public RotateElements rotateElements;
        public RotateGroupElements rotateGroupElements;
        public DelayEdit delayEdit;

        public StateKeyinput m_state;
        /// <summary>
        /// Reads the single instance set in Awake, which OnDestroy clears again.
        /// </summary>
        public static StateKeyinput state { get => instance.m_state; }

        public static bool IsInputSelected()
        {
            GameObject current = EventSystem.current.currentSelectedGameObject;
            if (current)
            {
                // Returns true when the focused UI object is a legacy or TextMesh Pro input field,
                // so typed letters aren't taken as shortcuts.
                return current.GetComponent<InputField>() || current.GetComponent<TMPro.TMP_InputField>();
            }
            return false;
        }

        void Awake() {
            instance = this;
            m_state = StateKeyinput.None;
        }

        private void OnDestroy()
        {
            instance = null;
        }

        void Update()
        {
            if (RayMouseInputController.state != StateMouseInput.None)
            {
                return;
            }
            if (m_state == StateKeyinput.None && !IsInputSelected() && Input.GetKeyDown(KeyCode.Delete))
            {
                // Delete only works when no mode is active and no text field has focus.
                worldPlatform.DeleteSelect();
            }

            switch (state)
            {
                case StateKeyinput.None:
                    if (IsInputSelected())
                    {
                        break;
                    }
                    // G, R and D need at least one selected element, while A also works on an
                    // empty selection.
                    if (!worldPlatform.worldSelections.IsEmpty()) {
                        if (Input.GetKeyDown(KeyCode.G)) {
                            m_state = StateKeyinput.Move;
                            moveElements.Init();
                        } else if (Input.GetKeyDown(KeyCode.R)) {
                            if (Input.GetKey(KeyCode.LeftShift)) {
                                m_state = StateKeyinput.RotateGroup;
                                rotateGroupElements.Init();
                            } else {
                                m_state = StateKeyinput.Rotate;
                                rotateElements.Init();
                            }
                        }else if (Input.GetKeyDown(KeyCode.D)) {
                            // The callback returns the state to None when the delay editor calls
                            // it. Until then no case below matches DelayEdit, so every shortcut
                            // here stays idle.
                            delayEdit.Mostrar(worldPlatform.worldSelections.list, ()=> {
                                m_state = StateKeyinput.None;
                            });
                            m_state = StateKeyinput.DelayEdit;
                            
                        }
                    }
                    if (Input.GetKeyDown(KeyCode.A))
                    {
                        worldPlatform.SelectAll();
                    }
                    break;
                case StateKeyinput.Move:

                    // A mode entered with G is only checked from the next frame on, because this
                    // frame already took the None branch.
                    if (Input.GetMouseButtonDown(0))
                    {
                        m_state = StateKeyinput.None;
                        moveElements.End(true);
                    }
                    if (Input.GetKeyDown(KeyCode.Escape))
                    {
                        m_state = StateKeyinput.None;
                        moveElements.End(false);
                    }
                    break;
                case StateKeyinput.Rotate:
                    if (Input.GetMouseButtonDown(0))
                    {
                        m_state = StateKeyinput.None;
                        rotateElements.End(true);
                    }
                    if (Input.GetKeyDown(KeyCode.Escape))
                    {
                        m_state = StateKeyinput.None;
                        rotateElements.End(false);
                    }
                    break;
                case StateKeyinput.RotateGroup:
                    if (Input.GetMouseButtonDown(0)) {
                        m_state = StateKeyinput.None;
                        rotateGroupElements.End(true);
                    }
                    if (Input.GetKeyDown(KeyCode.Escape)) {
                        m_state = StateKeyinput.None;
                        rotateGroupElements.End(false);
                    }
                    break;
            }
        }

    }
}
