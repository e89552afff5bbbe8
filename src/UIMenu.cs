using UnityEngine;
using UnityEngine.SceneManagement;

public class UIMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Cursor.visible = true;
	}

    //选择难度
    public void SelectMode(int n)
    {
        // n must match a GAMEMODE value. The mode is stored before the round's scene loads on top of the lobby.
        GameMgr.gameMode = (GAMEMODE)n;
       MainControl.sharedInstance.switchScene("BoxGame");
    }

    public void ExitApp()
    {
        Application.Quit();
    }
}
