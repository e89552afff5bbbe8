using UnityEngine;

public class startGameButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void startgame()
	{


		// Starts the game only when this card is the centred one; otherwise slides to it.
		if(GetComponentInParent<gameinfo> ().gameObject == CoverFlow.photos [CoverFlow.currentIndex]) {

			MainControl.sharedInstance.startSelectedGame ();

		} else {

			int currentIndex = 0;

			for(currentIndex = 0; currentIndex < CoverFlow.photos.Count; currentIndex++) {

			if (GetComponentInParent<gameinfo>().gameObject == CoverFlow.photos [currentIndex]){
				
					break;
					
				}
				
			}

			// If the card isn't in photos, currentIndex equals photos.Count here.
			CoverFlow.sharedInstance.moveSlider(currentIndex);

		}

	}

}
