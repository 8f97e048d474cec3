/*
 * Flags a stool as occupied; StickMan's sit and GetUp also adjust LevelManager.stools.
 */
using UnityEngine;
[System.Serializable]
public class Stool : MonoBehaviour {
	public bool selected = false;

	public virtual void Start(){
	}
	
	public virtual void Update(){

	}
	
	public virtual void sit(){
		selected = true;
		LevelManager.stools++;
	}
	
	public virtual void GetUp(){
		selected = false;
		LevelManager.stools--;
	}

}
