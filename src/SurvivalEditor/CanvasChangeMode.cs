/*
 * Switches the attached canvas to Screen Space - Camera rendering at start.
 */
using UnityEngine;

namespace SurvivalEditor {
    [RequireComponent(typeof(Canvas))]
    public class CanvasChangeMode : MonoBehaviour {
        private void Start() {
            GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
        }
    }
}
