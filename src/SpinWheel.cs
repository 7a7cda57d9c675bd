/*
 * Each wheel turns when a touch ends on its own collider: a ray of up to 5 units from the main
 * camera must hit a collider whose name matches this one, and the wheel then plays its sound,
 * rotates 36 degrees on x and advances its count. CheckForWin then compares the count and target
 * of each of the four linked wheels. When all four match, it clears the static spinWheel flag,
 * plays the puzzle sound, disables the four colliders so taps stop registering, and starts a
 * conversation.
 */
using System;
using UnityEngine;

[Serializable]
public class SpinWheel : MonoBehaviour
{
	[NonSerialized]
	public static bool spinWheel;
	
	private RaycastHit hit;
	public int countOfSpins;
	public int numOfSpinsForWin;
	
	public GameObject number5;
	public GameObject number6;
	public GameObject number7;
	public GameObject number8;
	
	public virtual void  Update (){
		foreach(Touch touch in Input.touches){
			if (touch.phase == TouchPhase.Ended) {
				Ray ray=Camera.main.ScreenPointToRay(touch.position);
				if (Physics.Raycast(ray, out hit, 5)){
					if(this.GetComponent<Collider>().name==hit.collider.name){
						this.GetComponent<AudioSource>().Play();					
						this.transform.Rotate(36,0,0);
						countOfSpins++;
						// The count stays in 0 to 9, so ten taps of 36 degrees make a full 360
						// turn. For example, from 9 a tap gives 10, which wraps back to 0.
						if(countOfSpins>9)
							countOfSpins=0;
						CheckForWin();
					}
				}
			}
		}
	}
	
	public virtual void  CheckForWin (){
		if(number8.GetComponent<SpinWheel>().countOfSpins!=number8.GetComponent<SpinWheel>().numOfSpinsForWin)
			return;
		if(number5.GetComponent<SpinWheel>().countOfSpins!=number5.GetComponent<SpinWheel>().numOfSpinsForWin)
			return;
		if(number6.GetComponent<SpinWheel>().countOfSpins!=number6.GetComponent<SpinWheel>().numOfSpinsForWin)
			return;
		if(number7.GetComponent<SpinWheel>().countOfSpins!=number7.GetComponent<SpinWheel>().numOfSpinsForWin)
			return;
		
		SpinWheel.spinWheel=false;
			
		GameObject.Find("Zodiac_Numbers_Puzzle").GetComponent<AudioSource>().Play();
		
		number8.GetComponent<Collider>().enabled=false;
		number5.GetComponent<Collider>().enabled=false;
		number6.GetComponent<Collider>().enabled=false;
		number7.GetComponent<Collider>().enabled=false;
		GameObject.Find("ConvoOpenTreasureRoom").GetComponent<Conversation>().startConvo=true;
	}
}
