/*
 * Prepares a confirmation dialog by showing the message, or a default question when it is empty,
 * and rebinding both buttons.
 */
using UnityEngine;

public class ConfirmationHandel : MonoBehaviour {
	public UILabel ConfirmationMsg;
	public UIButton YesButton;
	public UIButton NoButton;

	public EventDelegate YesMethod;
	public EventDelegate NoMethod;

	public void NewConfromation(string Mesage)
	{
		if(Mesage == string.Empty)
		{
			ConfirmationMsg.text = "Are You Sure?";
		}
		else
        {
			ConfirmationMsg.text = Mesage;
		}

		// Clearing first keeps each button to a single handler when the dialog is reused.
		YesButton.onClick.Clear();
		NoButton.onClick.Clear();

		YesButton.onClick.Add(YesMethod);
		NoButton.onClick.Add(NoMethod);
	}
}
