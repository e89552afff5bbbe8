using UnityEngine;
using UnityEngine.UI;

public class Num : MonoBehaviour {
	public static int _num=0;
	private Text ShowNum;
	private GameObject win;
	// Use this for initialization
	void Start () {
		ShowNum = GetComponent<Text>();
		// GameObject.Find only returns active objects, so "win" must start active.
		win = GameObject.Find ("win");
		win.SetActive (false);
		// The count is static and survives scene reloads, so it is zeroed here.
		_num = 0;
	}
	
	// Update is called once per frame
	void Update () {
		ShowNum.text = LocalizationManager.GetInstance.GetValue("Kill")+":"+_num;
	}
	public void Dnum()
	{
		_num++;
	}



}
