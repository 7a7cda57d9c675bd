/*
 * Lets a tap on this GUITexture leave a zoomed camera view: it sends MatchDone to the object named
 * Camera, hides the button, restores the joysticks and clears the puzzle zoom name.
 */
#pragma warning disable 219
using UnityEngine;
using System.Collections;

public class PuzzleZoomQuit : MonoBehaviour
{
	public static bool exitingZoom;
	internal GameObject joysticks;
	
	public void Start()
	{
		joysticks = GameObject.Find ("Dual Joysticks");
		DoSomethingScript.puzzleZoom = "";
	}
	
	public void Update()
	{
		if(Input.touchCount > 0)
		{
			Touch touch = Input.touches[0];
			if(touch.phase == TouchPhase.Ended)
				if(gameObject.GetComponent<GUITexture>().HitTest(touch.position))
					if(gameObject.GetComponent<GUITexture>().enabled)
			{
				// exitingZoom is true only for the 0.15 s until Delay clears it.
				exitingZoom = true;
				StartCoroutine(Delay());
				ExitCameraMatchWithIn();
				DoSomethingScript.puzzleZoom = "";
			}
		}
	}
	
	
	public void ExitCameraMatch()
	{
		
		GameObject.Find ("Camera").SendMessage ("MatchDone");
		GetComponent<GUITexture>().enabled = false;
		joysticks.SetActive(true);
		DoSomethingScript.puzzleZoom = "";
	}
	
	
	/// <summary>
	/// Same as ExitCameraMatch but without clearing puzzleZoom; Update clears it after the call.
	/// </summary>
	public void ExitCameraMatchWithIn()
	{
		GameObject.Find ("Camera").SendMessage ("MatchDone");
		GetComponent<GUITexture>().enabled = false;
		joysticks.SetActive(true);
	}
	
	public IEnumerator Delay()
	{
		yield return new WaitForSeconds(0.15f);
		exitingZoom = false;
	}
}
