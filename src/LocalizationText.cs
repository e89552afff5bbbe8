/*
 * Once, at Start, sets a Text or TextMesh on the same object to the localized value for key, which
 * is null when the key is absent.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationText : MonoBehaviour
{
    public string key = " ";
    void Start()
    {
        if (GetComponent<Text>())
            GetComponent<Text>().text = LocalizationManager.GetInstance.GetValue(key);

        if (GetComponent<TextMesh>())
            GetComponent<TextMesh>().text = LocalizationManager.GetInstance.GetValue(key);
    }
}
