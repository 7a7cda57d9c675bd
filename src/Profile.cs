/*
 * Shows the current character's portrait as a touchable GUITexture that opens the status view, and
 * holds static alive flags that QuickTimeCountDown clears. Start loads that character's inventory
 * through DONTDESTROY and sets the portrait. Update opens the status view only when no other mode
 * flag is blocking touches.
 */
#pragma warning disable 219
using UnityEngine;
using System.Collections;

public class Profile : MonoBehaviour
{
	public static bool mAlive = true;
	public static bool kAlive = true;
	public static bool jAlive = true;
	public static bool rAlive = true;
	public static bool lAlive = true;
	
	public Texture2D mImg;
	public Texture2D rImg;
	public Texture2D jImg;
	public Texture2D kImg;
	public Texture2D invMale;
	public Texture2D invFemale;
	
	public string currentProfile;
	private bool invOnDelay;
	public static bool iStatusOn;
	public GameObject iStatus;
	private GameObject player;
	
	public Profile()
	{
		currentProfile = "m";
	}
	
	public void Start()
	{
		GameObject.Find ("DONTDESTROY").SendMessage("LoadInventory", currentProfile);
		SetProfilePic();
		player = GameObject.Find ("Player");
	}
	
	public void SetProfilePic()
	{
		// m and j use the male inventory image, r and k the female one; any other value leaves
		// both textures unchanged.
		switch (currentProfile)
		{
		case "m":
			gameObject.GetComponent<GUITexture>().texture = mImg;
			GameObject.Find ("iGUI").GetComponent<GUITexture>().texture = invMale;
			break;
		case "r":
			GameObject.Find ("iGUI").GetComponent<GUITexture>().texture = invFemale;
			gameObject.GetComponent<GUITexture>().texture = rImg;
			break;
		case "j":
			gameObject.GetComponent<GUITexture>().texture = jImg;
			GameObject.Find ("iGUI").GetComponent<GUITexture>().texture = invMale;
			break;
		case "k":
			gameObject.GetComponent<GUITexture>().texture = kImg;
			GameObject.Find ("iGUI").GetComponent<GUITexture>().texture = invFemale;
			break;
		}
	}
	
	
	public void Update()
	{
		// Every one of these static flags must be false before a touch is checked.
		if(invOnDelay) return;
		if(CameraMatch.matchIsOn) return;
		if(CameraMatch.miscStopTouches) return;
		if(InvXGUI.iGUIxShowing) return;
		if(Inventory.inventoryToggled) return;
		if(LevelStartCutscene.disableTouches) return;
		if(ToggleMenu.paused) return;
		if(Tutorial.TutorialIsOn) return;
		
		if(Input.touchCount > 0)
		{
			Touch touch = Input.touches[0];
			if(touch.phase == TouchPhase.Began)
				if(gameObject.GetComponent<GUITexture>().HitTest(touch.position))
					if(!Conversation.theresAConvoOn && gameObject.GetComponent<GUITexture>().enabled && !CameraMatch.miscStopTouches)
					{
						player.SendMessage("GUIOff");
						player.SendMessage("GUIxOn");
						// Blocks another open for 0.5 s; iStatusOn lets QuickTimeCountDown close
						// the view when time runs out.
						StartCoroutine(InvOnDelay());
						iStatus.SetActive(true);
						iStatusOn = true;
					}
		}
	}
	
	
	public IEnumerator InvOnDelay()
	{
		invOnDelay = true;
		yield return new WaitForSeconds(0.5f);
		invOnDelay = false;
	}
}
