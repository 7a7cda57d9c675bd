/*
 * Handles taps on the 3D scene and keeps the item list they build. Update skips taps while any
 * menu, conversation, camera match or inventory view is up. Otherwise it raycasts each finished
 * touch and acts on the hit object's tag. OnGUI shows the resulting description, and EndGUI hides
 * it after a time based on its length. Every add or remove is reported to the DONTDESTROY object,
 * which saves the list per profile.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GetItem : MonoBehaviour
{
	internal ArrayList myInventory;
	public AudioClip fxGotItem;
	internal GameObject player;
	
	string desc;
	RaycastHit hit;
	
	public static bool showObjectDescription;
	
	bool endGui;
	
	private int stringLength;
	
	bool success;
	
	bool itemUseDelay;

	float gridX;
	float gridY;
	
	public GameObject dontDestroy;
	
	GameObject myObject;
	
	internal GameObject cameraMatch;

	[DoNotSerialize]
	public static int GetItemEnd;
	
	[DoNotSerialize]
	public static int InvItemDescEnd;
	
	bool menuFlag;
	
	bool jFlag;
	
	public GetItem() {
		
		myInventory = new ArrayList();
		endGui = true;
		defaultResolutionHeight = 720;
		
		//This is the default size. We change it to fit the screen size
		defaultFontSizeBox = 40;
		
	}
	
	public virtual void Awake () {
		
		// Creates the persistent DONTDESTROY object from the prefab only when no scene has made
		// one yet.
		myObject = GameObject.Find("DONTDESTROY");
		
		if (myObject == null) {
			
			GameObject newObject = Instantiate (dontDestroy);
	    	newObject.name = "DONTDESTROY";
            
        }
        
        // We use this to make the box the same size for all android screens
        screenWidth = Screen.width;
		screenHeight = Screen.height;
        	
	}
	
	public virtual void Start () {
	
		GetItemEnd = 0;
		
		InvItemDescEnd = 0;
	
    	player = GameObject.Find("Player");
    	
    	dontDestroy = GameObject.Find("DONTDESTROY");
    	
    	// Refills myInventory from the saved string; ParseInventory waits one second before doing
    	// so.
    	dontDestroy.SendMessage("ParseInventory");
    	
    	cameraMatch = Camera.main.gameObject;
	}
	
	public virtual void Update () {
		
	
		if (Inventory.inventoryToggled) {
			
			showObjectDescription = false;
			
			return;
		
		}
		
		if (Profile.iStatusOn) {
			
			return;
			
		}
		
		if (ItemSelect.showItemName) return;
		
		if (CameraMatch.matchIsOn) return;
		
		if (Conversation.theresAConvoOn) return;
		
		if (ToggleMenu.paused) {
		
			menuFlag = true;
			
			return;
			
		}
		
	  	if (TouchLook.rotatingCamera) return;
	  	
	  	// Swallows the first unpaused frame after the menu closes, so a tap ending on that frame
	  	// is not handled as a scene tap.
	  	if (menuFlag) {
	  
	  		menuFlag = false;
	  		
	  		return;
	  	
	  	}
	  	
	  	foreach (Touch touch in Input.touches) {
	  	
	  		if (touch.phase == TouchPhase.Ended) {
	  		
			 // Taps ending on the menu or inventory buttons are ignored. Starting ItemDelay sets
			 // itemUseDelay at once, so later touches in the same frame are ignored too.
			 if ((!itemUseDelay) && (!iMenu.HitTest(touch.position)) && (!iInv.HitTest(touch.position)) && (!CameraMatch.miscStopTouches)) {
					
					Ray ray = Camera.main.ScreenPointToRay(touch.position);
					
		    		// Only objects within 4 units of the camera respond.
		    		if (Physics.Raycast(ray, out hit, 4)) {
		    			
		   				if (hit.transform.CompareTag("Item")) {
			   	
			   				StartCoroutine(ItemDelay());			   	
			   	
			   				AddToInventory(hit.transform.name);
								
							cameraMatch.GetComponent<AudioSource>().PlayOneShot(fxGotItem);
			   	
			   				desc = ((ObjectDescription)hit.transform.GetComponent(typeof(ObjectDescription))).objectDescription;
			   		
			   				showObjectDescription = true;
		   				
		   					endGui = true;
		   					
		   					// Picked items are moved far outside the scene rather than destroyed.
		   					hit.transform.position = new Vector3(-300, -300, -300);
		   				
						}
						
						if (hit.transform.CompareTag("ItemUse")) {
			   				
			   				StartCoroutine(ItemDelay());
			   				
			   				success = ((ObjectDescription)hit.transform.GetComponent(typeof(ObjectDescription))).objectSuccess;
			   				
			   				if (success) {
			   				
				   				desc = ((ObjectDescription)hit.transform.GetComponent(typeof(ObjectDescription))).objectSuccessDescription;
			   		
				   				showObjectDescription = true;
			   				
			   					endGui = true;
			   				
		   					}
		   					
		   					else {
		   					desc = ((ObjectDescription)hit.transform.GetComponent(typeof(ObjectDescription))).objectDescription;
			   		
			   					showObjectDescription = true;
		   				
		   						endGui = true;
		   					}
						}
		   				
		   				if (hit.transform.CompareTag("ActionObject")) {
			   				
			   				StartCoroutine(ItemDelay());
			   				
			   				success = ((ObjectDescription)hit.transform.GetComponent(typeof(ObjectDescription))).objectSuccess;
							
							if (success) {
								
								desc = ((ObjectDescription)hit.transform.GetComponent(typeof(ObjectDescription))).objectSuccessDescription;
			   		
				   				showObjectDescription = true;
			   				
			   					endGui = true;
			   					
		   					}
		   					
		   					else {
		   					
		   						desc = ((ObjectDescription)hit.transform.GetComponent(typeof(ObjectDescription))).objectDescription;
			   		
			   					showObjectDescription = true;
		   				
		   						endGui = true;
			   					// An ActionObject acts only when objectSuccess is false; on
			   					// success it just shows objectSuccessDescription.
			   					hit.transform.SendMessage("DoSomething");
		   					}
						}
		   				
		   				if (hit.transform.CompareTag("NoMsgDoSomething")) {
			   				
			   				StartCoroutine(ItemDelay());
							
							hit.transform.SendMessage("DoSomething");
								
						}
		   	
		   			}
		   	
		   		}
		   	
			}
			
	  }
	}
	
	public virtual void OnGUI() {
	
		if (!showObjectDescription) return;
	
		// Pausing or starting a load hides the box at once. The timer count is reset only for a
		// load, because EndGUI stops counting down once loading starts.
		if (ToggleMenu.paused || LoadingProgress.loadIsStarting) {
			
			showObjectDescription = false;
			endGui = true;
			
			if (!ToggleMenu.paused) {
			
				GetItemEnd = 0;
			
			}
			
			return;
			
		}

		if (showObjectDescription) {
				
			GUI.skin = customSkin;
				
			// Scales the font with screen height: on a 1080-pixel screen, 1080 / 720 * 40 gives
			// 60.
			GUI.skin.box.fontSize = (int)((screenHeight / defaultResolutionHeight) * defaultFontSizeBox);
			
			// The box spans the middle three fifths of the width and starts at 80% of the screen
			// height.
			GUI.Box(new Rect(screenWidth/5,screenHeight*0.80f,screenWidth-(screenWidth/5)*2,screenHeight/6.5f),desc);

        }
		   		
		// endGui is set with each new description, so each one starts exactly one EndGUI timer.
		if (endGui) {
				
			StartCoroutine(EndGUI());
				
			endGui = false;
				
		}
		   	
	}
	
	public virtual IEnumerator EndGUI () {
	
		// GetItemEnd counts running timers. Only the last one to finish hides the box, so a quick
		// second pickup keeps its text up for its full time.
		GetItemEnd += 1;
	
		float timerAdjust;
		
		stringLength = desc.Length;
		
		// Longer text stays up longer: 50 characters give 50/20 - 1.5 = 1, so 4 seconds, while 30
		// characters or fewer give the base 3 seconds.
		timerAdjust = stringLength / 20f - 1.5f;
		
		if (timerAdjust < 0) {
	
			timerAdjust = 0;
	
		}
	
		yield return new WaitForSeconds(3 + timerAdjust);
	
		if (LoadingProgress.loadIsStarting) {
			
			yield break;
		}
		
		GetItemEnd -= 1;
		
		if (GetItemEnd == 0) {
		
			showObjectDescription = false;
			endGui = true;
		
		}

	}
	
	public virtual void AddToInventory(string item) {
		
		myInventory.Add(item);
		
		// InvUpdated re-serializes the whole list and stores it under the current profile.
		dontDestroy.SendMessage("InvUpdated");
	}
	
	public virtual void RemoveFromInventory(string item) {
		
		myInventory.Remove(item);

		dontDestroy.SendMessage("InvUpdated");
	}
	
	public virtual IEnumerator ItemDelay () {
		
		itemUseDelay = true;
		
		yield return new WaitForSeconds(0.2f);
		
		itemUseDelay = false;
		
	}
	
	public virtual void UpdateInventory() {
	
		gridX = -2.63f;
	
		gridY = -97.5f;
		
		// Places objects named item + "_Inv" in columns of three, 2.5 units apart vertically:
		// indices 0-2 at x -2.63, 3-5 at 0, and 6 onward at 2.63.
		for (int i = 0; i < myInventory.Count; i++) {
			
			string item = myInventory[i].ToString();
		
			item += "_Inv";
		
			if (i == 3 || i == 6) {
			
				gridX += 2.63f;
				gridY = -97.5f;
			}
		
			GameObject.Find(item).transform.position = new Vector3(gridX, gridY, 8.2f);
		
			gridY -= 2.5f;
		}
	
	}
			
	public virtual void RepopulateInventory (ArrayList items) {
		
		for (int i = 0; i < items.Count; i++) {
			
			myInventory.Add(items[i]);
			print (items[i]);
			
		
		}
	}
	
	public GUITexture iMenu;
	
	public GUITexture iInv;
	
	public GUISkin customSkin;
	
	private float screenWidth;
	private float screenHeight;
	private float defaultResolutionHeight;
	private float defaultFontSizeBox;
}
