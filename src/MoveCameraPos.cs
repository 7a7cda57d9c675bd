/*
 * Declares a component whose Start and Update do nothing.
 */
#pragma warning disable 219
using UnityEngine;

public class MoveCameraPos : MonoBehaviour
{
	
	public void Start()
	{
	
	}
	
	public void Update()
	{
	
	}
}
