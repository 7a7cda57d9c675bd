/*
 * Sets the Animator's Talking bool. Start must cache the Animator before StartTalking or
 * StopTalking runs.
 */
using System;
using UnityEngine;

[Serializable]
public class TalkingChar : MonoBehaviour
{
	internal Animator animator;
	
	public virtual void  Start (){
		animator = this.GetComponent<Animator>();
	}
	
	public virtual void  StartTalking (){
		animator.SetBool("Talking",true);
	}
	
	public virtual void  StopTalking (){
		animator.SetBool("Talking",false);
	}
}
