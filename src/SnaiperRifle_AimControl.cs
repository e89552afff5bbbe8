/*
 * Draws the scope texture in a centred square as tall as the screen and covers the side strips
 * with black. At 1920 by 1080, the square spans x 420 to 1500.
 */
using UnityEngine;

public class SnaiperRifle_AimControl : MonoBehaviour
{
    public Texture2D CrossFire;
    public Texture2D CrossFireBlack;

    void OnGUI()
	{
		GUI.DrawTexture(new Rect(Screen.width / 2 - Screen.height / 2, 0, Screen.height, Screen.height), CrossFire);

		GUI.DrawTexture(new Rect(0, 0, Screen.width / 2 - Screen.height / 2, Screen.height), CrossFireBlack);
		GUI.DrawTexture(new Rect(Screen.width / 2 + Screen.height / 2, 0, Screen.width, Screen.height), CrossFireBlack);
	}
}
