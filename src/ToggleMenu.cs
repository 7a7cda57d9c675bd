/*
 * Runs the pause menu. A tap on this object's GUITexture, or Escape, pauses the game; while the
 * menu is on, taps on the save, resume or exit texts act on it. Pausing nearly stops time, sends
 * GUIOff to the Player and fills the menu controls from PlayerPrefs. The control callbacks write
 * invert and sensitivity choices back to PlayerPrefs. The static paused and moveIsOk flags are
 * shared with other scripts.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class ToggleMenu : MonoBehaviour
{
	internal string gameName="SavedGame";
	
	[NonSerialized]
	public static bool paused;
	
	[NonSerialized]
	public static bool moveIsOk=true;
	
	private bool GUIFlag;
	
	public GameObject menu;
	
	public GUIText save;
	
	public GUIText resume;
	
	public GUIText exit;
	
	private GameObject cameraMatch;
	
	private bool menuOn;
	
	public bool invertX;
	
	public bool invertY;
	
	public float slider;
	
	internal GUIText lookSTitle;
	
	internal GUIText lookSTitleS;
	
	public virtual void  Start (){
		cameraMatch=GameObject.Find("Player");
		moveIsOk=true;
	}
	
	public virtual void  Update (){
		// Touches and Escape are ignored while the inventory, a misc touch stop, a cutscene, a
		// match or the tutorial is active.
		if( Inventory.inventoryToggled || CameraMatch.miscStopTouches || CameraMatchData.cutScene ){
			return;
		}
		
		if (CameraMatch.matchIsOn || Tutorial.TutorialIsOn) return;
		
		if(Input.touchCount>0){
			// Only the first touch is read, and only in its Began phase.
			Touch touch = Input.touches[0];
			if(touch.phase == TouchPhase.Began){

				// The pause button responds only while its texture is enabled; the menu texts
				// respond only while menuOn is set.
				if(this.gameObject.GetComponent<GUITexture>().HitTest(touch.position) && this.gameObject.GetComponent<GUITexture>().enabled){
					PauseGame();
				} else if (save.HitTest(touch.position) && menuOn){
					this.gameObject.GetComponent<AudioSource>().Play();
					SaveGame();
				} else if (resume.HitTest(touch.position) && menuOn){
					this.gameObject.GetComponent<AudioSource>().Play();
					ResumeGame();
				} else if (exit.HitTest(touch.position) && menuOn){
					this.gameObject.GetComponent<AudioSource>().Play();
					StartCoroutine(ExitGame());
				}
			}
		}
		
		// Escape pauses when the pause button is visible, and otherwise resumes if the menu is
		// open.
		if(Input.GetKeyUp(KeyCode.Escape))
			if(this.gameObject.GetComponent<GUITexture>().enabled)
				PauseGame();
			else if(menuOn)
				ResumeGame();
	}
	
	public virtual void InvertX (bool toggleX){
		Debug.Log(RuntimeServices.op_Addition("InvertX: ",toggleX));

		int newValue;
		// Stored as an int, where 1 means inverted. SetControlsOnOpen and TouchLook.ReLoadLookS
		// read it back the same way.
		if (toggleX){
			newValue=1;
		}else{
			newValue=0;
		}
		PlayerPrefs.SetInt("InvertX",newValue);
	}
	
	public virtual void InvertY (bool toggleY){
		Debug.Log(RuntimeServices.op_Addition("InvertY: ",toggleY));

		int newValue;
		if (toggleY){
			newValue=1;
		}else{
			newValue=0;
		}
		PlayerPrefs.SetInt("InvertY",newValue);
	}
	
	public virtual void LookSens (float lookS){
		PlayerPrefs.SetFloat("LookSens", lookS);
		// Needs SetControlsOnOpen to have found both labels first. F2 formats to two decimals, so
		// 0.5 shows as 0.50.
		lookSTitle.text=RuntimeServices.op_Addition("Look Sensitivity: ",lookS.ToString("F2"));
		lookSTitleS.text=RuntimeServices.op_Addition("Look Sensitivity: ",lookS.ToString("F2"));
	}

	public virtual void SetControlsOnOpen(){
		lookSTitle=GameObject.Find("LookSensitivity").GetComponent<GUIText>();
		lookSTitleS=GameObject.Find("LookSensitivity (1)").GetComponent<GUIText>();
		lookSTitle.text= RuntimeServices.op_Addition("Look Sensitivity: ",PlayerPrefs.GetFloat("LookSens",.5f).ToString("F2"));
		lookSTitleS.text= RuntimeServices.op_Addition("Look Sensitivity: ",PlayerPrefs.GetFloat("LookSens",.5f).ToString("F2"));
		// Missing keys default to X inverted, Y not inverted and sensitivity 0.5. These match the
		// defaults in TouchLook.ReLoadLookS.
		if( PlayerPrefs.GetInt("InvertX",1)==1){
			GameObject.Find("Toggle").GetComponent<Toggle>().isOn = true;
		}else{
			GameObject.Find("Toggle").GetComponent<Toggle>().isOn = false;
		}
		if( PlayerPrefs.GetInt("InvertY",0)==1){
			GameObject.Find("Toggle (1)").GetComponent<Toggle>().isOn = true;
		}else{
			GameObject.Find("Toggle (1)").GetComponent<Toggle>().isOn = false;
		}
		GameObject.Find("Slider").GetComponent<Slider>().value = PlayerPrefs.GetFloat("LookSens",.5f);
	}
	
	public virtual IEnumerator  ExitGame (){
		menuOn=false;
		cameraMatch.SendMessage("GUIOn");
		menu.SetActive(false);
		// paused is flipped rather than set, so it stays right only while pause and unpause calls
		// alternate.
		paused=!paused;
		Time.timeScale=1;
		// Clears the current player's saved-game list and writes prefs before saving under
		// gameName.
		LevelSerializer.SavedGames[LevelSerializer.PlayerName].Clear();
		LevelSerializer.SaveDataToPlayerPrefs();
		PlayerPrefs.Save();
		LevelSerializer.SaveGame(gameName);
		cameraMatch.SendMessage("fadeOut");
		// Time scale was reset to 1 above, so this one-second wait runs in normal time before the
		// menu scene loads.
		yield return new WaitForSeconds(1);
		Application.LoadLevel("SurvivalIsland_Menu");
	}
	
	public virtual void  PauseGame (){
		this.gameObject.GetComponent<AudioSource>().Play();
		paused=!paused;
		// The scale is tiny rather than zero. A coroutine wait of 0.3 seconds would therefore take
		// about 30,000 real seconds.
		Time.timeScale=0.00001f;
		cameraMatch.SendMessage("GUIOff");
		menu.SetActive(true);
		SetControlsOnOpen ();
		menuOn=true;
		moveIsOk=false;
	}
	
	public virtual void  ResumeGame (){
		Time.timeScale=1;		
		cameraMatch.SendMessage("GUIOn");
		menu.SetActive(false);
		// Asks the Player to re-read look settings so that changes made in the menu apply.
		if(cameraMatch) cameraMatch.SendMessage("ReLoadLookS");
		menuOn=false;
		paused=!paused;
		StartCoroutine(PauseBeforeMove());
	}
	
	public virtual IEnumerator  PauseBeforeMove (){
		// moveIsOk stays false for 0.3 seconds of game time after the menu closes.
		yield return new WaitForSeconds(.3f);
		moveIsOk=true;
	}
	
	public virtual void  SaveGame (){
		menuOn=false;
		cameraMatch.SendMessage("GUIOn");
		menu.SetActive(false);
		paused=!paused;
		Time.timeScale=1;
		print("Saving...");
		LevelSerializer.SavedGames[LevelSerializer.PlayerName].Clear();
		LevelSerializer.SaveDataToPlayerPrefs();
		PlayerPrefs.Save();
		LevelSerializer.SaveGame(gameName);
		StartCoroutine(PauseBeforeMove());
	}
}
