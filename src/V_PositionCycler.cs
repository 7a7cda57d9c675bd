/*
 * Moves this object up and down around its starting height.
 */
using System;
using UnityEngine;

[Serializable]
public class V_PositionCycler : MonoBehaviour
{
	public float upRange=1;
	
	public float downRange=1;
	
	public float speed=0.2f;
	
	private float yPos;
	
	private float upPos;
	
	private float downPos;
	
	public virtual void  Start (){
		yPos=this.transform.position.y;
	}
	
	public virtual void  FixedUpdate (){
		upPos=yPos+upRange;
		downPos=yPos-downRange;
		// scalar goes from 1 to 0 and back once every 1/speed seconds, which is 5 seconds at 0.2.
		// At time 0 it equals 1, placing the object at yPos+upRange.
		float scalar = Mathf.Cos(Time.time*speed*2*Mathf.PI)*0.5f+0.5f;
		float newY = upPos*scalar+downPos*(1-scalar);
		Vector3 tmp = this.transform.position;
		tmp.y=newY;
		this.transform.position=tmp;
	}

}
