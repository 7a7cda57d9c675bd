/*
 * Opens the inventory view when the iGUI button is tapped, switching from the main camera to the
 * inventory camera. Update ignores taps while any overlay, pause, cutscene, tutorial, camera match
 * or post-tap delay is active. On a valid tap it has GetItem place the item objects before the
 * view is shown. Start also creates the persistent DONTDESTROY object if none exists.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Inventory : MonoBehaviour
{
	internal Camera cameraPlayer;
	public Camera cameraInventory;
	
	public static bool inventoryToggled;
	
	public GUITexture iGUI;
	
	private GameObject getItemScript;
	
	GameObject myObject;
	
	public Transform dontDestroy;
	
	bool GUIFlag;
	
	public static bool invOnDelay;
	
	public GUITexture iGUIx;

	public virtual void Start () {
		
		getItemScript = GameObject.Find("InventoryCamera");
		cameraPlayer = Camera.main;
		iGUIx = GameObject.Find("iInvX").GetComponent<GUITexture>();
		myObject = GameObject.Find("DONTDESTROY");
		
		if (myObject == null) {
			
			Transform newObject = Instantiate (dontDestroy);
	    	newObject.name = "DONTDESTROY";
            
        }
		
	}
	
	public virtual void Update () {

		// invOnDelay is static, so a delay started by any instance blocks every one for 0.3
		// seconds.
		if (invOnDelay) return;
		
		if (GUIFlag) {
		
			GUIFlag = false;
			
			return;
		
		}
		
		if (InvXGUI.iGUIxShowing) return;
		
		if (Profile.iStatusOn) {
			
			return;
			
		}
		
		if (CameraMatch.miscStopTouches) return;

		if (LevelStartCutscene.disableTouches) return;
		
		if (ToggleMenu.paused) return;
		
		if (CameraMatch.matchIsOn) return;
		
		if (Tutorial.TutorialIsOn) return;
		
		Touch touch;
		if (Input.touchCount > 0)
		{
			touch = Input.touches[0];

           	if ((touch.phase == TouchPhase.Ended) && (iGUI.HitTest(touch.position)) && (!inventoryToggled) && (!Conversation.theresAConvoOn) && (iGUI.enabled) && (!CameraMatch.miscStopTouches)) {

				iGUI.GetComponent<AudioSource>().Play();
				
				StartCoroutine(InvOnDelay());
				
				getItemScript.SendMessage("UpdateInventory");
							
				iGUIx.enabled = true;
			
				cameraPlayer.enabled = false;
				cameraInventory.enabled = true;

				// GetItem.Update checks this flag and stops handling scene taps while it is set.
				inventoryToggled = true;
			
				print ("Inv Opened");
				
			}
			
		}
	
	}
	
	public virtual IEnumerator InvOnDelay() {
	
		invOnDelay = true;
		
		yield return new WaitForSeconds(0.3f);
		
		invOnDelay = false;
	
	}

}
