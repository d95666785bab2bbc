/*
 * Inspector-serializable survival level settings with tooltips on each field. The 1–999 difficulty
 * range appears only in the tooltip; nothing here enforces it.
 */
using UnityEngine;

namespace Survival {
	[System.Serializable]
	public struct InfoSetting
	{
		[Tooltip("Nombre mostrado en el nivel del survival")]
		public string name;
		[Tooltip("Numero que le corresponde al survival")]
		public int numberSurvival;
		[Tooltip("Nivel de dificultad según una estimación del (1-999) ")]
		public int difficultySurvival;
		[Tooltip("Costo que consumira entrar al survival")]
		public int cost;
		[Tooltip("Fecha en la que se creó el setting")]
		public string dataCreate;
	}
}
