/*
 * Runs a bottle that serves a nearby customer, plays slide, clink and break sounds, and expires.
 * Each frame Update looks for a matching customer, lowers the bottle's remaining life and checks
 * whether it has fallen. A fall starts breakbottle, which adds a strike before the bottle is
 * removed.
 */
using UnityEngine;
using System;

[Serializable]
public class Bottle : MonoBehaviour {
	private float life = 10;
	
	public AudioClip slide = null;
	
	public AudioClip clink = null;
	
	public AudioClip breakglass = null;
	
	private bool alive = true;
	
	public bool slid = false;
	
	public GameObject[] objs = null;
	
	public float dist = 0;
	
	private bool drank = false;
	
	public virtual void  Start () {
		audio.clip = slide;
		// Customers are gathered once, so players spawned later are never served by this bottle.
		objs = GameObject.FindGameObjectsWithTag("Player");
	}
	
	public virtual void  OnGUI () {
	}
	
	public virtual void  Update () {
		foreach (GameObject customer in objs) {
			// Destroyed customers evaluate false and are skipped.
			if (customer && !drank) {
				dist = Vector3.Distance(customer.transform.position, transform.position);
				if (dist <= 3.3f) {
					if (!drank && (customer.GetComponent(typeof(StickMan)) as StickMan).action == 1) {
						// The customer's wantdrink values 0, 1 and 2 match the green, brown and
						// blue bottles. The first match is served and the search stops.
						if ((customer.GetComponent(typeof(StickMan)) as StickMan).wantdrink == 0 && gameObject.name == "GreenBottle" || ((customer.GetComponent(typeof(StickMan)) as StickMan).wantdrink == 1 && gameObject.name == "BrownBottle" || (customer.GetComponent(typeof(StickMan)) as StickMan).wantdrink == 2 && gameObject.name == "BlueBottle")) {
							customer.SendMessage("Drink", gameObject);
							drank = true;
							break;
						}
					}
				}
			}
		}
		if (life > 0) {
			life -= 1 * Time.deltaTime;
		}
		if ((rigidbody.velocity.x >  0 || rigidbody.velocity.x <  0) && !(slid) && (transform.position.y <  - 0.8f) && (transform.position.y >  - 0.9f)) {
			slid = true;
			audio.clip = slide;
			audio.Play();
		}
		// A stopped bottle loses 4 life per second in total, so one that never moves is gone in
		// 2.5 seconds.
		if (rigidbody.velocity.x == 0) {
			life -= 3 * Time.deltaTime;
			slid = false;
			if (audio.isPlaying) {
				audio.Stop();
			}
		}
		if (transform.position.y < -2.5f) {
			if (alive) {
				StartCoroutine(breakbottle());
			}
		}
		if (life <= 0) {
			if (alive) {
				alive = false;
				Destroy(gameObject);
			}
		}
	}
	
	public virtual System.Collections.IEnumerator breakbottle() {
		// Clearing alive at once stops this coroutine from restarting and blocks the life-based
		// Destroy while it runs.
		alive = false;
		audio.PlayOneShot(breakglass);
		Vector3 pos = transform.position;
		pos.y = -3.5f;
		transform.position = pos;
		yield return new WaitForSeconds(1);
		LevelManager.strikes += 1;
		GameObject.FindWithTag("MainCamera").SendMessage("PlayStrikeSound");
		yield return new WaitForSeconds(1);
		Destroy(gameObject);
	}
	
	public virtual void  OnCollisionEnter () {
		if (transform.position.y > -1 && alive && audio.enabled) {
			audio.PlayOneShot(clink);
		}
	}
}
