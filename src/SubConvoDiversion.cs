/*
 * Caches the GameObject's name at Start and offers WaitTimer, which keeps imBusy true for waitTime
 * seconds; ConvoSubDoSomething is the message sent by conversation "d" lines.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SubConvoDiversion : MonoBehaviour {
	
	string thisGO;
	bool imBusy;
	
	public static bool startDiversion;
	
	public GameObject setActiveRecur;
	public GameObject setActiveRecurToo;
	public GameObject setActiveRecurThree;
	public AudioClip fxSoundSub;

	void Start () {
		thisGO = gameObject.name;

	}
	
	public void ConvoSubDoSomething () {
	

	}
	
	public IEnumerator WaitTimer (float waitTime) {
		
		imBusy = true;
		yield return new WaitForSeconds(waitTime);
		imBusy = false;
	}

	
}
