/*
 * Runs a scripted sequence chosen by this GameObject's name, so one component on differently named
 * conversation objects gives each its own behavior. Start caches the name, and the
 * ConvoDoSomething coroutine switches on it to play animations, toggle objects, move transforms,
 * fade the camera or load a scene through the LoadLevel object. The five goDoSomething slots mean
 * something different in each case. The secondPass and thirdPass flags persist between calls, so
 * running the coroutine again on the same object moves a multi-stage case on to its next step.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ac : MonoBehaviour
{
	/// <summary>
	/// Set in Start. If the coroutine runs before Start, the null name matches no case and nothing
	/// happens.
	/// </summary>
	string thisGO;
	bool imBusy;
	
	/// <summary>
	/// Stage flags kept for the component's lifetime. Multi-stage cases read them to choose this
	/// call's step and set them to advance, and nothing here sets them back to false.
	/// </summary>
	bool secondPass;
	bool thirdPass;
	
	/// <summary>
	/// Set in the Inspector. Each case decides which object a slot must hold, and every slot used
	/// by that case has to be assigned.
	/// </summary>
	public GameObject goDoSomething;
	public GameObject goDoSomething2;
	public GameObject goDoSomething3;
	public GameObject goDoSomething4;
	public GameObject goDoSomething5;
	
	/// <summary>
	/// Played once through this object's AudioSource by the ConvoJasonLighter case.
	/// </summary>
	public AudioClip fxSound;
	// Use this for initialization
	
	public void Start ()
	{
		thisGO = gameObject.name;
	}
	
	/// <summary>
	/// Must be started with StartCoroutine, because an iterator's body does not run when the method
	/// is only called. Each yield lets other frames and calls run, so a stage flag read before a
	/// wait may have changed by the time the wait ends.
	/// </summary>
	public IEnumerator ConvoDoSomething ()
	{
		switch (thisGO)
		{
		// Three stages over three calls. The first starts the tutorial and the first walk, the
		// second starts the other walk, and the third fades out, stops both animations, snaps
		// objects to fixed poses, fades back in and enables goDoSomething5. Calls after the third
		// repeat the third stage.
		case "ConvoGameOpener":
			if(thirdPass)
			{
				Camera.main.SendMessage("fadeOut");
				yield return new WaitForSeconds(0.5f);
				// Stopping the legacy Animation components first keeps them from driving the
				// transforms that are set next.
				goDoSomething.GetComponent<Animation>().Stop();
				goDoSomething3.GetComponent<Animation>().Stop();
				
				goDoSomething.transform.position = new Vector3(304.48f, 121.7f, 163.14f);
				goDoSomething.transform.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
				((Animator)goDoSomething2.GetComponent(typeof(Animator))).SetBool("Walk", false);
				((Animator)goDoSomething2.GetComponent(typeof(Animator))).SetBool("LayingDown", true);
				
				goDoSomething3.transform.position = new Vector3(269.87f, 121.83f, 137.3f);
				goDoSomething3.transform.eulerAngles = new Vector3(0.0f, 3.414978f, 0.0f);
				((Animator)goDoSomething4.GetComponent(typeof(Animator))).SetBool("Walk", false);
				
				Camera.main.SendMessage("fadeIn");
				goDoSomething5.SetActive(true);

			}
			else
				if(secondPass)
				{
					goDoSomething3.GetComponent<Animation>().Play();
					yield return new WaitForSeconds(0.8f);
					((Animator)goDoSomething4.GetComponent(typeof(Animator))).SetBool("Walk", true);
					// Set only after the 0.8 s wait, so a call that arrives during the wait still
					// runs stage two again.
					thirdPass = true;
				}
				else
				{
					// First stage. secondPass is set only after the wait, so a second call within
					// 0.8 s repeats this stage.
					Tutorial.TutorialIsOn = true;
					goDoSomething.GetComponent<Animation>().Play();
					yield return new WaitForSeconds(0.8f);
					((Animator)goDoSomething2.GetComponent(typeof(Animator))).SetBool("Walk", true);
					secondPass = true;
				}
			break;
			
		case "Larry":
			((Animator)GetComponent(typeof(Animator))).SetBool("Laughing", true);
			// The Laughing flag stays true for 1.2 s.
			yield return new WaitForSeconds(1.2f);
			((Animator)GetComponent(typeof(Animator))).SetBool("Laughing", false);
			break;
		case "OpenerIslandNightMichael":
			goDoSomething.GetComponent<Animation>().Play();
			break;

		case "Convo_treasure":
			// Unlike the opener, secondPass is set before any wait, so a call that arrives during
			// these waits already takes the scene-loading branch.
			if(!secondPass)
			{
				secondPass = true;
				goDoSomething3.GetComponent<Animation>().Play();
				yield return new WaitForSeconds(0.25f);
				goDoSomething.SetActive(true);
				yield return new WaitForSeconds(0.05f);
				goDoSomething2.SetActive(false);
			}
			else
			{
				yield return new WaitForSeconds(1);
				Camera.main.SendMessage("fadeOut");
				// LoadLevel is looked up by name at call time, and the scene name is passed as the
				// single SendMessage argument.
				GameObject.Find("LoadLevel").SendMessage("LoadLevelA","BoatExplodeCutscene");
			}
			break;

		case "ConvoJasonLighter":
			GameObject.Find("InventoryCamera").SendMessage("AddToInventory","Lighter");
			gameObject.GetComponent<AudioSource>().PlayOneShot(fxSound);
			break;

		case "DoorPounding":
			goDoSomething.GetComponent<Animation>().Play("DoorPounding2");
			yield return new WaitForSeconds(5.5f);
			Camera.main.SendMessage("fadeOut");
			CameraMatchData.cutScene = false;
			GameObject.Find("LoadLevel").SendMessage("LoadLevelA","SurvivalIsland_ShackInterior");
			break;

		case "CameraShelfInLeakRoom_Convo":
			// The first call enables the CountdownIsOnBlocker collider and disables this object's
			// own collider. Over about 3.5 s (1 + 2 + 0.5) it then plays two animations, sets
			// Animator flags on goDoSomething2 and narrows its V_PositionCycler range. Any later
			// call only enables goDoSomething4.
			if(!secondPass)
			{
				secondPass = true;
				GameObject.Find("CountdownIsOnBlocker").GetComponent<Collider>().enabled = true;
				GetComponent<Collider>().enabled = false;
				goDoSomething.GetComponent<Animation>().Play();
				((Animator)goDoSomething2.GetComponent(typeof(Animator))).SetBool("LookingAround", true);
				yield return new WaitForSeconds(1);
				goDoSomething3.GetComponent<Animation>().Play();
				yield return new WaitForSeconds(2);
				((Animator)goDoSomething2.GetComponent(typeof(Animator))).SetBool("Floating", true);
				yield return new WaitForSeconds(0.5f);
				((V_PositionCycler)goDoSomething2.GetComponent(typeof(V_PositionCycler))).upRange = 0.19f;
				((V_PositionCycler)goDoSomething2.GetComponent(typeof(V_PositionCycler))).downRange = 0.17f;
				GetComponent<Collider>().enabled = false;
			}
			else
				goDoSomething4.SetActive(true);
			break;

		case "ChainStartCutscene":
			// Has no waits, so every change here happens in one frame: a collider swap, four lamps
			// turned blue and three objects moved to fixed positions.
			goDoSomething.GetComponent<Animation>().Play();
			GameObject.Find("Z_Face").GetComponent<Collider>().enabled = false;
			GameObject.Find("NumberWheel5").GetComponent<Collider>().enabled = true;
			GameObject.Find("NumberWheel6").GetComponent<Collider>().enabled = true;
			GameObject.Find("NumberWheel7").GetComponent<Collider>().enabled = true;
			GameObject.Find("NumberWheel8").GetComponent<Collider>().enabled = true;
			GameObject.Find("ZLamp").GetComponent<Light>().color = Color.blue;
			GameObject.Find("ZLamp2").GetComponent<Light>().color = Color.blue;
			GameObject.Find("ZLamp3").GetComponent<Light>().color = Color.blue;
			GameObject.Find("ZLamp4").GetComponent<Light>().color = Color.blue;
			goDoSomething2.transform.position = new Vector3(-80.258f,-1.956f,-72.428f);
			goDoSomething3.transform.position = new Vector3(-81.726f,-5.751714f,-53.12f);
			goDoSomething4.transform.position = new Vector3(-68.887f,-7.1f,-77.089f);
			break;

		case "ConvoTripWire":
			goDoSomething.SetActive(true);
			goDoSomething2.SetActive(true);
			goDoSomething3.SetActive(true);
			break;

		case "ConvoJasonIsDead":
			// Same steps as the Jason case: wait 1 s, fade out, then load the same cave scene.
			yield return new WaitForSeconds(1);
			Camera.main.SendMessage("fadeOut");
			GameObject.Find("LoadLevel").SendMessage("LoadLevelA","SurvivalIsland_UndergroundCaveMyles");
			break;

		case "Jason":
			yield return new WaitForSeconds(1);
			Camera.main.SendMessage("fadeOut");
			GameObject.Find("LoadLevel").SendMessage("LoadLevelA","SurvivalIsland_UndergroundCaveMyles");
			break;

		case "OpenerLarry":
			goDoSomething2.SetActive(true);
			break;

		case "Larry1Closer":
			// Three-state gate. The first call only disables this collider and sets secondPass.
			// The second call plays LarryWalk1 and holds Walk for 1 s. Every later call does
			// nothing, because thirdPass is already true.
			if (!secondPass && !thirdPass) {
				GetComponent<Collider>().enabled = false;
				secondPass = true;
				break;
			}
			if (thirdPass)
				break;
			thirdPass = true;
			goDoSomething.GetComponent<Animation>().Play("LarryWalk1");
			((Animator)goDoSomething3.GetComponent(typeof(Animator))).SetBool("Walk", true);
			yield return new WaitForSeconds(1);
			((Animator)goDoSomething3.GetComponent(typeof(Animator))).SetBool("Walk", false);
			break;

		case "Larry2Closer":
			// Same gate as Larry1Closer but with LarryWalk2. After the 1 s walk it also sets
			// QuickTimeCountDown.inPosition.
			if (!secondPass && !thirdPass) {
				GetComponent<Collider>().enabled = false;
				secondPass = true;
				break;
			}
			if (thirdPass)
				break;
			thirdPass = true;
			goDoSomething.GetComponent<Animation>().Play("LarryWalk2");
			((Animator)goDoSomething3.GetComponent(typeof(Animator))).SetBool("Walk", true);
			yield return new WaitForSeconds(1);
			((Animator)goDoSomething3.GetComponent(typeof(Animator))).SetBool("Walk", false);
			QuickTimeCountDown.inPosition = true;
			break;

		case "BoatConvo":
			Camera.main.SendMessage("fadeOut");
			yield return new WaitForSeconds(1);
			// Reparenting comes before the localPosition assignment, so the offset is measured in
			// goDoSomething2's space. Swapping these two lines would put the object somewhere
			// else.
			goDoSomething.transform.parent = goDoSomething2.transform;
			goDoSomething.transform.localPosition = new Vector3(33.8f, 133.5f, -699.2f);
			goDoSomething.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
			goDoSomething3.SetActive(true);
			goDoSomething4.transform.position = new Vector3(211.14f,116.82f,464.42f);
			goDoSomething4.transform.eulerAngles = new Vector3(0.0f,140f,0.0f);
			yield return new WaitForSeconds(3);
			Camera.main.SendMessage("fadeIn");
			((Conversation)GameObject.Find("OnBoatConvo").GetComponent(typeof(Conversation))).startConvo = true;
			break;

		case "DeadCowboy":
			// Only clears the static Profile.lAlive flag.
			Profile.lAlive = false;
			break;

		case "OnBoatConvo":
			// The timeline lasts about 9 s (1 + 4.5 + 1.5 + 1 + 1) and ends by starting the
			// ConvoGoLook conversation.
			Camera.main.SendMessage("fadeOut");
			yield return new WaitForSeconds(1);
			Camera.main.SendMessage("fadeIn");
			goDoSomething.SetActive(true);
			goDoSomething5.SetActive(true);
			goDoSomething3.SetActive(true);
			goDoSomething4.SetActive(true);
			yield return new WaitForSeconds(4.5f);
			GetComponent<AudioSource>().Play();
			// The first line changes only x and the second only y of the Player's local rotation.
			// Each keeps the other components by reading them back, so z is kept.
			GameObject.Find("Player").transform.localEulerAngles = new Vector3(0.585f,GameObject.Find("Player").transform.localEulerAngles.y,GameObject.Find("Player").transform.localEulerAngles.z);
			GameObject.Find("Player").transform.localEulerAngles = new Vector3(GameObject.Find("Player").transform.localEulerAngles.x,192.547f,GameObject.Find("Player").transform.localEulerAngles.z);
			yield return new WaitForSeconds(1.5f);
			((FadeInOut)Camera.main.GetComponent(typeof(FadeInOut))).fadeSpeed = 10;
			Camera.main.SendMessage("fadeOut");
			yield return new WaitForSeconds(1);
			((FadeInOut)Camera.main.GetComponent(typeof(FadeInOut))).fadeSpeed = 1;
			goDoSomething.SetActive(false);
			goDoSomething5.SetActive(false);
			// GameObject.Find returns only active objects, so Peter and Door must still be active
			// when these lines run.
			GameObject.Find("Peter").SetActive(false);
			GameObject.Find("Door").SetActive(false);
			yield return new WaitForSeconds(1);
			Camera.main.SendMessage("fadeIn");
			((Conversation)GameObject.Find("ConvoGoLook").GetComponent(typeof(Conversation))).startConvo = true;
			break;

		case "ConvoOpenTreasureRoom":
			yield return new WaitForSeconds(1);
			Camera.main.SendMessage("fadeOut");
			GameObject.Find("LoadLevel").SendMessage("LoadLevelA","SurvivalIsland_UndergroundSewerMyles");
			break;

		case "ConvoGoLook":
			// The first call hides goDoSomething5 and goDoSomething3. The second call enables
			// three objects, waits 4 s and requests the boat-interior scene.
			if(!secondPass)
			{
				goDoSomething5.SetActive(false);
				goDoSomething3.SetActive(false);
				secondPass = true;
			}
			else
			{
				goDoSomething.SetActive(true);
				goDoSomething2.SetActive(true);
				goDoSomething4.SetActive(true);
				yield return new WaitForSeconds(4);
				Camera.main.SendMessage("fadeOut");
				GameObject.Find("LoadLevel").SendMessage("LoadLevelA","SurvivalIsland_IslandMorningFinalBoatInterior");
				yield return new WaitForSeconds(1);
				// Runs 1 s after the load request, so the CutsceneCamTwo object must still be
				// findable and active at that point.
				GameObject.Find("CutsceneCamTwo").GetComponent<Camera>().enabled = false;
			}
			break;

		case "ConvoGetOnBoat":
			Camera.main.SendMessage("fadeOut");
			GameObject.Find("LoadLevel").SendMessage("LoadLevelA","ClosingCutscene");
			break;
		case "ConvoDeadPeter":
			// The first call plays the turn animation and hides goDoSomething2 after 0.2 s. Later
			// calls run the throw, about 2.8 s in all (1.8 + 0.6 + 0.4), and deactivate Larry
			// last. Larry must still be active for that second Find.
			if(!secondPass)
			{
				goDoSomething.GetComponent<Animation>().Play("TurnAndSeeLarryBoatCocktail");
				yield return new WaitForSeconds(0.2f);
				goDoSomething2.SetActive(false);
				secondPass = true;
			}
			else
			{
				((Animator)GameObject.Find("Larry").GetComponent(typeof(Animator))).SetBool("Throw", true);
				yield return new WaitForSeconds(1.8f);
				goDoSomething5.SetActive(true);
				GameObject.Find("MolotovCocktail").SetActive(false);
				goDoSomething3.transform.localPosition = new Vector3(-0.18f,3.66f,-0.698f);
				yield return new WaitForSeconds(0.6f);
				GameObject.Find("DisableOnFire").SetActive(false);
				((CameraMatchData)goDoSomething3.GetComponent(typeof(CameraMatchData))).focusCamera = true;
				yield return new WaitForSeconds(0.4f);
				goDoSomething4.transform.localPosition = new Vector3(-0.182275f,-1.63f,9.47f);
				goDoSomething4.GetComponent<AudioSource>().Play();
				goDoSomething5.SetActive(false);
				GameObject.Find("Larry").SetActive(false);
			}
			break;

		// All three ending names share one body: enable goDoSomething, hold for 30 s, then load
		// the menu scene.
		case "GoodEnding":
		case "BadEnding":
		case "MixedEnding":
			goDoSomething.SetActive(true);
			yield return new WaitForSeconds(30);
			Camera.main.SendMessage("fadeOut");
			GameObject.Find("LoadLevel").SendMessage("LoadLevelA","SurvivalIsland_Menu");
			break;

		case "RebeccaDeath":
			// Requests the load first, then after 1 s disables the cameras on three slots. The
			// LarryDeath case below does the same.
			Camera.main.SendMessage("fadeOut");
			GameObject.Find("LoadLevel").SendMessage("LoadLevelA","SurvivalIsland_IslandMorningFinal");
			yield return new WaitForSeconds(1);
			goDoSomething.GetComponent<Camera>().enabled = false;
			goDoSomething2.GetComponent<Camera>().enabled = false;
			goDoSomething3.GetComponent<Camera>().enabled = false;
			break;
			
		case "LarryDeath":
			Camera.main.SendMessage("fadeOut");
			GameObject.Find("LoadLevel").SendMessage("LoadLevelA","SurvivalIsland_IslandMorningFinal");
			yield return new WaitForSeconds(1);
			goDoSomething.GetComponent<Camera>().enabled = false;
			goDoSomething2.GetComponent<Camera>().enabled = false;
			goDoSomething3.GetComponent<Camera>().enabled = false;
			break;
		}
	}
	
	/// <summary>
	/// imBusy stays true for waitTime seconds. If two runs overlap, the first one to finish clears
	/// the flag while the other is still waiting.
	/// </summary>
	public IEnumerator WaitTimer (float waitTime)
	{
		imBusy = true;
		yield return new WaitForSeconds(waitTime);
		imBusy = false;
	}
	
	public void Main ()
	{
	
	}
}
