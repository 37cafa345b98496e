/*
 * Handlers for two buttons. The first hides the in-game GUI, destroys the object named Motorcycle
 * if found, and pauses through MenuManager; the second restarts the level.
 */
using UnityEngine;

public class LevelSelectButtonPress : MonoBehaviour {
	
	public void ButtonPress()
	{
		GameObject gui = GameObject.Find("InGameGUI");
		if(gui != null)
			gui.SetActive( false );
		
		GameObject motor = GameObject.Find("Motorcycle");
		if(motor != null)
			Destroy( motor );
		
		MenuManager.Instance.PausePressed();
	}
	
	public void RestartPress()
	{
		MenuManager.Instance.Restart();
	}
}
