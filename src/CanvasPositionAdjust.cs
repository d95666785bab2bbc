/*
 * Because it also runs in the editor, Start puts the Canvas in camera space three units out while
 * playing, and in overlay otherwise.
 */
using UnityEngine;
[RequireComponent(typeof(Canvas))]
[ExecuteInEditMode]
public class CanvasPositionAdjust : MonoBehaviour {

	public bool apply;
	float planeDistance = 3f;
	void Start(){
		if (Application.isPlaying) {
			GetComponent<Canvas> ().renderMode = RenderMode.ScreenSpaceCamera;
			GetComponent<Canvas> ().planeDistance = planeDistance;
		} else {
			GetComponent<Canvas> ().renderMode = RenderMode.ScreenSpaceOverlay;
		}
	}

}
