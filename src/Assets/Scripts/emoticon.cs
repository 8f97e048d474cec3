/*
 * Order icon under a StickMan: each frame it reads the parent's wantdrink to choose green (0),
 * brown (1) or blue (2) material and is visible only while the customer waits in state 1.
 */
using UnityEngine;
[System.Serializable]
public class emoticon : MonoBehaviour {
	public Material bluedrink;
	public Material greendrink;
	public Material browndrink;

	public virtual void  Update (){
		// The parent object must carry a StickMan; materials and visibility are only reassigned
		// when they differ from what is wanted.
		if((transform.parent.gameObject.GetComponent(typeof(StickMan)) as StickMan).wantdrink == 0 && renderer.material != greendrink){
			renderer.material = greendrink;
		}
		
		if((transform.parent.gameObject.GetComponent(typeof(StickMan)) as StickMan).wantdrink == 1 && renderer.material != browndrink){
			renderer.material = browndrink;
		}
		
		if((transform.parent.gameObject.GetComponent(typeof(StickMan)) as StickMan).wantdrink == 2 && renderer.material != bluedrink){
			renderer.material = bluedrink;
		}
		
		if((transform.parent.gameObject.GetComponent(typeof(StickMan)) as StickMan).action != 1 && renderer.enabled){
			renderer.enabled = false;
		}
		
		if((transform.parent.gameObject.GetComponent(typeof(StickMan)) as StickMan).action == 1 && !renderer.enabled){
			renderer.enabled = true;
		}
	}
}
