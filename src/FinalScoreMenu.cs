/*
 * Finds the scene's AlientGameJs once at start, and on each GUI pass unlocks the cursor and sets
 * the skin's label font to 14.
 */
using UnityEngine;

[System.Serializable]
public class FinalScoreMenu : MonoBehaviour
{
	public GUISkin skin;
	public Texture2D logoGame;
	private AlientGameJs gameManager;
	public AudioClip menuSound;

	public void  Start ()
	{
		if (FindObjectOfType(typeof(AlientGameJs)))
			gameManager = (AlientGameJs)FindObjectOfType(typeof(AlientGameJs));
	}
	
	public void  OnGUI ()
	{
		Screen.lockCursor = false;
		skin.label.fontSize = 14;
	}
}
