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
        // n must match a GAMEMODE value. The mode is stored before build scene 2 loads.
        GameMgr.gameMode = (GAMEMODE)n;
       SceneManager.LoadScene(2);
    }

    public void ExitApp()
    {
        Application.Quit();
    }
}
