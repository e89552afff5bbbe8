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

			int cardIndex = 0;

			for(cardIndex = 0; cardIndex < CoverFlow.photos.Count; cardIndex++) {

			if (GetComponentInParent<gameinfo>().gameObject == CoverFlow.photos [cardIndex]){
				
					break;
					
				}
				
			}

			// If the card isn't in photos, cardIndex equals photos.Count here.
			CoverFlow.sharedInstance.moveSlider(cardIndex);

		}

	}

}
