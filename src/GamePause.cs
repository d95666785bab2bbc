using UnityEngine;

public class GamePause : MonoBehaviour {
	
	public GameObject UIGamePaused;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			// Any time scale above zero counts as running, and resuming always sets it back to 1.
			if( Time.timeScale > 0.0f )
			{
				UIGamePaused.SetActive( true );
				Time.timeScale = 0.0f;
			}
			else 
			{
				Time.timeScale = 1.0f;
				UIGamePaused.SetActive( false);
			}
		}
	}
}
