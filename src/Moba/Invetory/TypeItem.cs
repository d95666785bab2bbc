/*
 * Same names and values as the global TypeItem, but a distinct type.
 */
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;

namespace Moba.Invetory {
	public enum TypeItem
	{
		None = -1,
		Weapon,
		Ring,
		Neck
	}
}
