/*
 * One second after start, sends a message to the LoadLevel object to load the menu scene, then
 * fades the main camera out two seconds later.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class SplashFlash : MonoBehaviour
{
	private AsyncOperation allowLoad;
	
	public virtual void  Start (){
		StartCoroutine (StartSplash());
	}
	
	public virtual IEnumerator  StartSplash (){
		yield return new WaitForSeconds(1);
		GameObject.Find("LoadLevel").SendMessage("LoadLevelMenu","SurvivalIsland_Menu");
		yield return new WaitForSeconds(2);
		Camera.main.SendMessage("fadeOut");
	}

}
