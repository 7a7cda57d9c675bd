/*
 * Each frame copies targetTransform's world position onto this object, and its forward direction
 * too when faceForward is set; Start caches this object's transform for that use.
 */
using UnityEngine;

[System.Serializable]
public class FollowTransform : MonoBehaviour {

	private Transform thisTransform;
	
	public Transform targetTransform;
	
	public bool faceForward = false;
	
	public void Start () {
		thisTransform = this.transform;
	}
	
	// Update is called once per frame
	public void Update () {
	
		// targetTransform must be assigned before the first Update runs.
		thisTransform.position = targetTransform.position;
		
		if (faceForward)
			thisTransform.forward = targetTransform.forward;
	}
}
