/*
 * Runs one title-screen button. Start picks an action from the GameObject's name, and Update
 * reacts to a touch that begins over its GUIText by dimming the text and running MenuRun. MenuRun
 * continues the saved game, or starts a new game, or opens a four-object delete dialog when a save
 * exists, or quits; FixColor then restores the alpha. The static dMenuIsOn is shared by every
 * Menu, so while the dialog is open all buttons ignore touches until GetMeOut or DeleteMySave
 * clears it.
 */
#pragma warning disable 219
using UnityEngine;
using System.Collections;

public class Menu : MonoBehaviour
{
	public GameObject cont;

	private GameObject buttons;
	public GameObject cam;
	private string goName;
	private int goNum;
	public GameObject loadingGO;
	internal GUIText buttonText;
	public bool loadSpeedUp;
	public static bool dMenuIsOn;
	public GameObject d1;
	public GameObject d2;
	public GameObject d3;
	public GameObject d4;


	public void Start()
	{
		// The continue button is shown only when at least one saved game exists.
		if (LevelSerializer.SavedGames.Count > 0){cont.SetActive(true);}
		
		// A coroutine runs synchronously up to its first yield, so this call ends at once through
		// the loadSpeedUp check before the flag is cleared again.
		loadSpeedUp = true;
		StartCoroutine(MenuRun());
		loadSpeedUp = false;
		
		buttons = GameObject.Find("Buttons");
		goName = gameObject.name;
		// Any other name leaves goNum at 0, so MenuRun matches no case and only restores the
		// colour.
		if(goName == "Continue") goNum = 1;
		if(goName == "NewGame") goNum = 2;
		if(goName == "Exit") goNum = 3;
		
		buttonText = gameObject.GetComponent<GUIText>();
	}

	
	
	public void Update()
	{
		if(dMenuIsOn) return;
		if(Input.touchCount > 0)
		{
			if(buttonText.HitTest(Input.GetTouch(0).position))
				if(Input.GetTouch(0).phase == TouchPhase.Began)
				{
					Color buttonColor = buttonText.color;
					buttonColor.a = 0.33f;
					buttonText.color = buttonColor;
					StartCoroutine(MenuRun());
		
				}
		}

	}
	
	

	public IEnumerator MenuRun()
	{
		if(loadSpeedUp) yield break;
		switch(goNum)
		{
			case 1:
				Camera.main.GetComponent<Animation>().Play();
				GameObject.Find("NewspaperArticle").SendMessage("BlowAway");
				yield return new WaitForSeconds(1.4f);
				Camera.main.SendMessage ("fadeOut");
				VolumeFadeOut.fadeOutMusic = true;
				// Loads every save entry stored under the current player name, one after another.
				foreach(LevelSerializer.SaveEntry sg in LevelSerializer.SavedGames[LevelSerializer.PlayerName])
			{
				LevelSerializer.LoadSavedLevel(sg.Data);
			}
				break;
			case 2:
				if(LevelSerializer.SavedGames.Count > 0)
				{
					dMenuIsOn = true;
					d1.SetActive(true);
					d2.SetActive(true);
					d3.SetActive(true);
					d4.SetActive(true);


				}
				else
				{
				Camera.main.GetComponent<Animation>().Play();
				GameObject.Find("NewspaperArticle").SendMessage("BlowAway");
				yield return new WaitForSeconds(1.4f);
				Camera.main.SendMessage ("fadeOut");
				VolumeFadeOut.fadeOutMusic = true;
				GameObject.Find ("DONTDESTROY").SendMessage("NewGame");
				GameObject.Find ("LoadLevel").SendMessage("LoadLevelA", "OpeningCutscene");
				}
				break;
			case 3:
				Application.Quit();
				break;
		}
		
		// In the continue and new-game paths this starts only after the 1.4 s wait, so the button
		// stays dimmed at least 1.55 s in total.
		StartCoroutine(FixColor());
	}

	public void DeleteMySave()
	{
		dMenuIsOn = false;
		LevelSerializer.SavedGames.Clear();
		LevelSerializer.SaveDataToPlayerPrefs();
		GameObject.Find ("DONTDESTROY").SendMessage("NewGame");
		GameObject.Find ("LoadLevel").SendMessage("LoadLevelA", "OpeningCutscene");
	}

	public void GetMeOut()
	{
		dMenuIsOn = false;
		d1.SetActive(false);
		d2.SetActive(false);
		d3.SetActive(false);
		d4.SetActive(false);

	}
	
	public IEnumerator FixColor()
	{
		yield return new WaitForSeconds(0.15f);
		Color buttonColor = buttonText.color;
		buttonColor.a = 1;
		buttonText.color = buttonColor;
	}
}
