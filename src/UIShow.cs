/*
 * Copies Player.GoldNumber into the Text on this object every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShow : MonoBehaviour {
    private Text GoldNum;
	void Start () {
        GoldNum = GetComponent<Text>();
	}
	
	void Update () {
        GoldNum.text = Player.GoldNumber.ToString();
	}
}
