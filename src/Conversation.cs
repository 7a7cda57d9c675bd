/*
 * Runs a scripted dialogue on one object. Inspector lines of the form "speaker|text" are queued in
 * Start. A tap on the object's StartConvo collider, or a Player trigger, sets startConvo, and
 * Update then launches the StartConvo coroutine. The coroutine shows each line through OnGUI,
 * waits for a timer or the skip button, and hands "d" lines to ConvoDoSomething on the same
 * object. The static flags theresAConvoOn, inSubConvo and freezeDuring tell other scripts a
 * dialogue is running. ConvoBridge uses inSubConvo to keep the dialogue open across question
 * branches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Conversation : MonoBehaviour {

	public string line1;
	public string line2;
	public string line3;
	public string line4;
	public string line5;
	public string line6;
	public string line7;
	public string line8;
	public string line9;
	public string line10;
	public string line11;
	public string line12;
	public string line13;
	public string line14;
	public string line15;
	public string line16;
	public string line17;
	public string line18;
	public string line19;
	public string line20;
	public string line21;
	public string line22;
	/// <summary>
	/// This entry is always empty and is queued last, so StartConvo's loop ends after the last
	/// inspector line even when all 22 are filled.
	/// </summary>
	private string line23 = "";
	
	private ArrayList messages = new ArrayList();
	
	internal bool startConvo = false;
	
	private bool convoStarted = false;
	private bool showMessage = false;
	private int i = 0;
	private string currentLine;
	private string[] partsArray;
	private int stringLength;
	
	private float screenWidth;
	private float screenHeight;
	
	private string theMessage;
	
	private string whoGUI;
	
	public GUISkin mainSkin;

	private GUITexture iSkipDialog;
	
	public bool rotateNPC = false;
	
	public bool startLevelConvo = false;

	public bool destroyObj = false;
	
	public bool enableFreeze = true;
	public bool disableSkip = false;

	/// <summary>
	/// Copied from enableFreeze while a dialogue runs and cleared at its end.
	/// </summary>
	[System.NonSerialized]
	public static bool freezeDuring = false;
	
	internal GameObject cameraMatch;
	
	[System.NonSerialized]
	public static bool theresAConvoOn = false;
	
	private bool startTimer = false;
	internal float pTimer = 0;
	private bool firstTime = true;

	internal float addTime = 0;
	
	internal bool nextMsg = false;
	
	private GameObject kayleigh;
	private GameObject rebecca;
	private GameObject jason;
	private GameObject peter;
	private GameObject larry;
	private GameObject george;
	
	private string speaker = "";
	
	private RaycastHit hit;
	
	private float defaultResolutionHeight = 720;
	private float defaultFontSizeLabel = 25;
	private float defaultFontSizeBox = 30;
	
	[System.NonSerialized]
	public static bool inSubConvo = false;

	private bool skipIsAllowed;
		

	public void Start () {
	
		if(GameObject.Find("Kayleigh")){
			kayleigh = GameObject.Find("Kayleigh");
		}
		
		if(GameObject.Find("Rebecca")){
			rebecca = GameObject.Find("Rebecca");
		}
		
		if(GameObject.Find("Jason")){
			jason = GameObject.Find("Jason");
		}
		
		if(GameObject.Find("George")){
			george = GameObject.Find("George");
		}
		
		if(GameObject.Find("Peter")){
			peter = GameObject.Find("Peter");
		}
		
		if(GameObject.Find("Larry")){
			larry = GameObject.Find("Larry");
		}	
	
		// The scene needs an object named iSkipDialog with a GUITexture, since the skip button is
		// read from it.
		iSkipDialog = GameObject.Find("iSkipDialog").GetComponent<GUITexture>();
	
		cameraMatch = GameObject.Find("Player");
		
		messages.Add(line1);
		messages.Add(line2);
		messages.Add(line3);
		messages.Add(line4);
		messages.Add(line5);
		messages.Add(line6);
		messages.Add(line7);
		messages.Add(line8);
		messages.Add(line9);
		messages.Add(line10);
		messages.Add(line11);
		messages.Add(line12);
		messages.Add(line13);
		messages.Add(line14);
		messages.Add(line15);
		messages.Add(line16);
		messages.Add(line17);
		messages.Add(line18);
		messages.Add(line19);
		messages.Add(line20);
		messages.Add(line21);
		messages.Add(line22);
		messages.Add(line23);
		
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		
	}
	
	/// <summary>
	/// Clears the start-of-level flag so a restored save doesn't replay the opening dialogue.
	/// </summary>
	public void OnDeserialized(){
		startLevelConvo = false;
	}
	
	public void Update(){
		
		if(LevelSerializer.IsDeserializing){
			return;
		}
		
		if(Profile.iStatusOn){
			return;
		}
		
		if(CameraMatch.miscStopTouches){
			return;
		}

		if(LevelStartCutscene.disableTouches){
			return;
		}
		
		if(TouchLook.rotatingCamera){
			return;
		}
		
		if(Inventory.inventoryToggled || ItemSelect.showItemName){
			return;
		}
		
		if(!InventoryItemDescription.tapComplete){
			return;
		}

		if(ToggleMenu.paused){
			return;
		}
		
		foreach(Touch touch in Input.touches){
			// A finished tap starts this dialogue only when nothing else is talking and a ray
			// within 2 units hits a StartConvo-tagged collider whose name matches this object.
			// This lets several conversation objects in one scene each react to their own
			// collider.
			if(touch.phase == TouchPhase.Ended && !theresAConvoOn && !inSubConvo && !ConvoBridge.startingASub && !CameraMatch.matchIsOn && !Tutorial.TutorialIsOn){
				Ray ray = Camera.main.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y));
				if(Physics.Raycast(ray, out hit, 2)){
				if(hit.transform.CompareTag("StartConvo")){
					if(gameObject.name == hit.collider.name){
						nextMsg = false;
						startConvo = true;
					}
				}
				}
			} else if(touch.phase == TouchPhase.Ended && iSkipDialog.HitTest(touch.position) && theresAConvoOn && iSkipDialog.enabled && skipIsAllowed){
				nextMsg = true;
				startTimer = false;
			}

		}
		
		//0.3 min
		//0.6 seems fine
		if(startTimer){
			pTimer += Time.deltaTime;
			// Skipping opens 0.6 seconds into each line; before that, skip taps are ignored.
			if(pTimer >= 0.6f){
				skipIsAllowed = true;
			} else {
				skipIsAllowed = false;
			}			
			// Each line auto-advances after 3 seconds plus its extra time. For example, a
			// 60-character line gets 1.8 extra seconds and moves on after 4.8 seconds.
			if(pTimer > 3 + addTime){
				nextMsg = true;
				startTimer = false;
			}
		}
		
		if(startLevelConvo && firstTime){
			startConvo = true;
			firstTime = false;
		}
		
		// convoStarted stays true until the coroutine finishes, so only one StartConvo runs at a
		// time per object.
		if(convoStarted) {
		 	return;
		 }
		if(startConvo == false){
			return;
		}
		StartCoroutine(StartConvo());
		convoStarted = true;
	}
	
	private Color lblColor;
		
	public void OnGUI () {
	
	 if(showMessage){
	 	GUI.skin = mainSkin;
		// Fonts scale with screen height from a 720-pixel baseline. At 1080 pixels, the label is
		// 37 and the box is 45.
		GUI.skin.label.fontSize = (int)((screenHeight / defaultResolutionHeight) * defaultFontSizeLabel);
		GUI.skin.box.fontSize = (int)((screenHeight / defaultResolutionHeight) * defaultFontSizeBox);

		// Named speakers are also sent StartTalking on every GUI call and, with rotateNPC, turn
		// toward the player. "m" only sets the name and colour.
		if(whoGUI == "m"){
	 		speaker = "Myles";
			lblColor = Color.white;
		} else if(whoGUI == "k"){
			kayleigh.SendMessage("StartTalking");
			speaker = "Kayleigh";
			lblColor = new Color(0.82f, 0.41f, 0.12f);	
	 	  	if(rotateNPC){
	 	  		RotateTowards(kayleigh);
	 	  	}	 		
	 	} else if(whoGUI == "r"){
			rebecca.SendMessage("StartTalking");
			speaker = "Rebecca";
			lblColor = new Color(1, 0.2f, 0);
	 	  	if(rotateNPC){
	 		  	RotateTowards(rebecca);
	 		}
	 	} else if(whoGUI == "j"){
	 		jason.SendMessage("StartTalking");
	 		speaker = "Jason";
	 		lblColor = Color.green;
	 	  	if(rotateNPC){
		 		RotateTowards(jason);
		 	}
	 	} else if(whoGUI == "p"){
	 		peter.SendMessage("StartTalking");
	 		speaker = "Peter";	
	 		lblColor = new Color(1, 0.55f, 0);
	 	  	if(rotateNPC){
		 		RotateTowards(peter);
		 	}
	 	} else if(whoGUI == "l"){
	 		larry.SendMessage("StartTalking");
	 		speaker = "Larry";
	 		lblColor = new Color(1, 1, 0);
	 	  	if(rotateNPC){
		 		RotateTowards(larry);
		 	}
	 	} else if(whoGUI == "g"){
	 		george.SendMessage("StartTalking");
	 		speaker = "George";
	 		lblColor = new Color(0.85f, 0.6f, 0.85f);
	 	  	if(rotateNPC){
		 		RotateTowards(george);
		 	}
	 	}

		// The dialogue box spans the screen width minus a fiftieth-width margin on each side, with
		// the speaker label in the strip above it.
		GUI.Box(new Rect(screenWidth/50, screenHeight/15, screenWidth-((screenWidth/50)*2), screenHeight/6), theMessage);
		GUI.contentColor = lblColor;
		GUI.Label(new Rect(screenWidth/50, screenHeight/60, screenWidth/4, (screenHeight/15) - (screenHeight/60)), speaker);
	 }
	}
	
	public IEnumerator StartConvo(){
	 theresAConvoOn = true;
	 nextMsg = false;
	 
	 if(!CameraMatchData.cutScene && !disableSkip){
	 	iSkipDialog.enabled = true;
	 }
	 
	 freezeDuring = enableFreeze;
	 
	 cameraMatch.SendMessage("GUIOff");
	 
	 i = 0;
	 currentLine = (string)messages[i];

	 while(currentLine.Length > 0){

		// Each line must contain a '|'. The part before it is the speaker code and the part after
		// it is the text.
		partsArray = currentLine.Split('|');
		whoGUI = partsArray[0];
 	 	theMessage = partsArray[1];		
		
		// A "d" line shows nothing and doesn't wait. It fires ConvoDoSomething, which ConvoBridge
		// uses to open its questions.
		if(whoGUI == "d"){
			SendMessage("ConvoDoSomething");
		} else {
		
	 	showMessage = true;
	 
 	 	stringLength = theMessage.Length;
 	 	
 	 	// Reading speed is 20 characters per second, minus the first 1.2 seconds of the fixed 3.
 	 	// Lines of 24 characters or fewer get no extra time.
 	 	addTime = (stringLength/20f)-1.2f; //20 is reading speed
 	 	if(addTime < 0){
 	 		addTime = 0;
 	 	}
 	 	
 	 	startTimer = true;
 	 	
		 // Waits frame by frame until the timer or a skip tap in Update sets nextMsg.
		 while(nextMsg == false){
			yield return null;
		 }

		StopCharsTalking();
		pTimer = 0;
		skipIsAllowed = false;
		nextMsg = false;
		
		}

		i++;
	 	currentLine = (string)messages[i];

	 }
	 showMessage = false;
	 nextMsg = false;
	 
	 // In a cutscene, waits one more frame before releasing the freeze.
	 if(CameraMatchData.cutScene){
	 	yield return null;
	 }
	 
	 freezeDuring = false;
	 
	 // If a question branch has set inSubConvo, the dialogue flag stays up and the GUI stays off
	 // so the branch can continue.
	 if(!inSubConvo){
	 	 theresAConvoOn = false;

 		if(!CameraMatchData.cutScene){
		 	cameraMatch.SendMessage("GUIOn");
		}
	 } //else still in a sub convo

	 iSkipDialog.enabled = false;
	 
	 if(destroyObj){
	 	// Moved out of the scene before being destroyed 0.1 seconds later.
	 	transform.position = new Vector3(-300, -300, -300);
	 	Destroy(gameObject, 0.1f);
	 }
	 startConvo = false;
	 convoStarted = false;
	}
	
	public void OnTriggerEnter(Collider collision) {
		if (collision.CompareTag("Player")){
			startConvo = true;
		}
	}
	
	/// <summary>
	/// Sends StopTalking to the speaker of the last shown line; Myles is sent nothing.
	/// </summary>
	public void StopCharsTalking(){

		if(whoGUI == "m"){
			return;
	 	} else if(whoGUI == "k") {
			kayleigh.SendMessage("StopTalking");
	 	} else if(whoGUI == "r") {
	 		rebecca.SendMessage("StopTalking");
	 	} else if(whoGUI == "j") {
	 		jason.SendMessage("StopTalking");
	 	} else if(whoGUI == "l") {
	 		larry.SendMessage("StopTalking");
	 	} else if(whoGUI == "p") {
	 		peter.SendMessage("StopTalking");
	 	} else if(whoGUI == "g") {
	 		george.SendMessage("StopTalking");
	 	}

	}
	
	
	/// <summary>
	/// Turns the character partway toward the player on each call, with Slerp stepping by frame
	/// time. It then restores the character's height and the raw x and z quaternion components it
	/// had before.
	/// </summary>
	public void RotateTowards(GameObject charToLook){
		Vector3 target = GameObject.Find("Player").transform.position;

		float YpositionFixChar = charToLook.transform.position.y;
		float XrotationFixChar = charToLook.transform.rotation.x;
		float ZrotationFixChar = charToLook.transform.rotation.z;
		
		int speed = 1;
	    Quaternion rotation = Quaternion.LookRotation(target - charToLook.transform.position);
	    charToLook.transform.rotation = Quaternion.Slerp(charToLook.transform.rotation, rotation, speed * Time.deltaTime);
	    
		Vector3 fixedPosition = charToLook.transform.position;
		fixedPosition.y = YpositionFixChar;
		charToLook.transform.position = fixedPosition;
	    Quaternion fixedRotation = charToLook.transform.rotation;
	    fixedRotation.x = XrotationFixChar;
	    charToLook.transform.rotation = fixedRotation;
	    fixedRotation = charToLook.transform.rotation;
	    fixedRotation.z = ZrotationFixChar;
	    charToLook.transform.rotation = fixedRotation;
	}

}
