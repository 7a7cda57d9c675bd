/*
 * Fades GUIText titles in and out. With cave set, only this object's text fades. With thisOne set,
 * touches and HUD buttons are turned off first. Then this text, _AGameBy and _Me each fade in
 * turn, two seconds apart, and after three more seconds the scroll object is shown.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FadeGUIInOut : MonoBehaviour
{
	public GameObject scroll;
	public bool thisOne;
	public bool cave;

	public virtual IEnumerator Start () {

		if (cave) {
		
			StartCoroutine(FadeInOut());
		
		}
		
		else if (thisOne) {
		
			TurnOffButtons();
		
	 		yield return new WaitForSeconds(2);
	
			SendMessage("FadeInOut");
		
			yield return new WaitForSeconds(2);
		
			GameObject.Find("_AGameBy").SendMessage("FadeInOut");
		
			yield return new WaitForSeconds(2);
		
			GameObject.Find("_Me").SendMessage("FadeInOut");
		
			yield return new WaitForSeconds(3);
		
			scroll.SetActive(true);
		
		}
	}
	
	public virtual void TurnOffButtons() {
		
		// Inventory.Update checks this flag, so the inventory button ignores taps from here on.
		LevelStartCutscene.disableTouches = true;
		
		GameObject.Find("iMenu").GetComponent<GUITexture>().enabled = false;
		GameObject.Find("iCompass").GetComponent<GUITexture>().enabled = false;
		GameObject.Find("iGUI").GetComponent<GUITexture>().enabled = false;
		GameObject.Find("iProfile").GetComponent<GUITexture>().enabled = false;
	
	}
	
	public virtual IEnumerator FadeInOut() {
	
	    GUIText title = GetComponent<GUIText>();
 
    	float i = 0;
    	// Each of the 100 steps waits at least one frame, so each fade takes about 100 frames,
    	// with a two-second hold between fading up and fading down.
    	while (i<100)   
    	{
    		Color titleColor = title.color;
        	titleColor.a = i/100f;
        	title.color = titleColor;
        	yield return new WaitForSeconds(0.001f);
        	i+=1;
    	}  
    
    	yield return new WaitForSeconds(2);
         
    	i = 100;
    	while (i>0)
    	{
    		Color titleColor = title.color;
        	titleColor.a = i/100f;
        	title.color = titleColor;
        	yield return new WaitForSeconds(0.001f);
        	i-=1;
    	}
    
    	title.enabled = false;

	}
}
