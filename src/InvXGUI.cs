/*
 * While iGUIxShowing is set, a tap ending on the iGUIx texture switches the Player's HUD back with
 * GUIxOff and GUIOn and starts the inventory camera's InvOnDelay. If the status screen is up, it
 * is also deactivated and Profile.iStatusOn is cleared.
 */
using UnityEngine;

[System.Serializable]
public class InvXGUI : MonoBehaviour
{
	public GUITexture iGUIx;
	
	public static bool iGUIxShowing;
	
	internal GameObject cameraMatch;
	
	public GameObject invCam;
	
	public virtual void Start () {
	
		cameraMatch = GameObject.Find("Player");
		
		invCam = GameObject.Find("InventoryCamera");
		
	}

	public virtual void Update () {
		
		
		
		if (!iGUIxShowing) {
		
			return;
		
		}
	Touch touch;
		if (Input.touchCount > 0)
		{
			// Only the first touch is checked.
			touch = Input.touches[0];
			
           	if ((touch.phase == TouchPhase.Ended) && (iGUIx.HitTest(touch.position)) && (iGUIx.enabled)) {
				
				if (Profile.iStatusOn) {
					
					cameraMatch.SendMessage("GUIxOff");
					cameraMatch.SendMessage("GUIOn");
				
					GameObject.Find("iStatus").SetActive(false);
				
					invCam.SendMessage("InvOnDelay");
				
					Profile.iStatusOn = false;
					
					return;
					
				}
				
				invCam.SendMessage("InvOnDelay");
			
				ItemSelect.showItemName = false;
				
				cameraMatch.SendMessage("GUIxOff");
				cameraMatch.SendMessage("GUIOn");
				
			}
			
		}
		 
	}
}
