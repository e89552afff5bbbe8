/*
 * Main menu: each difficulty button asks MainControl to switch to the scene named by its mode
 * string, and the exit button asks MainControl to unload the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    [SerializeField]
    private Button easyButton;
    [SerializeField]
    private Button normalButton;
    [SerializeField]
    private Button midButton;
    [SerializeField]
    private Button hardButton;
    [SerializeField]
    private Button crazyButton;
    [SerializeField]
    private Button hellButton;
    [SerializeField]
    private Button exitButton;

    public static string currentScene = null;
    
    private void Start()
    {
        // Each lambda captures its own mode string, so one LoadLevel method serves all six
        // difficulty buttons.
        easyButton.onClick.AddListener(() => {
            LoadLevel("Easy Mode");
        });
        normalButton.onClick.AddListener(() => {
            LoadLevel("Normal Mode");
        });
        midButton.onClick.AddListener(() => {
            LoadLevel("Mid Mode");
        });
        hardButton.onClick.AddListener(() => {
            LoadLevel("Hard Mode");
        });
        crazyButton.onClick.AddListener(() => {
            LoadLevel("Crazy Mode");
        });
        hellButton.onClick.AddListener(() => {
            LoadLevel("Hell Mode");
        });
        exitButton.onClick.AddListener(() =>
        {
            OnExitGame();
        });
    }

    private void OnExitGame()
    {
        MainControl.sharedInstance.unloadScene();
    }

    /// <summary>
    /// Scene loading goes through MainControl.sharedInstance rather than SceneManager.
    /// </summary>
    private void LoadLevel(string name)
    {
        MainControl.sharedInstance.switchScene(name);
    }

}
