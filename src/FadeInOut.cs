/*
 * Draws a full-screen texture in OnGUI. Its alpha moves toward 0 with fadeIn, revealing the scene,
 * or toward 1 with fadeOut, covering it, at fadeSpeed per second. Either call blocks misc touches
 * through CameraMatch. Only a completed fade-in releases them, unless
 * dontStopStoppingMiscTouchesAfterFade is set.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FadeInOut : MonoBehaviour
{
	public Texture2D fadeOutTexture;
	public float fadeSpeed = 0.5f;		
	
	public bool dontFadeOnStart;
	
	/// <summary>
	/// Negative depth draws the overlay above other GUI.
	/// </summary>
	private int drawDepth = -100;	
	private bool fade = false;	
	private float alpha = 1f;		
	private int fadeDir = -1;
	
	public bool dontStopStoppingMiscTouchesAfterFade;
	
	public bool delayedFadeIn;
	
	public float timeDelayed = 5;
	
	
	public virtual void Start () {
		
		if (delayedFadeIn) {
		
			alpha = 1;
		
			StartCoroutine(DelayFade());
		
		}
		else {
		
			if (!dontFadeOnStart) {
		
				alpha = 1;
			
				fadeIn();
			
			}
		
			else {
			
				alpha = 0;
			
			}
		}
	}
	
	public virtual void OnDeserialized() {
		
		alpha = 0;
		fade = false;
	
	}
	
	public virtual IEnumerator DelayFade() {
	
		fadeOut();
		
		yield return new WaitForSeconds(timeDelayed);
		
		fadeIn();
		
	}
	
	public virtual void OnGUI() {
		
		if (!fade) {
			
			return;
			
		}
	
		// At fadeSpeed 0.5 a full fade from 1 to 0 takes two seconds.
		alpha += fadeDir * fadeSpeed * Time.deltaTime;
		
		alpha = Mathf.Clamp01(alpha);	
				
		Color guiColor = GUI.color;
		guiColor.a = alpha;
		GUI.color = guiColor;
				
		GUI.depth = drawDepth;					
				
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
		
		// A fade-out that reaches 1 keeps drawing, leaving the screen covered until fadeIn runs.
		if (alpha == 0) {
			
			fade = false;
			
			if (!dontStopStoppingMiscTouchesAfterFade) {
			
				CameraMatch.miscStopTouches = false;
			
			}
			
		}
		
	}
	
	public virtual void fadeIn() {
	
		CameraMatch.miscStopTouches = true;
	
		fadeDir = -1;	
		
		fade = true;	
		
	}
	
	public virtual void fadeOut() {
		
		CameraMatch.miscStopTouches = true;
	
		fadeDir = 1;	
		
		fade = true;	
		
	}
	
	public virtual void FadeOver() {
		
		fade = false;
		
	}
}
