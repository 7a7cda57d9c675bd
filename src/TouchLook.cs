/*
 * Turns this object by dragging the first touch, unless touches are stopped or the game is paused.
 * Turn speed is scaled by sensitivity and inversion read from PlayerPrefs. The first two moved
 * frames of a drag are skipped. From the sixth, the static rotatingCamera flag is raised for other
 * scripts. Lifting every touch resets both the counter and the flag. After each turn, pitch is
 * clamped and roll zeroed.
 */
using System;
using UnityEngine;

[Serializable]
public class TouchLook : MonoBehaviour
{
	public float sensitivityX=30;
	
	public float sensitivityY=20;
	
	public bool invertX=true;
	
	public bool invertY;
	
	[NonSerialized]
	public static bool rotatingCamera;
	
	[NonSerialized]
	public static bool endGame;
	
	private int moveCounter;
	
	public virtual void  Start (){
		ReLoadLookS();
	}
	
	public virtual void  OnDeserialized (){
		CameraMatch.miscStopTouches=false;
	}
	
	public virtual void  ReLoadLookS (){
		// Inspector values are overwritten: the base of 20 times LookSens, which defaults to 0.5,
		// gives 10.
		sensitivityX=20;
		sensitivityY=20;
		sensitivityX*=PlayerPrefs.GetFloat("LookSens", .5f);
		sensitivityY*=PlayerPrefs.GetFloat("LookSens", .5f);
		int savedInvertX = PlayerPrefs.GetInt("InvertX", 1);
		int savedInvertY = PlayerPrefs.GetInt("InvertY", 0);
		if(savedInvertX==1){
			invertX=true;
		}else{
			invertX=false;
		}
		if(savedInvertY==1){
			invertY=true;
		}else{
			invertY=false;
		}
	}

	public virtual void  Update (){
		
		
		if(CameraMatch.miscStopTouches || ToggleMenu.paused){
			return;
		}
		if (TouchLook.endGame){
			rotatingCamera=false;
		}else{
			if(Input.touches.Length>0){
				if(Input.touches[0].phase==TouchPhase.Moved){
					moveCounter++;
					if(moveCounter>5)
						rotatingCamera=true;
					// Counts 1 and 2 return here; turning begins on the third moved frame.
					if(moveCounter<3)
						return;
					float mx = Input.touches[0].deltaPosition.x*sensitivityX*Time.deltaTime;
					// Without inversion the sign flips, so a rightward drag turns the other way.
					mx=(!invertX ? mx*-1 : mx);
					float my = Input.touches[0].deltaPosition.y*sensitivityY*Time.deltaTime;
					my=(!invertY ? my*-1 : my);
					this.transform.localEulerAngles=this.transform.localEulerAngles+new Vector3(my,mx,0);
					// Euler x runs 0 to 360. Values from 250 to 300 are pulled to 300, limiting
					// upward pitch to 60 degrees. Values from 70 to 91 are pulled to 70, limiting
					// downward pitch.
					if(this.transform.eulerAngles.x>250 && this.transform.eulerAngles.x<300){
						Vector3 tmpUp = this.transform.eulerAngles;
						tmpUp.x=300;
						this.transform.eulerAngles=tmpUp;
					}
					if(this.transform.eulerAngles.x>70 && this.transform.eulerAngles.x<91){
						Vector3 tmpDown = this.transform.eulerAngles;
						tmpDown.x=70;
						this.transform.eulerAngles=tmpDown;
					}
					
					Vector3 tmp = this.transform.eulerAngles;
					tmp.z=0;
					this.transform.eulerAngles=tmp;
				}
			} else {
				rotatingCamera=false;
				moveCounter=0;
			}
		}
	}
}
