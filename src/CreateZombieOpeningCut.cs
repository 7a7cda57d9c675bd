/*
 * Activates the zombie and its camera objects 16 seconds after Start, through a coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CreateZombieOpeningCut : MonoBehaviour {
	
	public GameObject zom; 
	public GameObject zomCam;

	// Use this for initialization
	void Start () {
	
		StartCoroutine(CreateZom());
		
	}
	
	public IEnumerator CreateZom() {
		yield return new WaitForSeconds(16);
		zom.SetActive(true);
		zomCam.SetActive(true);
	}
	


}
