/*
 * Sets the Animator's LayingDown flag when OnDeserialized is called.
 */
using UnityEngine;
using System;
[System.Serializable]
public class LayDown : MonoBehaviour {
	public virtual void OnDeserialized ()
	{
		((Animator)GetComponent(typeof(Animator))).SetBool("LayingDown", true);
	}
}
