/*
 * Plays this GameObject's AudioSource delayTime seconds after Start, waiting in a coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DelayAudioPlayOnAwake : MonoBehaviour {

	public float delayTime;
	// Use this for initialization
	void Start () {
		StartCoroutine(playAudio());
	}
	
	public IEnumerator playAudio () {
		yield return new WaitForSeconds(delayTime);
		GetComponent<AudioSource>().Play();
	}
	
}
