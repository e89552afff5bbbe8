using UnityEngine;

/// <summary>
/// A full-screen fade drawn over the game. FadeOut moves the texture's alpha toward 1 and FadeIn
/// toward 0, Speed per second.
/// </summary>
[System.Serializable]
public class Fadein : MonoBehaviour
{
	public Texture2D FadeTexture;
	public float Speed = 0.5f;
	private float alpha;
	private bool fadingOut;
	
	public void FadeOut ()
	{
		fadingOut = true;
	}
	
	public void FadeIn ()
	{
		fadingOut = false;
	}
	
	public void Update ()
	{
		alpha = Mathf.Clamp(alpha + (fadingOut ? Speed : -Speed) * Time.deltaTime, 0, 1);
	}
	
	public void OnGUI ()
	{
		if (alpha > 0)
		{
			GUI.color = new Color(1, 1, 1, alpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), FadeTexture);
		}
	}
}
