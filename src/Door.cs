/*
 * Plays the door sound on collision unless it is already playing.
 */
using UnityEngine;
using System;

[Serializable]
public class Door : MonoBehaviour {
	public AudioClip door = null;
	
	public virtual void  Start () {
		audio.clip = door;
	}
	
	public virtual void  OnCollisionEnter () {
		if (!audio.isPlaying) {
			audio.Play();
		}
	}
}
