/*
 * On start, launches the Rigidbody along its local up axis at speed, ignoring mass.
 */
using UnityEngine;

public class UpAttack : MonoBehaviour {
    public float speed = 20;

	// Use this for initialization
	void Start () {
        GetComponent<Rigidbody>().AddForce(transform.up * this.speed , ForceMode.VelocityChange);
	}
	
}
