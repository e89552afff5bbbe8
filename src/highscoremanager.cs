/*
 * Shows the result panel with this round's score and the best score, which is stored per scene in
 * PlayerPrefs. The panel hides itself in Awake and appears only when showScore is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class highscoremanager : MonoBehaviour
{

    public static highscoremanager sharedInstance = null;

    void Awake()
    {
        sharedInstance = this;
        hide();
    }

    // Use this for initialization
    void Start()
    {
        
    }
    
    // Update is called once per frame
    void Update()
    {

    }

    public void showScore(int score)
    {
        // The key is "high" plus the active scene name, so each level keeps its own best; the
        // value is 0 when none is stored.
        int highScore = PlayerPrefs.GetInt("high" + SceneManager.GetActiveScene().name, 0);
        if (score > highScore)
        {
            highScore = score;
            PlayerPrefs.SetInt("high" + SceneManager.GetActiveScene().name, highScore);
            PlayerPrefs.Save();          
        }
        // The list includes inactive Text children, so the order of the Text objects under the
        // panel decides which label shows which score.
        GetComponentsInChildren<Text>(true)[0].text = LocalizationManager.GetInstance.GetValue("Thisscore") + score;
        GetComponentsInChildren<Text>(true)[1].text = LocalizationManager.GetInstance.GetValue("Bestscore") + highScore;
        gameObject.SetActive(true);
    }
    
    public void hide()
    {
        gameObject.SetActive(false);
    }

}
