/*
 * Shows kill progress toward GameManager.MaxClearTargetCount as a slider and a localized
 * "progress:current/max" label. Both update whenever GameManager raises OnKillEnemy with the
 * current count.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameProgressUI : MonoBehaviour
{
    private static GameProgressUI instance;
    public static GameProgressUI Instance {
        get { return instance; }
    }

    [SerializeField]
    private Slider progress;
    [SerializeField]
    private Text text;

    private int maxValue;

    void Awake ()
    {
        instance = this;
    }

    void OnEnable()
    {
        GameManager.OnKillEnemy += GameManager_OnKillEnemy;
    }

    void OnDisable()
    {
        GameManager.OnKillEnemy -= GameManager_OnKillEnemy;
    }

    // Use this for initialization
    void Start()
    {
        // The maximum is read once in Start, so later changes to the target count are not
        // reflected; a maximum of 20 first shows progress:0/20.
        maxValue = GameManager.MaxClearTargetCount;

        progress.maxValue = maxValue;
        progress.value = 0;
        text.text = LocalizationManager.GetInstance.GetValue("progress") + ":" + 0 + "/" + maxValue;
    }

    void GameManager_OnKillEnemy(int value)
    {
        progress.value = value;
        text.text = LocalizationManager.GetInstance.GetValue("progress") + ":" + value + "/" + maxValue;
    }
}
