/*
 * Draws the attached Status Hp as an "ARMOR" readout near the bottom-left, using the skin at size
 * 25.
 */
using UnityEngine;

[System.Serializable]
public class GunUI : MonoBehaviour
{
	public GUISkin skin;
	

	public void  Start ()
	{

	}
	
	public void  Update ()
	{
	}
	
	public void  OnGUI ()
	{
		if (skin)
		{
			GUI.skin = skin;
			skin.label.fontSize = 25;
			skin.label.alignment = TextAnchor.UpperLeft;
		}

		if (GetComponent<Status>())
		GUI.Label(new Rect(40, Screen.height-40, 300, 30), "ARMOR "+GetComponent<Status>().Hp);

		// These edits change the skin asset itself, so it is set back to size 13, right-aligned.
		if (skin)
		{
			skin.label.fontSize = 13;
			skin.label.alignment = TextAnchor.UpperRight;
		}
	}
}
