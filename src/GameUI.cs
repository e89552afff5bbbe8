/*
 * Handles in-game UI: Escape flips a pause-menu flag, and ShowMessage passes text and a duration
 * to the LabelText for a centred, fading message.
 */
using UnityEngine;

[System.Serializable]
public class GameUI : MonoBehaviour
{
	public GUISkin skin;
	private AlientGameJs gameManager;
	private bool showmainmenu;
	public LabelText TextLabel;
	
	public AudioClip menuSound;

	public void  Start ()
	{
		if (FindObjectOfType(typeof(AlientGameJs)))
			gameManager = (AlientGameJs)FindObjectOfType(typeof(AlientGameJs));
		
		// An inspector-assigned TextLabel is replaced only when this object has its own LabelText.
		if (GetComponent<LabelText>())
		TextLabel = GetComponent<LabelText>();
	}
	
	public void  Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			PauseGame();
	}

	public void  PauseGame ()
	{
		if (!showmainmenu)
		{
			showmainmenu = true;
        }
        else
            showmainmenu = false;
	}
			
	public void ShowMessage (string text, float time)
	{
		TextLabel.DrawTextCenterScreen(text, time);		
	}
}
