/*
 * Picks a two-letter language code from the device language, loads a matching key=value text
 * resource, and serves looked-up strings. Lang.language is recomputed on every access, but
 * LocalizationManager reads it only once, when the singleton is first created, so later language
 * changes do not reload the table. Lang components separately switch their own text between two
 * inspector strings every frame. myComparer orders GameObjects by distance from x = 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class Lang : MonoBehaviour
{
  public string ChineseText;
  public string EnglishText ;
    /// <summary>
    /// Checks run in order and the first match wins. systemLanguage.ToString() gives the enum name,
    /// such as ChineseSimplified, which contains "Chinese" and so yields CN. Anything unmatched
    /// yields EN.
    /// </summary>
    public static string language{
        get{

            if (
                Application.systemLanguage.ToString().Contains("Chinese")
                || Application.systemLanguage.ToString().Contains("zh-Hans-CN")
                || Application.systemLanguage.ToString().Contains("zh-Hans")
                || Application.systemLanguage.ToString().Contains("zh-CN")
            ) return "CN";
            else if(Application.systemLanguage.ToString().Contains("Russian") || Application.systemLanguage.ToString().Contains("ru-RU") || Application.systemLanguage.ToString().Contains("tt-RU")){
                return "RU";
            }
            else if (Application.systemLanguage.ToString().Contains("Japanese") || Application.systemLanguage.ToString().Contains("ja-JP"))
            {
                return "JA";
            }
            else if (Application.systemLanguage.ToString().Contains("Korean") || Application.systemLanguage.ToString().Contains("ko-KR"))
            {
                return "KO";
            }
            else if (Application.systemLanguage.ToString().Contains("Spanish") || Application.systemLanguage.ToString().Contains("es-ES"))
            {
                Debug.Log(Application.systemLanguage.ToString());
                return "ES";
            }
            return "EN";
        }
    }
    // Use this for initialization
    void Start()
    {
        Update();

    }

    // Update is called once per frame
    void Update()
    {
        
        // Only CN selects ChineseText; RU, JA, KO and ES all fall through to EnglishText.
        if (GetComponent<UnityEngine.UI.Text>())
            GetComponent<UnityEngine.UI.Text>().text = language == "CN" ? ChineseText : EnglishText;

        if (GetComponent<TextMesh>())
            GetComponent<TextMesh>().text = language == "CN" ? ChineseText : EnglishText;
    }

}

public class myComparer : IComparer
{
    /// <summary>
    /// Sorts by descending absolute x. With x at 2 and y at -5, 5.CompareTo(2) is 1, so the object
    /// at 2 comes after the one at -5. Both arguments must be GameObjects or the cast throws.
    /// </summary>
    public int Compare(object x, object y)
    {
        return Mathf.Abs(((GameObject)y).transform.position.x).CompareTo(Mathf.Abs(((GameObject)x).transform.position.x));
    }
}



public class LocalizationManager
{
    private static LocalizationManager _instance;

    //语言的名称。
    private const string chinese = "CN";
    private const string english = "EN";
    private const string russian = "RU";
    private const string japanese = "JA";
    private const string korean = "KO";
    private const string spaish = "ES";

    //Dictionary，字典容器。<keyword,value>
    Dictionary<string, string> dic = new Dictionary<string, string>();

    /// <summary>
    /// The resource path is "lang/" plus the code, e.g. lang/CN. If no such TextAsset exists,
    /// Resources.Load returns null and reading its text throws.
    /// </summary>
    public LocalizationManager()
    {
        //加载Txt文件，
        TextAsset asset = Resources.Load<TextAsset>("lang/" + Lang.language);
        //以相应的符号进行分割，我们之后看看分割后是什么结构的
        string[] lines = asset.text.Split('\n');

        foreach (string line in lines)
        {
            if (line == null)
            {
                continue;
            }
            // Only the first two parts are kept, so for "a=b=c" the value is "b"; lines without
            // '=' are skipped.
            string[] pair = line.Split('=');
            if (pair.Length < 2)
            {
                continue;
            }
            Debug.Log("key:" + pair[0] + " value:" + pair[1]);
            // Dictionary.Add throws on a repeated key, so each key may appear only once in the
            // file. Because lines are split on '\n' alone, a trailing '\r' from CRLF files can
            // stay in the value.
            dic.Add(pair[0], pair[1]);
        }
    }

    public static LocalizationManager GetInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LocalizationManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Returns null for an unknown key rather than throwing.
    /// </summary>
    public string GetValue(string key)
    {
        if (!dic.ContainsKey(key))
        {
            return null;
        }
        string value = null;
        dic.TryGetValue(key, out value);
        Debug.Log("getvalue:Key(" + key + ")value(" + value + ")");
        return value;
    }

}
