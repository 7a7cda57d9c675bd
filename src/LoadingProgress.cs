/*
 * Loads a scene asynchronously behind a loading camera and shows the percentage in this object's
 * GUIText. LoadLevelA and LoadLevelMenu start the load with activation held back, wait, then
 * switch from the main camera to the loading camera and set loadIsOn. After that, Update writes
 * the progress every frame and allows the scene to activate.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class LoadingProgress : MonoBehaviour
{

	internal AsyncOperation asyncProgress;

	internal bool loadIsOn;

	internal GameObject loadingCamera;

	internal int fProgress;

	[NonSerialized]
	public static bool loadIsStarting;

	static LoadingProgress()
	{
		loadIsStarting = false;
	}

	public virtual void Awake()
	{
		loadingCamera = GameObject.Find("LoadingCamera");
	}

	public virtual void Update()
	{
		if (loadIsOn)
		{
			// progress runs from 0 to 1 and is scaled and truncated, so 0.9 shows as "Loading
			// 90%".
			fProgress = (int)(asyncProgress.progress * 100);
			GetComponent<GUIText>().text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("Loading ", fProgress), "%");
			asyncProgress.allowSceneActivation = true;
		}
	}

	public virtual IEnumerator LoadLevelA(string levelName)
	{
		print("Load is starting");
		loadIsStarting = true;
		asyncProgress = Application.LoadLevelAsync(levelName);
		// Activation stays held back until Update allows it, which happens only after the
		// one-second wait and the camera switch.
		asyncProgress.allowSceneActivation = false;
		yield return new WaitForSeconds(1);
		loadIsStarting = false;
		VolumeFadeOut.fadeOutMusic = false;
		loadingCamera.GetComponent<Camera>().enabled = true;
		Camera.main.SendMessage("FadeOver");
		Camera.main.enabled = false;
		loadIsOn = true;
	}

	public virtual IEnumerator LoadLevelMenu(string levelName)
	{
		asyncProgress = Application.LoadLevelAsync(levelName);
		asyncProgress.allowSceneActivation = false;
		yield return new WaitForSeconds(4);
		VolumeFadeOut.fadeOutMusic = false;
		asyncProgress.allowSceneActivation = true;
		loadingCamera.GetComponent<Camera>().enabled = true;
		Camera.main.SendMessage("FadeOver");
		Camera.main.enabled = false;
		loadIsOn = true;
	}

	public virtual void Main()
	{
	}
}
