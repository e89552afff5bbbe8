using UnityEngine;

/// <summary>
/// Shows a short message in the middle of the screen for one second. Created lazily on first use,
/// like DelayInvoke.
/// </summary>
public class SystemInfoManager : MonoBehaviour
{
    private static SystemInfoManager instance;

    private string msg = string.Empty;
    private int fontSize;
    private float hideTime;

    public static void ShowMsg(string msg, int fontSize)
    {
        if (instance == null)
        {
            instance = new GameObject(typeof(SystemInfoManager).Name).AddComponent<SystemInfoManager>();
        }
        instance.msg = msg;
        instance.fontSize = fontSize;
        instance.hideTime = Time.time + 1;
    }

    void OnGUI()
    {
        if (Time.time < hideTime)
        {
            GUIStyle style = new GUIStyle(GUI.skin.label);
            style.fontSize = fontSize;
            style.alignment = TextAnchor.MiddleCenter;
            GUI.Label(new Rect(0, 0, Screen.width, Screen.height), msg, style);
        }
    }
}
