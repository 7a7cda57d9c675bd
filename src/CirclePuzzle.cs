/*
 * Ends a four-piece rotation puzzle. When all four rotation values read zero, it locks the
 * buttons, plays sounds and the door animation, then loads the next level.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CirclePuzzle : MonoBehaviour {

	public GameObject piece1;
	public GameObject piece2;
	public GameObject piece3;
	public GameObject piece4;
	
	public int p1Rot;
	public int p2Rot;
	public int p3Rot;
	public int p4Rot;
	
	public GameObject b1;
	public GameObject b2;
	public GameObject b3;
	public GameObject b4;
	
	/// <summary>
	/// Does nothing unless every piece is back at rotation zero. When solved, the sequence takes
	/// about two seconds across the two waits.
	/// </summary>
	public IEnumerator CheckForWin(){
	 if(p1Rot == 0 && p2Rot == 0 && p3Rot == 0 && p4Rot == 0){
		print("Win!");
		b1.GetComponent<Collider>().enabled = false;
		b2.GetComponent<Collider>().enabled = false;
		b3.GetComponent<Collider>().enabled = false;
		b4.GetComponent<Collider>().enabled = false;
		GameObject.Find("BG").GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1.0f);
		GameObject.Find("Door").GetComponent<Animation>().Play();
		GameObject.Find("Door").GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1.0f);
		Camera.main.SendMessage("fadeOut");
		GameObject.Find("LoadLevel").SendMessage("LoadLevelA", "SurvivalIsland_UndergroundBunkerMyles");
	 	}
	}
	
}
