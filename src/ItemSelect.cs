using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
[System.Serializable]
public class ItemSelect : MonoBehaviour {
	[NonSerialized]
	public static bool showItemName = false;
	internal Camera cameraPlayer;
	public Camera cameraInventory;
	[NonSerialized]
	public static string itemName = string.Empty;
	public GUISkin customSkin;
	internal bool longPress = false;
	private RaycastHit hit;
	private GameObject inventoryScript;
	private bool flagFirstFrame = true;
	internal GameObject cameraMatch;
	private float screenWidth;
	private float screenHeight;
	private float defaultResolutionHeight = 720;
	private float defaultFontSizeBox = 40;
	internal float pTimer = 0; // for long press
	private bool startTimer;
	private string itemDescription;
	private bool showItemLongPress = false;
	private bool longPressIsOn;
	public GUITexture iGUIx;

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
		cameraPlayer = Camera.main;
		iGUIx = GameObject.Find("iInvX").GetComponent<GUITexture>();
	}

//-------------------- Update() BEGIN ----------------------
	
	public virtual void Update ()
	{
		// The frame the inventory opens is skipped, so the touch that opened it isn't read as a
		// selection. The skip is re-armed while the inventory is closed.
		if (Inventory.inventoryToggled == false) { flagFirstFrame = true; return; }
		if (flagFirstFrame == true) {
			flagFirstFrame = false;
		} else {
			if (ToggleMenu.paused == true) return;
			// LONG PRESS BEGIN
			if (startTimer == true) {
				pTimer += Time.deltaTime;
				// A timer is used instead of TouchPhase.Stationary, so small finger moves don't
				// cancel the hold.
				if (pTimer > 0.7f) { // doesn't rely on TouchPhase.Stationary as this is subject to touch movements and allows other phases overide 
					longPress = true;	
					startTimer = false;
				}
			}			
			if (longPress == true) {
				longPress = false;
				longPressIsOn = true; // stops TapIem if it was a long press - see below; effectively stops 2 actions happening at the same time
				// The hit comes from the Began raycast, so the hold applies to the item first
				// pressed.
				if (hit.transform && hit.transform.CompareTag("Item")) { // PRESS, press, long PRESS, PRESS - effectively instead of 3 repeat presses, you have 1 long press - stops player forgetting to finger off
					// This throws if an "Item"-tagged collider has no InventoryItemDescription.
					itemDescription = ((InventoryItemDescription)hit.collider.GetComponent(typeof(InventoryItemDescription))).itemDescription;
					StartCoroutine(ItemDescriptionDelay());
					showItemLongPress = true;
				}
			}
			// LONG PRESS END		
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began) {
					Ray ray = cameraInventory.ScreenPointToRay(touch.position); // used for selecting item too far away to touch which haven't disappeared
					Physics.Raycast(ray, out hit, 10.0f);
					pTimer = 0; // STUFF JUST FOR LONG PRESS
					longPress = false;
					startTimer = true;
				} else if (touch.phase == TouchPhase.Ended && longPressIsOn == true) {
					// After a long press, the release is swallowed for 0.3 s so it doesn't also
					// select the item.
					StartCoroutine(LongPressDelay());
				} else if (touch.phase == TouchPhase.Ended && longPressIsOn == false) { // FOR TAP
					longPress = false;
					startTimer = false;	
					StartCoroutine(InvDelay());
					Ray ray = cameraInventory.ScreenPointToRay(touch.position);
					if (Physics.Raycast(ray, out hit, 10.0f)) {
						if (hit.transform.CompareTag("Item")) {
							itemName = ((InventoryItemDescription)hit.collider.GetComponent(typeof(InventoryItemDescription))).itemName;
							cameraPlayer.enabled = true;
							cameraInventory.enabled = false;
							// The inventory flag is cleared 0.1 s later, not at once, so Update in
							// other scripts doesn't act on this same tap.
							StartCoroutine(TurnOffDelay());
							ItemSelect.showItemName = true;
							showItemLongPress = false;
							cameraMatch.SendMessage("GUIOff");
							cameraMatch.SendMessage("GUIxOn");
							iGUIx.enabled = false; // keeps iInvX from appearing when shrinking "Iron Key"
						}
					}	
				}
			}
			if (Input.touchCount > 0) {
				Touch touch = Input.touches[0];
				if (touch.phase == TouchPhase.Ended) {
					// Only the first touch is checked against the close button.
					if (iGUIx.HitTest(touch.position) && Inventory.inventoryToggled == true && iGUIx.enabled == true && CameraMatch.miscStopTouches == false && Inventory.invOnDelay == false) {
						inventoryScript.SendMessage("ItemDelay"); // so dosen't accidentally inventory something behind
						cameraPlayer.enabled = true;
						cameraInventory.enabled = false;
						showItemLongPress = false;
						StartCoroutine(TurnOffDelay());
						iGUIx.enabled = false;
					}
				}		
			}	
		}
	}
	
	public virtual void OnGUI ()
	{
		if (showItemName == true) {
			GUI.skin = customSkin;
			GUI.skin.box.fontSize = (int)(screenHeight / defaultResolutionHeight * defaultFontSizeBox);
			GUI.Box(new Rect(screenWidth/5, screenHeight * 0.80f, screenWidth - ((screenWidth/5)*2), screenHeight/6.5f), itemName);
		}
		if (showItemLongPress == true) {
			GUI.skin = customSkin;
			GUI.skin.box.fontSize = (int)(screenHeight / defaultResolutionHeight * defaultFontSizeBox);
			// The description box is wider than the name box, with a 1/50 margin instead of 1/5.
			GUI.Box(new Rect(screenWidth/50, screenHeight * 0.80f, screenWidth - ((screenWidth/50)*2), screenHeight/6.5f), itemDescription);
		}
	}
		
	public virtual IEnumerator LongPressDelay ()
	{
		yield return new WaitForSeconds (0.3f); // longer period so possible to display itemDescription GUI if player presses and holds
		longPressIsOn = false;
	}
	
	public virtual IEnumerator ItemDescriptionDelay ()
	{
		yield return new WaitForSeconds (3.0f); // how long item description is shown for
		showItemLongPress = false;
	}

	public virtual IEnumerator InvDelay ()
	{
		InventoryItemDescription.invUseDelay = true;
		yield return new WaitForSeconds (0.3f);
		InventoryItemDescription.invUseDelay = false;
	}
	
	public virtual IEnumerator TurnOffDelay ()
	{
		yield return new WaitForSeconds (0.1f);
		Inventory.inventoryToggled = false;
	}
}
