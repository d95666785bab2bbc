/*
 * Kinds of map elements by side, plus another separate TypeItem enum with the same values.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Moba {
	public enum TypeElement
	{
		None,
		PlayLocal,
		PlayerAlly,
		CreepAlly,
		PlayEnemy,
		CreepEnemy
	}

	public enum TypeItem
	{
		None = -1,
		Weapon,
		Ring,
		Neck
	}
}
