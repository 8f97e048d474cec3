/*
 * Keeps this TextMesh showing "Score: " plus LevelManager.score, rewriting it only when changed.
 */
using UnityEngine;
[System.Serializable]
public class score : MonoBehaviour {
	public virtual void  Update (){
		if((GetComponent(typeof(TextMesh)) as TextMesh).text != "Score: " + LevelManager.score){
			(GetComponent(typeof(TextMesh)) as TextMesh).text = "Score: " + LevelManager.score;
		}
	}
}
