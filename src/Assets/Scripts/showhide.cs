/*
 * Shows this renderer at timeScale 1 and hides it at 0; other time scales leave it unchanged.
 */
using UnityEngine;
[System.Serializable]
public class showhide : MonoBehaviour {
	public virtual void  Update (){
		if(Time.timeScale == 1 && renderer.enabled == false){
			renderer.enabled = true;
		}
		if(Time.timeScale == 0 && renderer.enabled == true){
			renderer.enabled = false;
		}
	}
}
