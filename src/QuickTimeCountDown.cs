/*
 * Runs a 60-step countdown shown in two GUIText objects and ticks every 1.13 s, so it ends about
 * 67.8 s after Start. At zero it closes any open item name, inventory, status view or
 * conversation, and stops itself through WinStop. It then applies each loss flag set on the
 * component: it clears the matching alive flag on Profile and plays that death. WinStop is public,
 * so it can also be called alone; that stops the timer and hides the countdown.
 */
#pragma warning disable 219
using UnityEngine;
using System.Collections;

public class QuickTimeCountDown : MonoBehaviour
{
	public GameObject countdown;
	public GameObject countdownS;
	public GameObject setActiveGO;
	public GameObject setActiveGO2;
	private int timeRemaining;
	private GameObject player;
	
	public bool JasonLoss;
	public bool KayleighLoss;
	public bool RebeccaLoss;
	public bool MylesLoss;
	
	public GameObject iStatus;
	
	public ParticleEmitter particleEm;
	
	public static bool inPosition;
	public static bool countdownOn;
	
	public QuickTimeCountDown()
	{
		timeRemaining = 60;
	}
	
	public void Start()
	{
		player = GameObject.Find("Player");
		timeRemaining = 60;
		// The first tick comes 1.13 s after Start and then one every 1.13 s; the static
		// countdownOn marks the timer as running.
		InvokeRepeating("CountDown",1.13f,1.13f);
		countdownOn = true;
		GameObject.Find("iMenu").GetComponent<GUITexture>().enabled = false;
	}
	
	public void CountDown()
	{
		timeRemaining --;
		countdown.GetComponent<GUIText>().text = timeRemaining.ToString();
		countdownS.GetComponent<GUIText>().text = timeRemaining.ToString();
		
		// Each of the last ten ticks, 0 included, flashes the main text red for 0.1 s.
		if(timeRemaining <= 10)
		{
			StartCoroutine(FlashRed());
		}

		
		if(timeRemaining == 0)
		{
			if(ItemSelect.showItemName)
			{
				ItemSelect.showItemName = false;
				player.SendMessage("GUIxOff");
				player.SendMessage("GUIOn");
			}
			if(Inventory.inventoryToggled)
			{
				player.GetComponent<Camera>().enabled = true;
				// Switches back from the inventory camera to the player camera and hides the
				// inventory close button.
				GameObject.Find("InventoryCamera").GetComponent<Camera>().enabled = false;
				Inventory.inventoryToggled = false;
				GameObject.Find("iInvX").GetComponent<GUITexture>().enabled = false;
			}
			if(Profile.iStatusOn)
			{
				player.SendMessage("GUIxOff");
				player.SendMessage("GUIOn");
				GameObject.Find ("iStatus").SetActive(false);
				Profile.iStatusOn = false;
			}
			
			
			if(Conversation.theresAConvoOn)
			{
				if(GameObject.Find("Larry1Closer")) GameObject.Find("Larry1Closer").SetActive(false);
				if(GameObject.Find("Larry2Closer")) GameObject.Find("Larry2Closer").SetActive(false);
				if(GameObject.Find("CrateTip")) GameObject.Find("CrateTip").SetActive(false);
				Conversation.theresAConvoOn = false;
			}
			// Cancels every invoke on this component, not only CountDown.
			CancelInvoke();
			countdownOn = false;
			GameObject.Find("iGUI").GetComponent<GUITexture>().enabled = true;
			WinStop();
			if(JasonLoss)
			{
				Profile.jAlive = false;
				JasonDead();
			}
			
			if(KayleighLoss)
			{
				Profile.kAlive = false;
				StartCoroutine(KayleighDead());
			}
			
			if(RebeccaLoss)
			{
				Profile.rAlive = false;
				StartCoroutine(RebeccaDead());
			}
			
			// This loss only clears the alive flag; no death sequence follows.
			if(MylesLoss)
			{
				Profile.mAlive = false;
			}

		}
	}
	
	public IEnumerator FlashRed()
	{
		countdown.GetComponent<GUIText>().color = Color.red;
		yield return new WaitForSeconds(0.1f);
		countdown.GetComponent<GUIText>().color = Color.white;
	}
	
	public void WinStop()
	{
		CancelInvoke("CountDown");
		GameObject.Find ("iGUI").GetComponent<GUITexture>().enabled = true;
		countdownOn = false;
		GetComponent<GUITexture>().enabled = false;
		countdown.SetActive(false);
		countdownS.SetActive(false);
	}
	
	/// <summary>
	/// Sets AxeDeath on the Animator of the object named Dragon Axe, which must be active for Find
	/// to return it.
	/// </summary>
	public void JasonDead()
	{
		((Animator)GameObject.Find ("Dragon Axe").GetComponent(typeof(Animator))).SetBool("AxeDeath",true);
	}
	
	/// <summary>
	/// Plays the death animation, then 0.1 s later starts the particle burst and the dead
	/// conversation; 1.6 s after that it stops the particles and turns off the collider of
	/// CountdownIsOnBlocker.
	/// </summary>
	public IEnumerator KayleighDead()
	{
		((Animator)GameObject.Find ("Kayleigh").GetComponent(typeof(Animator))).SetBool("Dead",true);
		yield return new WaitForSeconds(0.1f);
		particleEm.emit = true;
		((Conversation)GameObject.Find("ConvoDeadKayleigh").GetComponent(typeof(Conversation))).startConvo = true;
		yield return new WaitForSeconds(1.6f);
		particleEm.emit = false;
		GameObject.Find ("CountdownIsOnBlocker").GetComponent<Collider>().enabled = false;
	}
	
	public IEnumerator RebeccaDead()
	{
		Debug.Log("Rebecca Is Dead!");
		// Find returns only active objects, so the death camera, Rebecca and Larry must all be
		// active when this runs.
		GameObject rCam = GameObject.Find ("RebeccaDeathCam");
		((Camera)rCam.GetComponent(typeof(Camera))).enabled = true;
		rCam.GetComponent<Animation>().Play();
		GameObject.Find("Rebecca").SetActive(false);
		GameObject.Find("Larry").SetActive(false);
		setActiveGO.SetActive(true);
		
		yield return new WaitForSeconds(0.15f);
		setActiveGO2.SetActive(true);
		yield return new WaitForSeconds(2f);
		((Conversation)GameObject.Find("RebeccaDeath").GetComponent(typeof(Conversation))).startConvo = true;
	}
}
