/*
 * A bar customer driven by the integer state in action: 0 walks toward a free "stool" object (or
 * the door after Leave), 1 waits to be served, 2 drinks a held bottle, 3 has passed out. Start
 * sets up the collider, facing, a random "devil" variant and a hat; Drink hands the customer a
 * bottle and Update advances timers, score and state each frame. Stools are claimed and freed by
 * SendMessage("sit"/"GetUp"), and LevelManager.customers is decremented whenever the customer is
 * destroyed.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class StickMan : MonoBehaviour {
	/// <summary>
	/// Bottle currently held; if it is null while in state 2 the customer leaves.
	/// </summary>
	private GameObject drink ;
	public AudioClip open ;
	public AudioClip slam ;
	/// <summary>
	/// 0 means walking; emoticon reads this and wantdrink to show the order icon.
	/// </summary>
	public int action = 0;
	/*1 - needs drink
	2 - drinking
	3 - passed out*/
	private int level ;
	/// <summary>
	/// Shared timer: in state 1 it is the wait (strike at 10), in state 2 the drinking time
	/// (finished at 5).
	/// </summary>
	private float drinktime = 0;
	private int totaldrinks = 0;
	/// <summary>
	/// The stool being walked to or sat on, and after Leave the door.
	/// </summary>
	private Transform Target ;
	private Transform hand ;
	private Color colour ;
	/// <summary>
	/// 0 green, 1 brown, 2 blue, matching the bottle names checked in Drink.
	/// </summary>
	public int wantdrink = 3;
	
	private bool isHat = false;
	private GameObject hat;

	private float patience;
	
	/// <summary>
	/// 1 for normal, 3 for devil; multiplies both the patience drain and the drinking speed.
	/// </summary>
	private int devil = 1;
	
	public float dist;
	
	public GameObject[] objs;
	
	public Transform body;

	public virtual IEnumerator Start(){
		(gameObject.GetComponent(typeof(BoxCollider)) as BoxCollider).center = new Vector3(0,2,-0.1f);
		(gameObject.GetComponent(typeof(BoxCollider)) as BoxCollider).size = new Vector3(1,4,1);
		body = transform.Find("Stick");
		colour = body.renderer.material.color;
		
		Vector3 angles = transform.eulerAngles;
		angles.y = 180;
		transform.eulerAngles = angles;
		
		// Probability shrinks with elapsed time, e.g. timer 180 gives 6-3=3, so Random.Range(0,3)
		// yields 0 one time in three; from timer 300 it is 1 and every customer becomes a devil
		// (devil also needs timer of at least 120).
		int probability = (int)(6 - Mathf.Round(LevelManager.timer / 60));
		if(probability < 1) probability = 1;
		devil = Random.Range(0,probability);
		if((devil == 0 && LevelManager.timer >= 120) || devil == 100){
			devil = 3;
			body.renderer.material.color = Color.red;
		}else{
			devil = 1;
		}
		
		yield return new WaitForSeconds(0.1f);
		
		// Integer range -3..10, so four of the fourteen outcomes give no hat; horns (9) are
		// reserved for devils, and a non-devil rolling 9 gets no hat.
		var randHat = Random.Range(-3,11);
		if(LevelManager.tutorial)
			randHat = 0;
		if(devil == 3){
			randHat = 9;
		}else if(randHat == 9){
			randHat = 0;
		}
		if(randHat == 1)
			hat = Instantiate(Resources.Load("Hats/CowboyHat", typeof(GameObject)), transform.position, Quaternion.identity) as GameObject;
		if(randHat == 2)
			hat = Instantiate(Resources.Load("Hats/PilotHat", typeof(GameObject)), transform.position, Quaternion.identity) as GameObject;
		if(randHat == 3)
			hat = Instantiate(Resources.Load("Hats/flethat", typeof(GameObject)), transform.position, Quaternion.identity) as GameObject;
		if(randHat == 4)
			hat = Instantiate(Resources.Load("Hats/StrawHat", typeof(GameObject)), transform.position, Quaternion.identity) as GameObject;
		if(randHat == 5)
			hat = Instantiate(Resources.Load("Hats/TopHat", typeof(GameObject)), transform.position, Quaternion.identity) as GameObject;
		if(randHat == 6)
			hat = Instantiate(Resources.Load("Hats/Sunglasses", typeof(GameObject)), transform.position, Quaternion.identity) as GameObject;
		if(randHat == 7)
			hat = Instantiate(Resources.Load("Hats/Sombrero", typeof(GameObject)), transform.position, Quaternion.identity) as GameObject;
		if(randHat == 8)
			hat = Instantiate(Resources.Load("Hats/helemet", typeof(GameObject)), transform.position, Quaternion.identity) as GameObject;
		if(randHat == 9)
			hat = Instantiate(Resources.Load("Hats/horns", typeof(GameObject)), transform.position, Quaternion.identity) as GameObject;
		if(randHat == 10)
			hat = Instantiate(Resources.Load("Hats/spacehelmet", typeof(GameObject)), transform.position, Quaternion.identity) as GameObject;
			
		// The hat is parented to the head's "hat" bone so it moves with the body, with its
		// collider off while worn.
		if(randHat > 0 || devil > 1){
			isHat = true;
			hat.transform.position = transform.Find("pelvis/spine_01/Spine_0/Chest/neck_base/head/hat").position;
			hat.transform.eulerAngles = transform.Find("pelvis/spine_01/Spine_0/Chest/neck_base/head/hat").eulerAngles;
			hat.collider.enabled = false;
			hat.transform.parent = transform.Find("pelvis/spine_01/Spine_0/Chest/neck_base/head/hat");
		}

		hand = transform.Find("pelvis/spine_01/Spine_0/Chest/DLT_upper_arm_R/upper_arm_R/forearm_R/hand_R/Beer");
		animation.Play("Walk");
		// The drunk animation plays at quarter speed.
		animation["Drunk"].speed = 0.25f;
	}
	
	public virtual void  Update (){
		if(action == 0){
			if(gameObject.layer != 12)
				gameObject.layer = 12;
			// Takes the first unselected stool in search order; if none is free, Target stays null
			// and the search repeats next frame.
			if(!Target){
				objs = GameObject.FindGameObjectsWithTag("stool");
				
				for(var i = 0; i < objs.Length; i++) {
					if ((objs[i].GetComponent(typeof(Stool)) as Stool).selected == false && action == 0) {
						Target = objs[i].transform;
						break;
					}
				}
				objs = null;
			}
			if(Target){
				// LookAt may tilt the body, so pitch and roll are zeroed to keep only the turn;
				// the walk speed is 5 units per second.
				transform.LookAt(Target);
				transform.Translate(Vector3.forward * 5 * Time.deltaTime);
				Vector3 angles = transform.eulerAngles;
				angles.x = 0;
				transform.eulerAngles = angles;
				angles = transform.eulerAngles;
				angles.z = 0;
				transform.eulerAngles = angles;
				
				dist = Vector3.Distance(Target.position, transform.position);
				// Only a target named "Stool" is sat on, so walking to the door never triggers
				// sit; if another customer claimed the stool first, Target is cleared to search
				// again.
				if(dist < 1){ 
					if(Target.gameObject.name == "Stool"){
						if((Target.GetComponent(typeof(Stool)) as Stool).selected){
							Target = null;
						}else{
							Target.gameObject.SendMessage("sit");
							sit(Target.position);
						}
					}
				}
			}
		}
		// Passing z 12 removes the customer in any state; this is how leaving customers exit
		// through the door.
		if(transform.position.z > 12) {
			RemoveCustomer();
		}
		if(action == 1){
			// E.g. roundTimer 0.5 gives patience 1.5 for a normal customer (strike after about 6.7
			// s) and 2.5 for a devil (4 s); the 3.3 cap keeps the wait at least about 3 s.
			patience = (1 + (LevelManager.roundTimer * devil));
			if(patience > 3.3f) patience = 3.3f;
			drinktime += patience * Time.deltaTime;
			if(drinktime >= 10 && !LevelManager.tutorial){
				LevelManager.strikes++;
				GameObject.FindWithTag("MainCamera").SendMessage("PlayStrikeSound");
				if(devil == 1){
					if(level < 10){
						Leave();
					}else{
						StartCoroutine(PassOut());
					}
				}else{
					if(level < 15){
						Leave();
					}else{
						StartCoroutine(PassOut());
					}
				}
			}
			// After 6.5 of the 10 units a normal customer's body turns redder as a warning; devils
			// are already red.
			if(drinktime >= 6.5 && !LevelManager.tutorial && devil == 1){
				colour.r += 0.5f * Time.deltaTime;
				if(body.renderer.material.color != colour)
					body.renderer.material.color = colour;
			}
		}
		if(action == 2){
			if(drink != null){
				// Drinking takes 5 s for a normal customer and about 1.7 s for a devil.
				drinktime += 1 * devil * Time.deltaTime;
				if(colour.r > 0.016f && devil == 1)
					colour.r -= 0.5f * Time.deltaTime;
				if(body.renderer.material.color != colour && devil == 1)
					body.renderer.material.color = colour;
				if(drinktime >= 5){
					level += 1;
					totaldrinks += 1;
					// Each drink scores 100 times its count, so three drinks give 100+200+300 =
					// 600.
					LevelManager.score += 100 * totaldrinks;
					Destroy(drink);
					// Below the threshold the customer orders again with a fresh timer; at or
					// above it drinktime is not reset, so the wait starts from at least 5 and the
					// next strike leads to PassOut.
					if(level < 10){
						collider.enabled = true;
						animation.Blend("Order");
						action = 1;
						drinktime = 0;
						wantdrink = Random.Range(0, 3);
					}else if (level >= 10 && devil == 1){
						collider.enabled = true;
						animation.Blend("Drunk");
						action = 1;
						// The hat falls off at the second drunk drink (level 12, or 17 for
						// devils).
						if(level == 12 && isHat){
							loseHat();
						}
					}else if (devil > 1 && level < 15){
						collider.enabled = true;
						animation.Blend("Order");
						action = 1;
						drinktime = 0;
						wantdrink = Random.Range(0, 3);
					}else if (devil > 1 && level >= 15){
						collider.enabled = true;
						animation.Blend("Drunk");
						action = 1;
						if(level == 17 && isHat){
							loseHat();
						}
					}
				}
			}else{
				Leave();
			}
		}
	}
	
	/// <summary>
	/// Turns a served bottle into a prop in the hand by stripping its script, physics, collider and
	/// audio, then starts state 2; any bottle is drunk and counted, but the sip animation only
	/// plays when its name matches wantdrink.
	/// </summary>
	public virtual void Drink ( GameObject bot  ){
		drink = bot;
		Destroy(drink.GetComponent("Bottle"));
		Destroy(drink.GetComponent(typeof(Rigidbody)));
		Destroy(drink.GetComponent(typeof(BoxCollider)));
		Destroy(drink.GetComponent(typeof(AudioSource)));
		drink.layer = 11;
		drink.transform.parent = hand.transform;
		drink.transform.position = hand.transform.position;
		Vector3 angles = drink.transform.eulerAngles;
		angles.x = hand.transform.eulerAngles.x;
		drink.transform.eulerAngles = angles;
		angles = drink.transform.eulerAngles;
		angles.y = hand.transform.eulerAngles.y;
		drink.transform.eulerAngles = angles;
		angles = drink.transform.eulerAngles;
		angles.z = hand.transform.eulerAngles.z - 180;
		drink.transform.eulerAngles = angles;
		audio.PlayOneShot(open);
		// The customer's collider stays off while drinking and Update turns it back on when the
		// bottle is finished.
		collider.enabled = false;
		action = 2;
		drinktime = 0;
		if((wantdrink == 0 && drink.name == "GreenBottle") || (wantdrink == 1 && drink.name == "BrownBottle") || (wantdrink == 2 && drink.name == "BlueBottle")){
			//sip
			animation.Play("Drink");
		}

	}
	
	/// <summary>
	/// Frees the stool, switches to state 3 at once so Update stops processing, then after 2
	/// seconds removes the customer; a dropped hat survives because loseHat unparented it.
	/// </summary>
	public virtual IEnumerator PassOut () {
		audio.volume = 0.6f;
		audio.PlayOneShot(slam);
		if(isHat){
			loseHat();
		}
		Target.SendMessage("GetUp");

		collider.enabled = false;
		animation.Play("Passout");
		action = 3;
		yield return new WaitForSeconds(2);
		LevelManager.customers--;
		Destroy(gameObject);
	}
	
	public virtual void  loseHat (){
		hat.transform.parent = null;
		(hat.GetComponent(typeof(Hat)) as Hat).loose = true;
		hat.collider.enabled = true;
		hat.AddComponent(typeof(Rigidbody));
		// Integer ranges give a random sideways push of -100..99 and a mostly backward z push of
		// -200..9.
		hat.rigidbody.AddForce(Random.Range(-100, 100), 30,Random.Range(-200, 10));
		isHat = false;
	}
	
	/// <summary>
	/// Frees the stool and sends the customer walking (state 0) from z 2.7 toward the door, where z
	/// beyond 12 removes it.
	/// </summary>
	public virtual void  Leave (){
		collider.enabled = true;
		Target.SendMessage("GetUp");
		gameObject.AddComponent(typeof(Rigidbody));
		Vector3 angles = transform.eulerAngles;
		angles.y = 0;
		transform.eulerAngles = angles;
		Vector3 position = transform.position;
		position.z = 2.7f;
		transform.position = position;
		
		Target = GameObject.FindWithTag("door").transform;		
		action = 0;
		animation.Blend("Walk");
	}
	
	/// <summary>
	/// Called on reaching a free stool; it drops any Rigidbody added by Leave and seats the
	/// customer one unit below the stool's position, facing the bar.
	/// </summary>
	public virtual void sit ( Vector3 pos  ){
		drinktime = 0;
		action = 1;
		Destroy(rigidbody);
		animation.Stop();
		animation.Blend("Order");
		wantdrink = Random.Range(0, 3);
		transform.position = pos;
		Vector3 position = transform.position;
		position.y = pos.y - 1;
		transform.position = position;
		Vector3 angles = transform.eulerAngles;
		angles.y = 180;
		transform.eulerAngles = angles;
		// At tutorial stage 0.5 the first order is forced to green and the game pauses, which
		// showhide uses to hide renderers.
		if(LevelManager.tutorial && LevelManager.tutStage == 0.5f){
			wantdrink = 0;
			Time.timeScale = 0;
		}
	}
	
	public virtual void  RemoveCustomer (){
		LevelManager.customers--;
		if(isHat){
			Destroy(hat);
		}
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Overrides the drink count, moving the customer toward or past the drunk thresholds.
	/// </summary>
	public virtual void  UpdateLevel ( int lev  ){
		level = lev;
	}}
