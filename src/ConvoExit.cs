/*
 * Closes the current conversation, either when the first touch lands on this object's GUITexture
 * or when EndConvo is called. Both paths set the shared static flags, re-enable the joystick
 * object and send GUIOn to the Camera object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ConvoExit : MonoBehaviour
{
	internal GameObject joysticks;
	internal GameObject cameraMatch;

	public void Start ()
	{
		joysticks = GameObject.Find ("Dual Joysticks");
		cameraMatch = GameObject.Find ("Camera");
	}
	
	public void Update ()
	{
		// Only the first touch is checked, and only while the texture is shown, so a hidden button
		// ignores taps.
		if (Input.touchCount > 0 && GetComponent<GUITexture>().enabled) {
			Touch tempTouch = Input.touches [0];
			if (tempTouch.phase == TouchPhase.Began && GetComponent<GUITexture>().HitTest (tempTouch.position)) {
				ConvoBridge.convoExit = true;
				Conversation.freezeDuring = false;
				joysticks.SetActive(true);
				// theresAConvoOn is cleared 0.1 s later by KillDelay, after the other flags, so it
				// stays true for a few more frames.
				StartCoroutine (KillDelay ());
				cameraMatch.SendMessage ("GUIOn");
			}
		
		}
	}
	
	public IEnumerator KillDelay ()
	{
		yield return new WaitForSeconds(.1f);
		Conversation.theresAConvoOn = false;
	}
	
	/// <summary>
	/// Does the same as a tap on the button, for callers that end the conversation without a touch.
	/// </summary>
	public void EndConvo ()
	{
		ConvoBridge.convoExit = true;
		Conversation.freezeDuring = false;
		joysticks.SetActive(true);
		StartCoroutine (KillDelay ());
		cameraMatch.SendMessage ("GUIOn");
	}
}
