/*
 * Gives spawned hats and balloons their random looks and handles loose ones. Start colours or
 * rotates each clone according to its name, and balloons start out loose. Each frame, a loose hat
 * asks the object tagged MainCamera to complete that hat's achievement. A loose hat is destroyed
 * after 30 seconds or when it falls below -2.5.
 */
using UnityEngine;
using System;

[Serializable]
public class Hat : MonoBehaviour {
	public bool loose = false;
	
	private float life = 30;
	
	public virtual void  Start () {
		// Each selected material gets a random opaque colour, with every channel between 0 and 1.
		if (gameObject.name == "Sunglasses(Clone)") {
			transform.Find("Sunglasses").renderer.materials[0].color = new Vector4(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1);
			transform.Find("Sunglasses").renderer.materials[2].color = new Vector4(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1);
		}
		if (gameObject.name == "flethat(Clone)") {
			transform.Find("flethat").renderer.materials[0].color = new Vector4(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1);
		}
		if (gameObject.name == "CowboyHat(Clone)") {
			transform.Find("cowboyhat").renderer.materials[1].color = new Vector4(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1);
		}
		if (gameObject.name == "Sombrero(Clone)") {
			Vector3 angles = transform.Find("sombrero").eulerAngles;
			// The integer overload of Random.Range gives whole degrees from 0 to 359.
			angles.y = UnityEngine.Random.Range(0, 360);
			transform.Find("sombrero").eulerAngles = angles;
		}
		// Balloons get a random rotation and a random colour, and are marked loose so that their
		// life countdown runs. Their name matches no hat below, so they never unlock an
		// achievement.
		if (gameObject.name == "balloon(Clone)") {
			Vector3 angles = transform.eulerAngles;
			angles.x = UnityEngine.Random.Range(0, 360);
			transform.eulerAngles = angles;
			angles = transform.eulerAngles;
			angles.y = UnityEngine.Random.Range(0, 360);
			transform.eulerAngles = angles;
			angles = transform.eulerAngles;
			angles.z = UnityEngine.Random.Range(0, 360);
			transform.eulerAngles = angles;
			loose = true;
			transform.Find("balloon").renderer.material.color = new Vector4(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1);
		}
	}
	
	public virtual void  Update () {
		if (loose) {
			// SendMessage runs complete before it returns, and complete sets the matching flag, so
			// each unlock is sent once. While a banner is showing, the request waits and is
			// retried on a later frame.
			if (gameObject.name == "CowboyHat(Clone)" && !Achievements.Hat1 && !Achievements.dispachmnt) {
				GameObject.FindWithTag("MainCamera").SendMessage("complete", "hat1");
			}
			if (gameObject.name == "flethat(Clone)" && !Achievements.Hat2 && !Achievements.dispachmnt) {
				GameObject.FindWithTag("MainCamera").SendMessage("complete", "hat2");
			}
			if (gameObject.name == "helemet(Clone)" && !Achievements.Hat3 && !Achievements.dispachmnt) {
				GameObject.FindWithTag("MainCamera").SendMessage("complete", "hat3");
			}
			if (gameObject.name == "horns(Clone)" && !Achievements.Hat4 && !Achievements.dispachmnt) {
				GameObject.FindWithTag("MainCamera").SendMessage("complete", "hat4");
			}
			if (gameObject.name == "PilotHat(Clone)" && !Achievements.Hat5 && !Achievements.dispachmnt) {
				GameObject.FindWithTag("MainCamera").SendMessage("complete", "hat5");
			}
			if (gameObject.name == "Sombrero(Clone)" && !Achievements.Hat6 && !Achievements.dispachmnt) {
				GameObject.FindWithTag("MainCamera").SendMessage("complete", "hat6");
			}
			if (gameObject.name == "StrawHat(Clone)" && !Achievements.Hat7 && !Achievements.dispachmnt) {
				GameObject.FindWithTag("MainCamera").SendMessage("complete", "hat7");
			}
			if (gameObject.name == "Sunglasses(Clone)" && !Achievements.Hat8 && !Achievements.dispachmnt) {
				GameObject.FindWithTag("MainCamera").SendMessage("complete", "hat8");
			}
			if (gameObject.name == "TopHat(Clone)" && !Achievements.Hat9 && !Achievements.dispachmnt) {
				GameObject.FindWithTag("MainCamera").SendMessage("complete", "hat9");
			}
			if (gameObject.name == "spacehelmet(Clone)" && !Achievements.Hat10 && !Achievements.dispachmnt) {
				GameObject.FindWithTag("MainCamera").SendMessage("complete", "hat10");
			}
		}
		// Only loose hats are removed by falling; a hat that is not loose is not affected by this
		// check.
		if (transform.position.y < -2.5f) {
			if (loose) {
				RemoveHat();
			}
		}
		if (loose) {
			// The 30-second countdown only runs while a hat is loose.
			life -= 1 * Time.deltaTime;
			if (life <= 0) {
				RemoveHat();
			}
		}
	}
	
	public virtual void  RemoveHat () {
		Destroy(gameObject);
	}
}
