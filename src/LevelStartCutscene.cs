/*
 * Plays the opening sequence of a level, chosen by whichever boolean flags are set in the
 * Inspector. Start calls StartLevel unless LevelSerializer is restoring a saved game. StartLevel
 * then launches one routine per set flag, so two or more flags run their routines side by side.
 * Each coroutine hides the four HUD textures, raises the static disableTouches flag, or both, and
 * waits fixed times on animations and sounds looked up by object name. Two of them end by starting
 * a Conversation.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class LevelStartCutscene : MonoBehaviour
{

	public bool undergroundBunkerRebecca;

	public bool islandDayMyles;

	public bool treasureRoom;

	public bool nightTime;

	public bool cave;

	public bool boatInt;

	public GameObject k;

	public GameObject m;

	public GameObject subCaption;

	[NonSerialized]
	public static bool disableTouches;

	static LevelStartCutscene()
	{
		disableTouches = false;
	}

	public virtual void Start()
	{
		QuickTimeCountDown.countdownOn = false;
		// While a save is being restored, no cutscene starts from here, so the opening is not
		// replayed over the restored state.
		if (!LevelSerializer.IsDeserializing)
		{
			StartLevel();
		}
	}

	public virtual void StartLevel()
	{
		// Each flag is checked on its own rather than as else-if. Setting several starts all of
		// their routines at once, and they all share disableTouches and the HUD textures.
		if (undergroundBunkerRebecca)
		{
			StartCoroutine(UndergroundBunkerRebecca());
		}
		if (islandDayMyles)
		{
			StartCoroutine(IslandDayMyles());
		}
		if (treasureRoom)
		{
			StartCoroutine(TreasureRoom());
		}
		if (nightTime)
		{
			NightTime();
		}
		if (cave)
		{
			StartCoroutine(Cave());
		}
		if (boatInt)
		{
			StartCoroutine(BoatInt());
		}
	}

	public virtual IEnumerator BoatInt()
	{
		DisableButtons();
		disableTouches = true;
		GameObject.Find("Player").GetComponent<Animation>().Play();
		// The 2.5 s wait is the window in which the player animation plays with input blocked.
		yield return new WaitForSeconds(2.5f);
		disableTouches = false;
		EnableButtons();
	}

	public virtual void NightTime()
	{
		GameObject.Find("boombox").GetComponent<AudioSource>().Play();
	}

	public virtual IEnumerator Cave()
	{
		// Total running time is 6.4 + 0.5 + 1.5 + 2.3 + 0.2 = 10.9 seconds before the conversation
		// starts. Only the HUD textures are hidden here; disableTouches is left as it is.
		DisableButtons();
		k.SetActive(true);
		m.SetActive(true);
		subCaption.SetActive(true);
		GameObject.Find("CamCutscene").GetComponent<Camera>().enabled = true;
		GameObject.Find("CamCutscene").GetComponent<Animation>().Play();
		yield return new WaitForSeconds(6.4f);
		// The rock-slide sound starts half a second before both slide animations.
		GameObject.Find("RockSlide1").GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(0.5f);
		GameObject.Find("RockSlide1").GetComponent<Animation>().Play();
		GameObject.Find("RockSlide2").GetComponent<Animation>().Play();
		yield return new WaitForSeconds(1.5f);
		k.SetActive(false);
		yield return new WaitForSeconds(2.3f);
		m.SetActive(false);
		yield return new WaitForSeconds(0.2f);
		EnableButtons();
		// The cutscene camera is switched off before the level conversation is started.
		GameObject.Find("CamCutscene").GetComponent<Camera>().enabled = false;
		GameObject.Find("ConvoStartLevel").GetComponent<Conversation>().startConvo = true;
	}

	public virtual IEnumerator TreasureRoom()
	{
		// Touches stay blocked for 1 + 10 = 11 seconds: the camera is enabled first, and its
		// animation starts one second later.
		disableTouches = true;
		GameObject.Find("CamOpeningCutscene").GetComponent<Camera>().enabled = true;
		yield return new WaitForSeconds(1f);
		GameObject.Find("CamOpeningCutscene").GetComponent<Animation>().Play();
		yield return new WaitForSeconds(10f);
		GameObject.Find("CamOpeningCutscene").GetComponent<Camera>().enabled = false;
		disableTouches = false;
	}

	public virtual IEnumerator UndergroundBunkerRebecca()
	{
		DisableButtons();
		disableTouches = true;
		GameObject.Find("Grate").GetComponent<AudioSource>().Play();
		GameObject.Find("Player").GetComponent<Animation>().Play();
		yield return new WaitForSeconds(7f);
		disableTouches = false;
		EnableButtons();
	}

	public virtual IEnumerator IslandDayMyles()
	{
		DisableButtons();
		disableTouches = true;
		((Animator)GameObject.Find("Rebecca").GetComponent(typeof(Animator))).SetBool("LayingDown", false);
		GameObject.Find("Player").GetComponent<Animation>().Play();
		yield return new WaitForSeconds(5f);
		disableTouches = false;
		((Conversation)GameObject.Find("ConvoGameOpener").GetComponent(typeof(Conversation))).startConvo = true;
	}

	public virtual void DisableButtons()
	{
		// Each HUD item is looked up by name on every call. If one of the four objects or its
		// GUITexture is absent, the call throws before the remaining items are changed.
		GameObject.Find("iMenu").GetComponent<GUITexture>().enabled = false;
		GameObject.Find("iCompass").GetComponent<GUITexture>().enabled = false;
		GameObject.Find("iGUI").GetComponent<GUITexture>().enabled = false;
		GameObject.Find("iProfile").GetComponent<GUITexture>().enabled = false;
	}

	public virtual void EnableButtons()
	{
		GameObject.Find("iMenu").GetComponent<GUITexture>().enabled = true;
		GameObject.Find("iCompass").GetComponent<GUITexture>().enabled = true;
		GameObject.Find("iGUI").GetComponent<GUITexture>().enabled = true;
		GameObject.Find("iProfile").GetComponent<GUITexture>().enabled = true;
	}

	public virtual void Main()
	{
	}
}
