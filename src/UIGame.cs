/*
 * Shows the in-game HUD and the game-over screen. GameMgr calls the update methods with new
 * values, and each one rewrites a text and tints it by that value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIGame : MonoBehaviour {
    public Text textTimeLeft;
    public Text textScore;
    public Text textAmmo;
    public Text textHp;
    public Text textGameOver;

    public GameObject gameShowPanel;
    public GameObject getDamagePanel;
    public GameObject gameOverPanel;

    public AnimationClip getDamage;

    // Use this for initialization
    void Start()
    {
        
    }

    /// <summary>
    /// 更新弹药信息
    /// </summary>
    /// <param name="n"></param>
    public void UpdateAmmoShow(int n)
    {
        textAmmo.text = "Ammo : " + n + "/10";

        // Blue fades with ammo: 10 gives white and 0 gives yellow.
        textAmmo.color = new Color(1, 1, n / 10f);
    }

    public void UpdateHpShow(int n)
    {
        textHp.text = "Hp : " + n + "/100";

        // Green and blue fall together: 100 gives white, 50 gives (1, 0.5, 0.5) and 0 gives pure
        // red.
        textHp.color = new Color(1, n / 100f, n / 100f);
    }

    public void UpdateTimeLeftShow(int n)
    {
        textTimeLeft.text = "TimeLeft : " + n + "";
        //红颜色渐变
        textTimeLeft.color = new Color(n / 100f, 1, n / 100f);
    }

    public void UpdateScoreShow(int n)
    {
    }

    /// <summary>
    /// 受伤动画显示
    /// </summary>
    public void GetDamageShow()
    {
        // Needs an Animation component holding a clip named GetDamage; StopAll halts any other
        // clip on that component.
        getDamagePanel.GetComponent<Animation>().Play("GetDamage", PlayMode.StopAll);
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public void GameOverShow()
    {
        Cursor.visible = true;
        gameShowPanel.SetActive(false);
        gameOverPanel.SetActive(true);

        textGameOver.text = "Gameover\n\nYour Score : " + GameMgr.Instance.Score;
    }

    public void BackToMenu()
    {
        // Time.timeScale is global and carries over the scene switch, so it is reset to 1 first.
        Time.timeScale = 1;
        MainControl.sharedInstance.switchScene("BoxMenu");
    }
}
