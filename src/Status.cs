/*
 * Each time this is enabled, shows the GUITexture on each linked object whose matching Profile
 * flag is false.
 */
using System;
using UnityEngine;

[Serializable]
public class Status : MonoBehaviour
{
	public GameObject m;
	
	public GameObject k;
	
	public GameObject j;
	
	public GameObject r;
	
	public GameObject l;
	
	public virtual void  OnEnable (){
		UpdateStatus();
	}
	
	/// <summary>
	/// Only turns textures on and never off, so a texture shown on one enable stays shown on later
	/// ones.
	/// </summary>
	public virtual void  UpdateStatus (){
		if(Profile.mAlive==false)
			m.GetComponent<GUITexture>().enabled = true;
		if(Profile.kAlive==false)
			k.GetComponent<GUITexture>().enabled = true;
		if(Profile.jAlive==false)
			j.GetComponent<GUITexture>().enabled = true;
		if(Profile.rAlive==false)
			r.GetComponent<GUITexture>().enabled = true;
		if(Profile.lAlive==false)
			l.GetComponent<GUITexture>().enabled = true;
	}
}
