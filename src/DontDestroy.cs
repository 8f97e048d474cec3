/*
 * Keeps the object across scene loads.
 */
using UnityEngine;
using System;

[Serializable]
public class DontDestroy : MonoBehaviour {
	public virtual void  Start () {
		DontDestroyOnLoad(this);
	}
	
	public virtual void  Update () {
	}
}
