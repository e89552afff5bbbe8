using UnityEngine;

public class Crosshair : MonoBehaviour {

    //Texture displayed on screen (aimer)
    public Texture2D crosshairTexture;

    //This rect is the position that will display the aimer
    private Rect position;

    // Use this for initialization
    void Start()
    {
        // Centred using the screen size at Start, so a later resolution change keeps the old
        // position.
        position = new Rect((Screen.width - crosshairTexture.width) / 2, (Screen.height - crosshairTexture.height) / 2, crosshairTexture.width, crosshairTexture.height);
    }

    void OnGUI()
    {
        GUI.DrawTexture(position, crosshairTexture);
    }
}
