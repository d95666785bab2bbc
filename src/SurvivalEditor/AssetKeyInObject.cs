/*
 * Mouse and key input states for the survival editor, a numeric type tag, and an inspector pairing
 * of a map id with its container.
 */
using UnityEngine;

namespace SurvivalEditor{
	public enum StateMouseInput{
        None,
		InAction,
		RaySelectMouse
    }
	public enum StateKeyinput{
        None,
        Move,
		Rotate,
        RotateGroup,
        DelayEdit
    }
	public enum TypeData{
        Int,
        Float,
        Short
    }
	[System.Serializable]
	public struct MapModel{
		public int idMap;
		public GameObject mapContainer;
	}
}
