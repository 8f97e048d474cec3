/*
 * Plays looping background music: when nothing is playing and LevelManager.playmusic is on, it
 * unloads the old clip, loads one of two tracks at random, and stops playback when music is off.
 */
using System;
using UnityEngine;

[Serializable]
public class Piano : MonoBehaviour
{
	public virtual void Start()
	{
		audio.loop = true;
		audio.volume = 0.6f;
	}

	public virtual void Update()
	{
		if (!audio.isPlaying)
		if (LevelManager.playmusic)
		{
			if (audio.clip) Resources.UnloadAsset(audio.clip);
			int track = UnityEngine.Random.Range(1, 3);
			if (track == 1) audio.clip = (AudioClip) Resources.Load("Music/saloon2");
			if (track == 2) audio.clip = (AudioClip) Resources.Load("Music/saloon3");
			audio.Play();
		}
		if (audio.isPlaying)
		if (!LevelManager.playmusic) audio.Stop();
	}
}
