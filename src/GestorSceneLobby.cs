/*
 * Holds the lobby and statistics scene assets with their names. ActionNetManager reads only the
 * names when starting and stopping.
 */
using UnityEngine;

public class GestorSceneLobby : MonoBehaviour
{
	//****************************** Escenas de juego ******************************

	[Header("Scene de Lobby")]
	public Object sceneLobby;
	public string nameSceneLobby;
	[Header("Scene de Estadisticas")]
	public Object sceneStatistics;
	public string nameSceneStatistics;
}
