/*
 * Shows the localised kill label and ArenaControl.score each frame. When isMenu is set, the text
 * is replaced by a sentence built from two other localised strings around the score.
 */
using UnityEngine;
using UnityEngine.UI;

public class killCount : MonoBehaviour {
    public bool isMenu;
	void Start () {
	
	}
	
	void Update () {
        this.GetComponent<Text>().text = LocalizationManager.GetInstance.GetValue("Kill") + ":" + ArenaControl.score;
        if(isMenu)
        {
            this.GetComponent<Text>().text = LocalizationManager.GetInstance.GetValue("Youkill")+ArenaControl.score + LocalizationManager.GetInstance.GetValue("Robottryagain");
        }
	}
}
