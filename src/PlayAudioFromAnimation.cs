/*
 * Plays sfx or sfx2 as a one-shot on this object's AudioSource when the matching method is called.
 */
#pragma warning disable 219
using UnityEngine;

public class PlayAudioFromAnimation : MonoBehaviour
{
	public AudioClip sfx;
	public AudioClip sfx2;

	public void PlaySoundFX()
	{
		GetComponent<AudioSource>().PlayOneShot(sfx);
	}
	
	public void PlaySoundFX2()
	{
		GetComponent<AudioSource>().PlayOneShot(sfx2);
	}
}
