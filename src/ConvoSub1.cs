/*
 * Plays a scripted conversation of up to twenty inspector lines in an on-screen box, where each
 * line is a speaker code, a '|' and the text. Another script sets startConvo, and Update then
 * starts the StartConvoSub1 coroutine once. The coroutine feeds one line at a time into fields
 * that OnGUI draws from. Update runs a per-line timer and reads taps on the skip button, and
 * either one sets nextMsg, which releases the coroutine to the next line. A line with code "d"
 * draws nothing and sends ConvoSubDoSomething to this GameObject instead.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ConvoSub1 : MonoBehaviour {
	
	/// <summary>
	/// Each line is "code|text"; the first empty line ends the conversation, so any lines after it
	/// are never played.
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
	/// Set by another script; Update starts the coroutine on the first frame this is true while
	/// convoStarted is false.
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
	/// Static, so every instance reads one flag; it holds enableFreeze while a conversation runs.
	/// </summary>
	public static bool freezeDuring;
	internal GameObject cameraMatch;
	
	/// <summary>
	/// Static and shared by all ConvoSub1 instances; skip taps are ignored unless it is true.
	/// </summary>
	public static bool theresAConvoOn;
	bool startTimer;
	internal float pTimer;
	
	bool firstTime = true;
	/// <summary>
	/// Seconds added to the 3-second base before a line advances by itself.
	/// </summary>
	internal float addTime;
	/// <summary>
	/// Set by the timer or by a skip tap; the coroutine polls it every frame to move on.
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
	/// Fonts scale by Screen.height / 720, so at a height of 1080 the label is 37 (37.5 truncated)
	/// and the box is 45.
	/// </summary>
	float defaultResolutionHeight = 720;
	float defaultFontSizeLabel = 25;
	float defaultFontSizeBox = 30;
	
	internal GameObject joysticks;
	
	/// <summary>
	/// Turns true 0.6 s into a line, so a tap just as a line appears is not taken as a skip.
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
		
		// The screen size is read once here, so the layout does not follow later resolution
		// changes.
		screenWidth = Screen.width;
		screenHeight = Screen.height;
	}
	
	void Update () {
		

		// While the inventory is open, both taps and the timer pause, so the current line waits.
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
			// Auto-advance example: a 60-character line gets an addTime of 1.8, so the line moves
			// on once pTimer passes 4.8 s.
			if (pTimer >= 0.6f) {skipIsAllowed = true;} else skipIsAllowed = false;

			if(!(pTimer <= 3 + addTime)) {
				nextMsg = true;
				startTimer = false;			
			}
		}
		
		// Start convo
		if(startConvo)
		{		

		if (!convoStarted)
		{
		
			// convoStarted stops later frames from starting a second coroutine while startConvo
			// stays true.
			StartCoroutine(StartConvoSub1());
			
			convoStarted = true;
		
		}
			
		}
		

	}
	
	/// <summary>
	/// OnGUI can run several times per frame, so StartTalking is sent repeatedly while a line is
	/// shown.
	/// </summary>
	void OnGUI () {	
		if (showMessage)
		{
			GUI.skin = mainSkin;
			GUI.skin.label.fontSize = (int)(screenHeight / defaultResolutionHeight * defaultFontSizeLabel);
			GUI.skin.box.fontSize = (int)(screenHeight / defaultResolutionHeight * defaultFontSizeBox);
			
			// set the character name for the message box
			if(whoGUI == "m")
			{
				// Myles has no character object, so no StartTalking is sent; a code not listed
				// here keeps the previous speaker and colour.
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
			GUI.Box (new Rect (screenWidth/50,screenHeight/15, (screenWidth-screenWidth/50*2), (screenHeight/6)), theMessage);
			
			// speaker label
			GUI.contentColor = lblColor;
			// The label fills the strip from height/60 to height/15, just above the box, which
			// starts at height/15 with a width/50 margin on each side.
			GUI.Label (new Rect (screenWidth/50,screenHeight/60,screenWidth/4,(screenHeight/15-screenHeight/60)), speaker);
			
		}

	}
	
	public virtual IEnumerator StartConvoSub1 () {
		// reset the bool
		nextMsg = false;
		
		theresAConvoOn = true;
		iSkipDialog.enabled = true;
		
		// conversation freeze bool
		freezeDuring = enableFreeze;
		
		// freeze
		if (enableFreeze) joysticks.SetActive(false);
		cameraMatch.SendMessage("GUIOff");
		
		// looooop to iterate through all lines
		i = 0;
		// messages[0] is line1; an empty line1 skips the loop and the conversation ends at once.
		currentLine = messages[i] as string;
			
		while(currentLine.Length > 0 ){
				
			// Every non-empty line needs a '|' because partsArray[1] is read; any text after a
			// second '|' is dropped.
			partsArray = currentLine.Split(char.Parse("|"));
			whoGUI = partsArray[0];
			theMessage = partsArray[1];
				
			// only do all of the GUIText stuff if not a do something - check for the "d" at the beginning
			if(whoGUI != "d")
			{
			
			showMessage = true;
				
			// how many seconds based off characters
			stringLength = theMessage.Length;
			
			// addTime is the length / 20 minus 1.2, floored at 0. A 20-character line gives -0.2,
			// so 0, and waits 3 s.
			addTime = (stringLength/20f) - 1.2f;
			if (addTime < 0) addTime = 0;
			// send this number out to the timer
			startTimer = true;
			
			// wait for input
			while(nextMsg == false) {yield return null;}
					
				
			// Reset everything
			StopCharsTalking();
			
			// Clearing these makes the next line start its 0.6 s grace period and its timing from
			// zero.
			pTimer = 0;
			skipIsAllowed = false;
			nextMsg = false;
			}else{
			
			// Sets the static flag on ConvoSub2, then runs ConvoSubDoSomething on any component of
			// this GameObject; the loop carries on without waiting.
			ConvoSub2.guilty = true;
			SendMessage("ConvoSubDoSomething");
			
			}
			
			// go to the next line down
			i++;
			// After line20 the empty string ends the loop, even when all twenty lines are filled.
			currentLine = i < messages.Count ? messages[i] as string : string.Empty;
		}
		showMessage = false;
		nextMsg = false;
		
		ConvoBridge.startingASub = false;
		iSkipDialog.enabled = false;
		
		// send message back to the bridge conversation that we are finished
		if (ConvoBridge.goBackToBridge)
		{	
			// Going back to the bridge keeps the joysticks off, the camera GUI off and
			// theresAConvoOn true. Resetting startConvo and convoStarted lets this conversation
			// run again.
			ConvoBridge.goBackToBridge = false;
			
			// reset everything so loops will work
			startConvo = false;
			convoStarted = false;
			firstTime = true;
			
			// Turn on the questions for tapping
			SendMessage("TurnOnQuestions");
			
				
		}else
		{
			// Joysticks are switched back on even when enableFreeze was false.
			freezeDuring = false;
			joysticks.SetActive(true);
			
			theresAConvoOn = false;
			
			// unfreeze
			cameraMatch.SendMessage("GUIOn");
			
			
			// startConvo and convoStarted stay true on this path, so Update does not replay the
			// conversation.
			ConvoBridge.convoExit = true;
			Conversation.theresAConvoOn = false;
			yield return null;
		}
		
	}
	
	/// <summary>
	/// Sends StopTalking to the character for the current code; Myles and unlisted codes send
	/// nothing.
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
