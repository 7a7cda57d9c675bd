/*
 * Turns the object once at start to face the main camera.
 */
using UnityEngine;

[System.Serializable]
public class FaceCamera : MonoBehaviour
{
	public virtual void Start () {
		transform.LookAt(Camera.main.transform);		
	}
	
	public virtual void Update () {
	}
}
