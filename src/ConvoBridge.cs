/*
 * Offers one or two follow-up questions inside a running conversation. TurnOnQuestions, reached
 * through a "d" dialogue line, shows the question buttons and labels and sets inSubConvo so the
 * dialogue stays open. Update then sends StartConvoSub1 or StartConvoSub2 to this object for the
 * tapped question, or tears everything down when convoExit is raised.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ConvoBridge : MonoBehaviour {

	public string q1 = "";
	public bool q1Enabled = true;
	private GUITexture q1Texture;
	public string q2 = "";
	public bool q2Enabled = true;
	private GUITexture q2Texture;
	
	private GUITexture guiXConvo;
	
	public GUISkin mainSkin;
	
	/// <summary>
	/// Shared exit signal. An active bridge clears its state on seeing it, and the flag drops back
	/// to false 0.2 seconds later.
	/// </summary>
	[System.NonSerialized]
	public static bool convoExit;
	
	internal bool showQuestions = false;
	
	internal GameObject joysticks;
	
	[System.NonSerialized]
	public static bool startingASub = false;
	
	[System.NonSerialized]
	public static bool goBackToBridge = false;

	internal bool bridgeIsActive = false;
	
	private float defaultResolutionHeight = 720;
	private float defaultFontSizeTextArea = 30;
	
	private float screenWidth;
	private float screenHeight;
	
	public void Start () {
		q1Texture = GameObject.Find("iGUIQuestion1").GetComponent<GUITexture>();
		q2Texture = GameObject.Find("iGUIQuestion2").GetComponent<GUITexture>();
		joysticks = GameObject.Find("Dual Joysticks");
		guiXConvo = GameObject.Find("iGUIXConvo").GetComponent<GUITexture>();
		screenWidth = Screen.width;
		screenHeight = Screen.height;
	}
	
	public void TurnOnQuestions(){
		CameraMatch.miscStopTouches = true;
		
		Conversation.inSubConvo = true;
		
		showQuestions = true;
		guiXConvo.enabled = true;
		
		// With a single question, only the first button shows, and goBackToBridge keeps its
		// previous value.
		if(q2Enabled){
			q1Texture.enabled = true;
			q2Texture.enabled = true;
			goBackToBridge = true;
		} else {
			q1Texture.enabled = true;
		}

		bridgeIsActive = true;
		
	}
	
	/// <summary>
	/// A "d" line of the conversation on this object opens its questions.
	/// </summary>
	public void ConvoDoSomething(){
		TurnOnQuestions();
	}
	
	public void OnGUI() {
	
		if(showQuestions){
			GUI.skin = mainSkin;
			GUI.skin.label.fontSize = (int)((screenHeight / defaultResolutionHeight) * defaultFontSizeTextArea);
			// The first question sits lower on screen, at 71% of the height, with the second above
			// it at 51%.
			GUI.Label(new Rect(screenWidth/30, screenHeight*0.71f, screenWidth-screenWidth/30, screenHeight/6), q1);
			if(q2Enabled){
				GUI.Label(new Rect(screenWidth/30, screenHeight*0.51f, screenWidth-screenWidth/30, screenHeight/6), q2);
			}
		}
	}
	
	public void Update(){
	
	if(!bridgeIsActive){
		return;
	}
	
	// Exit path: every flag TurnOnQuestions set is lowered, along with startingASub and
	// goBackToBridge.
	if(convoExit){
		StartCoroutine(DelayConvoExitFlag());
		showQuestions = false;
		q1Texture.enabled = false;
		q2Texture.enabled = false;
		Conversation.inSubConvo = false;
		guiXConvo.enabled = false;
		startingASub = false;
		goBackToBridge = false;
		bridgeIsActive = false;
		CameraMatch.miscStopTouches = false;
		return;
	}
	
	if (Input.touchCount > 0) {
	Touch touch = Input.touches[0];
		// Only the first touch counts. Handling question 1 disables both buttons, so the question
		// 2 check below can't also fire on the same touch.
		if(touch.phase == TouchPhase.Ended && q1Texture.HitTest(touch.position) && q1Texture.enabled){
			startingASub = true;
			showQuestions = false;
			gameObject.SendMessage("StartConvoSub1");
			q1Texture.enabled = false;
			q2Texture.enabled = false;
			Conversation.inSubConvo = false;
			guiXConvo.enabled = false;
			CameraMatch.miscStopTouches = false;

		}
		
		if(touch.phase == TouchPhase.Ended && q2Texture.HitTest(touch.position) && q2Texture.enabled){
			startingASub = true;
			showQuestions = false;
			gameObject.SendMessage("StartConvoSub2");
			q1Texture.enabled = false;
			q2Texture.enabled = false;
			Conversation.inSubConvo = false;
			guiXConvo.enabled = false;
			CameraMatch.miscStopTouches = false;
			
		}
	}
	
	}
	
	public IEnumerator DelayConvoExitFlag(){
		yield return new WaitForSeconds(0.2f);
		convoExit = false;
	}
}
