/*
 * Plays a character's death when JasonDeath is called: sets the Animator's Dead flag, swaps a
 * texture, shows a blood pool and starts a conversation.
 */
using UnityEngine;
using System;
[System.Serializable]
public class JasonDeathEvent : MonoBehaviour {
	public GameObject jasonBloody;
	public Texture2D newTexture;
	public GameObject bloodPool;
	public GameObject jTops;
	public GameObject jasonDeadConvo; 
	public virtual void JasonDeath ()
	{
		((Animator)jasonBloody.GetComponent(typeof(Animator))).SetBool("Dead", true);
		jTops.GetComponent<Renderer>().material.mainTexture = newTexture;
		bloodPool.SetActive(true);
		((Conversation)jasonDeadConvo.GetComponent(typeof(Conversation))).startConvo = true;
	}
}
