/*
 * Shows a big centred message that fades in until its time runs out, then fades out;
 * DrawTextCenterScreen sets the text and end time.
 */
using UnityEngine;

[System.Serializable]
public class LabelText : MonoBehaviour
{
	private string textcenter = "";
	private float textalpha;
	private float texttime;
	
	public GUISkin skin;

	public void  Start ()
	{		

	}
	
	public void  Update ()
	{

	}
	
	public void OnGUI ()
	{
		if (skin)
			GUI.skin = skin;

		// Each OnGUI call moves alpha 1% of the way to its target, so from 0 the first step gives
		// 0.01.
		if (Time.time < texttime)
            textalpha += (1 - textalpha) / 100;
        else
            textalpha += (0 - textalpha) / 100;
		
		GUI.color = new Color (1, 1, 1, textalpha);
		skin.label.alignment = TextAnchor.MiddleCenter;
		skin.label.fontSize = 50;
		if (!string.IsNullOrEmpty(textcenter))
			GUI.Label(new Rect (0, Screen.height/2-50, Screen.width, 50), textcenter);

	}
	
	public void DrawTextCenterScreen(string text, float time)
	{
		textcenter = text;
		texttime = Time.time + time;
	}
		
}
