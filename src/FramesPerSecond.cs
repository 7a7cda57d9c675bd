/*
 * Shows the average frame rate, refreshed every updateInterval seconds.
 */
using UnityEngine;

[System.Serializable]
public class FramesPerSecond : MonoBehaviour
{
	public float updateInterval;
	private float accum = 0;
	private int frames;
	private float timeleft;

	public FramesPerSecond() {

		updateInterval = 0.5f;

	}

	public virtual void Start () {

		timeleft = updateInterval;

	}

	public virtual void Update () {

		timeleft -= Time.deltaTime;
		
		// Each frame adds its instantaneous rate: 30 frames of 1/60 s at timeScale 1 sum to 1800,
		// shown as 60.00.
		accum += Time.timeScale/Time.deltaTime;
		
		++frames;
		
		if( timeleft <= 0.0 )
		
		{
			
			GetComponent<GUIText>().text = (accum / frames).ToString("f2");
		
			timeleft = updateInterval;
		
			accum = 0;
		
			frames = 0;
		
		}

	}
}
