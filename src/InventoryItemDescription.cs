/*
 * Lets an inventory item the player has selected be used on a scene object by tapping it. Update
 * reads touches only while the selected name in ItemSelect matches this item's itemName, raycasts
 * up to 4 units, and on a tagged hit hands off to UsingItem. UsingItem matches the hit object's
 * name against the success and special-fail names to pick one of three outcomes, then sets that
 * outcome's show flag and plays a sound after a delay. OnGUI draws the chosen text while its flag
 * is set, and EndGUI clears the flags after a time based on text length. The static tapComplete,
 * invUseDelay and endDescImmediately are shared by every instance, and GetItem.InvItemDescEnd
 * counts running description timers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
[System.Serializable]
public class InventoryItemDescription : MonoBehaviour {
	public string itemName;
	public string itemDescription;
	public string useItemSuccessDescription;
	public string useItemSuccess;
	public string useItemFailDescription;
	private string itemFailDesc;
	public bool isAnimated = false;
	public GameObject animatedObject;
	public AnimationClip animationName;
	public bool specialCode = false;
	public string addToInv;
	public string removeFromInv;
	private RaycastHit hit;
	[NonSerialized]
	public static bool invUseDelay = false;
	public AudioClip fxSuccess;
	public AudioClip fxFail;
	public float audioSuccessDelay;
	public float audioFailDelay;
	public GUISkin customSkin;
	internal bool showItemSuccess = false;
	internal bool showItemFail = false;
	internal bool showItemSpecialFail = false;
	private bool endGui = true;
	private int stringLength;
	public string useItemSpecialFail;
	public string useItemSpecialFailDescription;
	public string useItemSpecialFail2;
	public string useItemSpecialFailDescription2;
	public string useItemSpecialFail3;
	public string useItemSpecialFailDescription3;
	internal GameObject cameraMatch;
	internal bool showItemDesc = false;
	internal string itemUseName; 
	private bool guiOn = false;
	private Rect rect;
	private float screenWidth;
	private float screenHeight;
	private float defaultResolutionHeight = 720;
	private float defaultFontSizeBox = 40;
	[NonSerialized]
	public static bool tapComplete = true;
	internal bool usingItem = false;
	[NonSerialized]
	public static bool endDescImmediately = false;
	internal Transform player;
	internal GUITexture iGUIx;
	private GameObject inventoryScript;

//-------------------- Awake ----------------------

	public virtual void Awake ()
	{
		screenWidth = Screen.width;
		screenHeight = Screen.height;
	}

//-------------------- Start ----------------------

	public virtual void Start ()
	{
		inventoryScript = GameObject.Find("InventoryCamera");
		cameraMatch = Camera.main.gameObject;
		iGUIx = GameObject.Find("iGUIx").GetComponent<GUITexture>();
	}

//-------------------- Update() BEGIN ----------------------
	
	public virtual void Update ()
	{
		if (invUseDelay == true) return;  // this stops the user editing this item several times very quickly causing lots of inventory items to be added
		// While the inventory is open, any outcome text is dropped and no taps are read.
		if (Inventory.inventoryToggled == true) {
			showItemSuccess = false;
			showItemFail = false;
			showItemSpecialFail = false;
			return;
		}
		if (GetItem.showObjectDescription == true) {
			showItemSuccess = false;
			showItemFail = false;
			showItemSpecialFail = false;
		}
		if (ItemSelect.showItemName == false) return;
		if (TouchLook.rotatingCamera) return;
		// Only the instance whose itemName equals the selected name reacts, so one tap triggers
		// one item.
		if (this.itemName == ItemSelect.itemName) {
			foreach (Touch touch in Input.touches) {
				// tapComplete blocks further taps until TapComplete resets it. Touches that land
				// on the iGUIx texture are ignored.
				if (touch.phase == TouchPhase.Ended && tapComplete == true && !iGUIx.HitTest(touch.position)) {
					Ray ray = Camera.main.ScreenPointToRay(touch.position);
					if (Physics.Raycast(ray, out hit, 4.0f)) {
						// Hits with any other tag are ignored, and the item stays selected.
						if (hit.transform.CompareTag("Item") || hit.transform.CompareTag("ItemUse") || hit.transform.CompareTag("ActionObject") || hit.transform.CompareTag("StartConvo")) {
							tapComplete = false;
							cameraMatch.SendMessage("GUIxOff");
							cameraMatch.SendMessage("GUIOn");
							itemUseName = hit.transform.name;
							StartCoroutine(UsingItem());
						}
					}
				}
			}
		}
	}
	
//-------------------- Update() END ----------------------

	public virtual IEnumerator UsingItem ()
	{
		// Clearing the selection first stops Update from starting another use until a new item is
		// picked.
		ItemSelect.showItemName = false;
		inventoryScript.SendMessage("ItemDelay");
		// Success is checked first, so a name that is both the success name and a special-fail
		// name counts as success. For example, with useItemSuccess "Door" and a tapped object
		// named "Door", this branch runs. A name matching any of the three special-fail fields
		// takes the next branch, and any other name gets the generic fail.
		if (itemUseName == useItemSuccess) {
			showItemSuccess = true;
			if (isAnimated == true) {
				animatedObject.GetComponent<Animation>().Play(animationName.name);
			}
			if (specialCode == true) {
				hit.transform.SendMessage("DoSomething");
			}
			// An empty addToInv or removeFromInv skips its inventory message.
			if (addToInv.Length > 0) inventoryScript.SendMessage("AddToInventory", addToInv);
			if (removeFromInv.Length > 0) {
				inventoryScript.SendMessage("RemoveFromInventory", removeFromInv);
				this.gameObject.transform.position=new Vector3(-300,-300,-300); // moves self out of the way behind wall so fire object can be used instead
			}
			// The outcome text is already showing while this delay runs, so the sound lags behind
			// it.
			yield return new WaitForSeconds (audioSuccessDelay);
			cameraMatch.GetComponent<AudioSource>().PlayOneShot(fxSuccess);
		} else if (itemUseName == useItemSpecialFail || itemUseName == useItemSpecialFail2 || itemUseName == useItemSpecialFail3) {
			showItemSpecialFail = true;
			yield return new WaitForSeconds (audioFailDelay);
			cameraMatch.GetComponent<AudioSource>().PlayOneShot(fxFail);
		} else {
			showItemFail = true;
			yield return new WaitForSeconds (audioFailDelay);
			cameraMatch.GetComponent<AudioSource>().PlayOneShot(fxFail);
		}
		// TapComplete starts only after the sound delay, so the tap lock lasts that delay plus 0.2
		// s.
		StartCoroutine(TapComplete());
	}

	public virtual IEnumerator TapComplete ()
	{
		yield return new WaitForSeconds (0.2f);
		tapComplete = true;
	}

	 public virtual void OnGUI ()
	{
		if (showItemSuccess == false && showItemFail == false && showItemSpecialFail == false) return;
		// Pausing, loading or endDescImmediately hides the text at once. Resetting endGui lets the
		// next outcome start a fresh timer. The counter is zeroed except while paused.
		if (ToggleMenu.paused == true || LoadingProgress.loadIsStarting == true || endDescImmediately == true) {
			if (ToggleMenu.paused == false) GetItem.InvItemDescEnd = 0;
			showItemSuccess = false;
			showItemFail = false;
			showItemSpecialFail = false;
			endGui = true;
			return;
		}
		if (showItemSuccess == true) {
			GUI.skin = customSkin;
			// The font scales with screen height against 720 px: on a 1080 px screen, 1080/720*40
			// = 60. The box covers the middle three fifths of the width, starting at 80% of the
			// height.
			GUI.skin.box.fontSize = (int)(screenHeight / defaultResolutionHeight * defaultFontSizeBox);
			GUI.Box(new Rect(screenWidth/5, screenHeight * 0.80f, screenWidth - ((screenWidth/5)*2), screenHeight/6.5f), useItemSuccessDescription);
			// OnGUI runs several times per frame, so endGui makes EndGUI start only once per
			// outcome.
			if (endGui == true) StartCoroutine(EndGUI(useItemSuccessDescription)); 
		}
		if (showItemFail == true) {		
			GUI.skin = customSkin;
			GUI.Box(new Rect(screenWidth/5, screenHeight * 0.80f, screenWidth - ((screenWidth/5)*2), screenHeight/6.5f), useItemFailDescription); // "It doesn't fit", "That doesn't work", "You don't need that" etc...
			if (endGui == true) StartCoroutine(EndGUI(useItemFailDescription)); 
			}	
		if (showItemSpecialFail == true) {
			// Picks the description paired with whichever special-fail name matched the tapped
			// object.
			if (itemUseName == useItemSpecialFail) itemFailDesc = useItemSpecialFailDescription; // these are special refusals to part A+B rather than the usual generic answer
			if (itemUseName == useItemSpecialFail2) itemFailDesc = useItemSpecialFailDescription2;
			if (itemUseName == useItemSpecialFail3) itemFailDesc = useItemSpecialFailDescription3;
			GUI.skin = customSkin;
			GUI.Box(new Rect(screenWidth/5, screenHeight * 0.80f, screenWidth - ((screenWidth/5)*2), screenHeight/6.5f), itemFailDesc);
			if (endGui == true) StartCoroutine(EndGUI(itemFailDesc)); 
		}
	}

	public virtual IEnumerator EndGUI (string desc)
	{	
		GetItem.InvItemDescEnd++; // used to stop two gui being displayed if player gets/inventories two objects quickly
		endGui = false;
		stringLength = desc.Length; // the publisher should maybe adjust this timing + 1.5; depending on their own descriptions lengths
		// The text shows for 3 + max(0, length/20 - 1.5) seconds. A 30-character text shows for 3
		// s; a 100-character text shows for 3 + 3.5 = 6.5 s.
		float timerAdjust = (stringLength/20f) - 1.5f; 
		if (timerAdjust < 0) timerAdjust = 0;
		yield return new WaitForSeconds (3 + timerAdjust);
		// When a load begins, the coroutine returns without touching the counter or the flags.
		if (LoadingProgress.loadIsStarting == true) yield break;
		// A forced end may have zeroed the counter while this timer ran.
		if (GetItem.InvItemDescEnd > 0) GetItem.InvItemDescEnd--;  // as above
		// GUIOn is sent only when no description or pickup timer, conversation, selection, puzzle
		// or camera match is active.
		if (GetItem.InvItemDescEnd == 0 && GetItem.GetItemEnd == 0 && Conversation.theresAConvoOn == false && ItemSelect.showItemName == false && PuzzleQuit.puzzleActive == false && CameraMatch.matchIsOn == false) cameraMatch.SendMessage("GUIOn");
		// While another description timer is still counting, the flags stay set so its text is not
		// cut short.
		if (GetItem.InvItemDescEnd == 0) {
			// this small text has to be set off as it's a unique GUI which doesn't follow the same rule as other GUI's (timer restarting itself because of the long GUI from the end action) 
			showItemSuccess = false;
			showItemFail = false;
			showItemSpecialFail = false;
			endGui = true;
		} 
	}
}
