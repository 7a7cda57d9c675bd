/*
 * Shows a conversation of up to twenty "code|text" lines in a dialogue box, one line at a time. It
 * is driven by a coroutine that Update starts once after another script sets startConvo. Update
 * advances the coroutine through nextMsg, either when a length-based timer runs out or when the
 * skip button is tapped after a short grace period. OnGUI draws the current speaker and text and
 * sends StartTalking to that character. A "d" line clears the shared guilty flag and sends
 * ConvoSubDoSomething to this GameObject. At the end the player is either returned to
 * ConvoBridge's questions or unfrozen.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ConvoSub2 : MonoBehaviour {
	
	/// <summary>
	/// Lines play in order until the first empty one; a "d" code line shows no text.
	/// </summary>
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
	ArrayList messages = new ArrayList();
	/// <summary>
	/// Written by another script; paired with convoStarted so the coroutine starts only once.
	/// </summary>
	internal bool startConvo;
	bool convoStarted;
	
	bool showMessage;
	int i;
	string currentLine;
	string[] partsArray;
	int stringLength;
	float screenWidth;
	float screenHeight;
	string theMessage;
	string whoGUI;
	public GUISkin mainSkin;
	GUITexture iSkipDialog;
	
	public bool startLevelConvo;
	public bool destroyObj;
	public bool enableFreeze = true;
	/// <summary>
	/// Static across all instances; mirrors enableFreeze during a conversation.
	/// </summary>
	public static bool freezeDuring;
	internal GameObject cameraMatch;
	
	/// <summary>
	/// Static per class, so it is separate from ConvoSub1's flag of the same name.
	/// </summary>
	public static bool theresAConvoOn;
	bool startTimer;
	internal float pTimer;
	
	bool firstTime = true;
	internal float addTime;
	/// <summary>
	/// The coroutine waits on this; the timer or a skip tap in Update sets it.
	/// </summary>
	internal bool nextMsg;
	
	GameObject bertrand;
	GameObject madlyn;
	GameObject franklin;
	GameObject todd;
	GameObject marcus;
	GameObject officer;
	GameObject lucy;
	
	string speaker = string.Empty;
	RaycastHit hit;
	
	/// <summary>
	/// A height of 1080 gives font sizes of 37 for the label and 45 for the box.
	/// </summary>
	float defaultResolutionHeight = 720;
	float defaultFontSizeLabel = 25;
	float defaultFontSizeBox = 30;
	
	internal GameObject joysticks;
	
	/// <summary>
	/// Static flag that ConvoSub1 sets true and this class sets false on each "d" line, so the last
	/// such line run decides its value.
	/// </summary>
	public static bool guilty;
	
	/// <summary>
	/// Stays false until 0.6 s of the current line have passed, so early taps are ignored.
	/// </summary>
	bool skipIsAllowed;
	
	Color lblColor;
	
	void Start () {
		// get each character
		if(GameObject.Find ("Bertrand")) bertrand = GameObject.Find ("Bertrand");
		if(GameObject.Find ("Madlyn")) madlyn = GameObject.Find ("Madlyn");
		if(GameObject.Find ("Franklin")) franklin = GameObject.Find ("Franklin");
		if(GameObject.Find ("Todd")) todd = GameObject.Find ("Todd");
		if(GameObject.Find ("Marcus")) marcus = GameObject.Find ("Marcus");
		if(GameObject.Find ("Officer")) officer = GameObject.Find ("Officer");
		if(GameObject.Find ("Lucy")) lucy = GameObject.Find ("Lucy");
		
		joysticks = GameObject.Find ("Dual Joysticks");
		// The skip button's hit test and its enabled state both gate skipping in Update.
		iSkipDialog = GameObject.Find ("iSkipDialog").GetComponent<GUITexture>();
		
		cameraMatch = GameObject.Find ("Camera");
		
		// Put all our lines into an array;
		messages.Add (line1);
		messages.Add (line2);
		messages.Add (line3);
		messages.Add (line4);
		messages.Add (line5);
		messages.Add (line6);
		messages.Add (line7);
		messages.Add (line8);
		messages.Add (line9);
		messages.Add (line10);
		messages.Add (line11);
		messages.Add (line12);
		messages.Add (line13);
		messages.Add (line14);
		messages.Add (line15);
		messages.Add (line16);
		messages.Add (line17);
		messages.Add (line18);
		messages.Add (line19);
		messages.Add (line20);
		
		screenWidth = Screen.width;
		screenHeight = Screen.height;
	}
	
	void Update () {
		
		// With the inventory open, the timer stops and taps are ignored, so the conversation
		// pauses.
		if (Inventory.inventoryToggled) return;
				
		foreach(Touch touch in Input.touches) 
			if(touch.phase == TouchPhase.Ended && iSkipDialog.HitTest(touch.position) && theresAConvoOn && iSkipDialog.enabled && skipIsAllowed)
			{  
				nextMsg = true;
				startTimer = false;
			}
		
		// Start counter after text appears on screen
		if(startTimer)
		{
			pTimer+= Time.deltaTime;
			if (pTimer >= 0.6f) {skipIsAllowed = true;} else skipIsAllowed = false;
				
			// For example, a 40-character line has an addTime of 0.8, so it advances after 3.8 s.
			if(!(pTimer <= 3 + addTime))
			{
				nextMsg = true;
				startTimer = false;			
			}
		}
		
		// Start convo
		if(startConvo)
		{		

		if (!convoStarted)
		{
		
			// Runs before the coroutine resumes each frame, so a nextMsg set here is seen in the
			// same frame.
			StartCoroutine(StartConvoSub2());
			
			convoStarted = true;
		
		}
			
		}
		

	}
	
	void OnGUI () {	
		if (showMessage)
		{
			GUI.skin = mainSkin;
			GUI.skin.label.fontSize = (int)(screenHeight / defaultResolutionHeight * defaultFontSizeLabel);
			GUI.skin.box.fontSize = (int)(screenHeight / defaultResolutionHeight * defaultFontSizeBox);
			
			// set the character name for the message box
			if(whoGUI == "m")
			{
				// Myles has no object to animate; an unlisted code leaves the last speaker and
				// colour in place.
				speaker = "Myles";
				lblColor = Color.white;
			}else if(whoGUI == "b")
			{
				bertrand.SendMessage("StartTalking");
				speaker = "Bertrand";
				lblColor = Color.gray;
			}else if(whoGUI == "r")
			{
				madlyn.SendMessage("StartTalking");
				speaker = "Madlyn";
				lblColor = new Color(1.0f, 0.2f, 0.0f);
			}else if(whoGUI == "f")
			{
				franklin.SendMessage("StartTalking");
				speaker = "Franklin";
				lblColor = new Color(0.05f, 0.6f, 1.0f);
			}else if(whoGUI == "t")
			{
				todd.SendMessage("StartTalking");
				speaker = "Todd";
				lblColor = Color.green;
			}else if(whoGUI == "s")
			{
				marcus.SendMessage("StartTalking");
				speaker = "Father Marcus";
				lblColor = new Color(1.0f, 0.55f, 0.0f);
			}else if(whoGUI == "o")
			{
				officer.SendMessage("StartTalking");
				speaker = "Officer Scriven";
				lblColor = new Color(1.0f, 1.0f, 0.0f);
			}else if(whoGUI == "l")
			{
				lucy.SendMessage("StartTalking");
				speaker = "Lucy";
				lblColor = new Color(.85f, .6f, .85f);
			}
			
			// big box
			GUI.Box (new Rect (screenWidth/50,screenHeight/15,(screenWidth-screenWidth/50*2), (screenHeight/6)), theMessage);
			
			// speaker label
			GUI.contentColor = lblColor;
			// The label strip ends at height/15, exactly where the message box begins.
			GUI.Label (new Rect (screenWidth/50,screenHeight/60,screenWidth/4,(screenHeight/15-screenHeight/60)), speaker);
			
		}

	}
	
	public virtual IEnumerator StartConvoSub2 () {
		// reset the bool
		nextMsg = false;
		
		theresAConvoOn = true;
		
		// Enabling the button lets the skip tap test pass; it is disabled again when the lines run
		// out.
		iSkipDialog.enabled = true;
		
		// conversation freeze bool
		freezeDuring = enableFreeze;
		
		// freeze
		if (enableFreeze) joysticks.SetActive(false);
		// The camera object's GUI is hidden until GUIOn is sent on the non-bridge path.
		cameraMatch.SendMessage("GUIOff");
		
		// looooop to iterate through all lines
		i = 0;
		// If line1 is empty, the while test fails and the ending logic runs immediately.
		currentLine = messages[i] as string;
			
		while(currentLine.Length > 0 ){
			
			// A non-empty line without '|' leaves partsArray with one element, so reading
			// partsArray[1] throws.
			partsArray = currentLine.Split(char.Parse("|"));
			whoGUI = partsArray[0];
			theMessage = partsArray[1];
				
			// only do all of the GUIText stuff if not a do something - check for the "d" at the beginning
			if(whoGUI != "d")
			{
				
			showMessage = true;
			
			// how many seconds based off characters
			stringLength = theMessage.Length;
			
			// Length / 20 minus 1.2, floored at 0: lines up to 24 characters get the 3-second
			// minimum.
			addTime = (stringLength/20f) - 1.2f;
			if (addTime < 0) addTime = 0;
			// send this number out to the timer
			startTimer = true;
			
			// wait for input
			while(nextMsg == false) {yield return null;}
				
			// Reset everything
			StopCharsTalking();
			
			pTimer = 0;
			skipIsAllowed = false;
			nextMsg = false;
			}else{
			
			// Sets the shared flag false, then the message reaches any component on this
			// GameObject; no wait follows.
			ConvoSub2.guilty = false;
			SendMessage("ConvoSubDoSomething");
			
			}
			
			// go to the next line down
			i++;
			// Reading past line20 yields the empty string, which ends the loop.
			currentLine = i < messages.Count ? messages[i] as string : string.Empty;
		}
		showMessage = false;
		nextMsg = false;
				
		ConvoBridge.startingASub = false;
		iSkipDialog.enabled = false;
		
		// send message back to the bridge conversation that we are finished
		if (ConvoBridge.goBackToBridge)
		{	
			// On this path the freeze, hidden camera GUI and theresAConvoOn stay set; the flag
			// resets allow a replay.
			ConvoBridge.goBackToBridge = false;
			
			// reset everything so loops will work
			startConvo = false;
			convoStarted = false;
			firstTime = true;
			
			// Turn on the questions for tapping
			SendMessage("TurnOnQuestions");
			
		}else
		{
			// Unfreezes unconditionally and leaves startConvo and convoStarted set, so Update does
			// not restart the conversation.
			freezeDuring = false;
			joysticks.SetActive(true);
			
			theresAConvoOn = false;
			
			// unfreeze
			cameraMatch.SendMessage("GUIOn");
			ConvoBridge.convoExit = true;
			
			Conversation.theresAConvoOn = false;
			yield return null;
		}
		
	}
	
	/// <summary>
	/// Mirrors the speaker codes in OnGUI, sending StopTalking only for codes that have a character
	/// object.
	/// </summary>
	public virtual void StopCharsTalking () {
		if (whoGUI == "m") return;
		
		if(whoGUI == "b"){bertrand.SendMessage("StopTalking");}else
		if(whoGUI == "r"){madlyn.SendMessage("StopTalking");}else
		if(whoGUI == "f"){franklin.SendMessage("StopTalking");}else
		if(whoGUI == "t"){todd.SendMessage("StopTalking");}else
		if(whoGUI == "s"){marcus.SendMessage("StopTalking");}else
		if(whoGUI == "o"){officer.SendMessage("StopTalking");}else
		if(whoGUI == "l"){lucy.SendMessage("StopTalking");}
	}
	
	
}
