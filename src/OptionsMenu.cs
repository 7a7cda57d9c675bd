/*
 * Handles taps on the options screen only while the static optionsAreOn is set. Rays from this
 * object's camera pick either a Return button, which saves and hands control back, or a delete
 * button that erases all saved games after six taps. OnGUI shows how many taps are left or that
 * the deletion happened.
 */
#pragma warning disable 219
using UnityEngine;
using System.Collections;

public class OptionsMenu : MonoBehaviour
{
	public static bool optionsAreOn;
	
	private RaycastHit hit;
	private int deleteCount;
	private bool deleteIsOn;
	private bool deleted;
	private GameObject dontDestroy;
	public GameObject cam;
	public GameObject optBlock;
	public GameObject buttonClick;
	public GameObject googleLogin;
	
	
	public void Start()
	{
		deleteCount = 0;
		dontDestroy = GameObject.Find ("DONTDESTROY");
		// Start needs an object named DONTDESTROY, because ResetVars sends it NewGame and then
		// zeroes shared flags and counters.
		ResetVars();
	}

	public void ResetVars()
	{
		dontDestroy.SendMessage ("NewGame");
		CollectableCoins.coinTotal = 0;
		CameraMatch.miscStopTouches = false;
		CameraMatchData.cutScene = false;
		GetItem.InvItemDescEnd = 0;
		GetItem.GetItemEnd = 0;
		LoadingProgress.loadIsStarting = false;

		
	}
	
	
	public void Update()
	{
		if(optionsAreOn == false) return;
			int i = 0;
		Touch[] touchArray = Input.touches;
		// Only touches in the Ended phase count, and each one casts a ray of at most 100 units.
		for(int tcount = touchArray.Length; i < tcount; ++i) {
			if(touchArray[i].phase == TouchPhase.Ended) {
				Ray ray = GetComponent<Camera>().ScreenPointToRay(touchArray[i].position);
				if(Physics.Raycast(ray, out hit, 100)) {
					if(hit.transform.name == "Return"){
					gameObject.SendMessage ("SaveGame");
						cam.GetComponent<Camera>().enabled = true;
						optBlock.GetComponent<Collider>().enabled = true;
						deleteIsOn = false;
						deleted = false;
						deleteCount = 0;
						// optionsAreOn stays true for another 0.1 s, until DelayOn clears it and
						// the matching flag in ConvertJS.
						StartCoroutine(DelayOn());
					}
						
					
					// Taps are ignored once no saves remain, so after a deletion the counter stays
					// at 6 until Return resets it.
					if(hit.transform.name == "DeleteSavedGame" && LevelSerializer.SavedGames.Count > 0)
					{
							buttonClick.GetComponent<AudioSource>().Play();
							deleteIsOn = true;
							deleteCount ++;
							if(deleteCount >= 6)
							{
								LevelSerializer.SavedGames.Clear();
								LevelSerializer.SaveDataToPlayerPrefs();
								deleted = true;
								deleteIsOn = false;
							}
					}

				}
			}
		}
	}
	
	
	
	public void OnGUI()
	{
		if(optionsAreOn == false) return;
		if(deleteIsOn)
		{
			// Example: after two taps 6 - 2 = 4 more taps are shown; the font is 5% of the screen
			// height, 54 px at 1080.
			int tapsLeft = 6 - deleteCount;
			GUI.skin.label.fontSize = (int)(0.05f * Screen.height);
			GUI.Label(new Rect(Screen.width * 0.25f , Screen.height * 0.85f, Screen.width, Screen.height * 0.25f),"Tap 'Delete' " + tapsLeft + " more times to delete forever.");
		}
		if(deleted)
		{
			GUI.skin.label.fontSize = (int)(0.05f * Screen.height);
			GUI.Label(new Rect(Screen.width * 0.25f , Screen.height * 0.85f, Screen.width, Screen.height * 0.25f),"Saved Game has been deleted!");
		}
		
	}

	public IEnumerator DelayOn()
	{
		yield return new WaitForSeconds(0.1f);
		optionsAreOn = false;
		ConvertJS.optionsMenuIsOn = false;
	}
}
