/*
 * Tutorial caption keyed by stage ID, destroying itself once LevelManager.tutStage passes it.
 */
using UnityEngine;
[System.Serializable]
public class tutorialText : MonoBehaviour {
	public float ID;
	
	public virtual void Update(){
		
		if(ID < LevelManager.tutStage){
			Destroy(gameObject);
		}
		
		// Stage 0.5 is the paused step set up by StickMan.sit, where the first order is green.
		if(ID == 0.5f && (gameObject.GetComponent(typeof(TextMesh)) as TextMesh).text != "Tap the colored bottle button at the bottom\nthat matches the bottle above the customer's head")
			(gameObject.GetComponent(typeof(TextMesh)) as TextMesh).text = "Tap the colored bottle button at the bottom\nthat matches the bottle above the customer's head";
	}

}
