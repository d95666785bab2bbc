/*
 * When the game ends, points CameraControl at positions[team_victory], the winning team's slot.
 */
using UnityEngine;

public class CameraEndGame : MonoBehaviour 
{
	public Transform[] positions;
	public CameraControl CameraControl;

	void Start()
	{
		GameEvent.AddEventEndGame(EndGame);
	}

	void EndGame(int team_victory)
	{
		CameraControl.target = positions [team_victory];
	}
}
