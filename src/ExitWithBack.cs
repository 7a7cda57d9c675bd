/*
 * Quits the application while Escape, the Android back button, is held.
 */
using UnityEngine;

[System.Serializable]
public class ExitWithBack : MonoBehaviour
{
	public virtual void Start () {
		
	}
	
	public virtual void Update () {
		if ( Input.GetKey( KeyCode.Escape ) ) {
     		Application.Quit();
  		}
	}
}
