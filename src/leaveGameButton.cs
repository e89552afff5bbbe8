using UnityEngine;
using UnityEngine.UI;

public class leaveGameButton:MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	/// <summary>
	/// Forwards to whatever GameAdapter.currentGameInstance holds when clicked.
	/// </summary>
	public void leavegame()
	{


		GameAdapter.currentGameInstance.leaveGame();


	}
}
