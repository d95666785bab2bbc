using UnityEngine;

public class RellenarBDWeapons : MonoBehaviour {
	/// <summary>
	/// Defaults to an empty array, so the field is never null before the inspector fills it.
	/// </summary>
	public WeaponDB[] weapondb = new WeaponDB[0]; // ACA ESTAN LAS ARMAS DE LA BD


	// Use this for initialization
	void Start () {
	
	}
}
