/*
 * Each time Check is called, the next-level button and its label are hidden when the current level
 * is 20 and shown otherwise.
 */
using UnityEngine;

public class nextlevelbutton : MonoBehaviour {
	public UILabel Text;
	public UISprite Button;
	public void Check()
	{
		if (MenuManager.Instance._LevelNumber == 20){
			Button.enabled = false;
			Text.enabled = false;
		}
		else{
			Button.enabled = true;
			Text.enabled = true;
		}
	}
}
