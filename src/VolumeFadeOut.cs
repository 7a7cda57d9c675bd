/*
 * Once the static fadeOutMusic flag is set, lowers this AudioSource's volume from 1 by 0.9 per
 * second. The fade stops once the volume is no longer above 0.05.
 */
using System;
using UnityEngine;

[Serializable]
public class VolumeFadeOut : MonoBehaviour
{
	private float audio1Volume;
	
	[NonSerialized]
	public static bool fadeOutMusic;
	
	public virtual void  Update (){
		if(!fadeOutMusic)
			return;
		FadeMusicOut();
	}
	
	public virtual void  FadeMusicOut (){
		if(audio1Volume>0.05f){
			audio1Volume=audio1Volume-0.9f*Time.deltaTime;
			this.GetComponent<AudioSource>().volume=audio1Volume;
		}
	}
	
	public VolumeFadeOut (){
		audio1Volume=1;
	}

}
