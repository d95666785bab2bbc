/*
 * Broadcasts a named method call through target's hierarchy, receivers optional.
 */
using UnityEngine;

public class AnimatorEvent : MonoBehaviour {

	public GameObject target;

	public void CallMethod( string nameMethod){
		target.BroadcastMessage (nameMethod, SendMessageOptions.DontRequireReceiver);
	}
}
