/*
 * Start and Update have empty bodies, so the component adds no behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class CirclePuzzleButton : MonoBehaviour {

	public void Start () {
	
	}
	
	public void Update () {
	
	}
}
