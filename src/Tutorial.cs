/*
 * Shows a tutorial panel that closes when a touch ends on its texture. Touches in the first second
 * after start are ignored. Closing hides the texture at once, then after 0.2 seconds clears
 * TutorialIsOn, deactivates the blocker and this object, and re-allows touches.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Tutorial : MonoBehaviour
{
	private bool notYet=true;
	
	public GameObject blocker;
	
	[NonSerialized]
	public static bool TutorialIsOn;
	
	public virtual void  Start (){
		StartCoroutine( WaitASec());
	}
	
	public virtual IEnumerator  WaitASec (){

		yield return new WaitForSeconds (1);
		notYet=false;
	}
	
	public virtual IEnumerator  CloseTut (){
		this.GetComponent<GUITexture>().enabled=false;
		yield return new WaitForSeconds (.2f);
		TutorialIsOn=false;
		blocker.SetActive(false);
		this.gameObject.SetActive(false);
		CameraMatch.miscStopTouches=false;
	}

	public virtual void  Update (){
		
		if(notYet)
			return;
		if(Input.touchCount>0){
			Touch touch = Input.touches[0];
			if(touch.phase == TouchPhase.Ended){
				if(this.gameObject.GetComponent<GUITexture>().HitTest(touch.position) && this.gameObject.GetComponent<GUITexture>().enabled){
					StartCoroutine(CloseTut());
				}
			}
		}
	}
}
