/*
 * Toggles travel-point markers when its GUI texture is tapped. A tap first raises the shared
 * movementStopped flag for 0.3 seconds. Then AddTPs spawns a marker under each nearby TravelPoint
 * object, or RemoveTPs destroys all highlight objects. TurnOffCheck and TurnOnCheck let callers
 * hide the markers and later restore them only if they were showing.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Compass1 : MonoBehaviour {

	/// <summary>
	/// Shared flag that is true for 0.3 seconds after each compass tap.
	/// </summary>
	[System.NonSerialized]
	public static bool movementStopped = false;

	public bool tpIsOn = false;
	public GameObject travelPoint;

	private bool turnTPbackOn;

	public void Start(){
		tpIsOn = false;
		turnTPbackOn = false;
	}

	public void Update () {

		if(CameraMatch.matchIsOn){
			return;
		}
		
		if(InvXGUI.iGUIxShowing){
			return;
		}

		if(Inventory.inventoryToggled){
			return;
		}
		
		if(CameraMatch.miscStopTouches){
			return;
		}
		
		if(LevelStartCutscene.disableTouches){
			return;
		}

		if(Tutorial.TutorialIsOn){
			return;
		}
		
		if(ToggleMenu.paused){
			return;
		}

		if (Input.touchCount > 0) {
			Touch touch = Input.touches[0];
			// Only the first touch is checked, and only when it begins on this enabled texture
			// with no conversation running.
			if(touch.phase == TouchPhase.Began && GetComponent<GUITexture>().HitTest(touch.position) && !Conversation.theresAConvoOn && GetComponent<GUITexture>().enabled && !CameraMatch.miscStopTouches){
				StartCoroutine(StopMovement());
				if(tpIsOn){
					RemoveTPs();
				} else {
					AddTPs();
				}
			}
		}
		
	 } 
	 
	public IEnumerator StopMovement(){
		movementStopped = true;
		yield return new WaitForSeconds(0.3f);
		movementStopped = false;
	}
	 
	/// <summary>
	/// Remembers that markers were showing before removing them, so the next TurnOnCheck restores
	/// them once.
	/// </summary>
	public void TurnOffCheck(){
		if(tpIsOn){
			turnTPbackOn = true;
		}
		RemoveTPs();
	}

	public void TurnOnCheck(){
		if(turnTPbackOn){
			turnTPbackOn = false;
			AddTPs();
		}
	}

	public void AddTPs(){

		tpIsOn = true;
		
		GameObject[] travelPoints = GameObject.FindGameObjectsWithTag("TravelPoint");
		Debug.Log(travelPoints.Length);
		
		Vector3 actionPosition;
		
		if(Camera.main){
			actionPosition = Camera.main.transform.position;
		} else {
			return;
		}
		
		foreach (GameObject travelLocation in travelPoints){
			Vector3 directionToTarget = travelLocation.transform.position - actionPosition;
			float distance = directionToTarget.magnitude;
			Debug.Log(distance);
			// Markers go only on points strictly between 3 and 30 units from the main camera. A
			// point 10 units away gets one; a point 2 or 30 units away does not.
			if(distance < 30 && distance > 3){
				GameObject travelPointIcon = (GameObject)Instantiate(travelPoint, travelLocation.transform.position, travelLocation.transform.rotation); 
				travelPointIcon.transform.parent = travelLocation.transform;
				Vector3 scale = travelPointIcon.transform.localScale;
				scale.x = 1;
				travelPointIcon.transform.localScale = scale;
				scale = travelPointIcon.transform.localScale;
				scale.y = 1;
				travelPointIcon.transform.localScale = scale;
				scale = travelPointIcon.transform.localScale;
				scale.z = 1;
				travelPointIcon.transform.localScale = scale;
			}
		}
			
	}

	public void RemoveTPs(){
		tpIsOn = false;
		GameObject[] tps = GameObject.FindGameObjectsWithTag("TravelPointHighlight");
		Debug.Log(tps.Length);
		for(int i = 0; i<tps.Length; i++){
			Destroy(tps[i].gameObject);
		}
	}
}
