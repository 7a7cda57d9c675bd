/*
 * Spins the object around Vector3.back at speed degrees per second; at 10, one turn takes 36 s.
 */
#pragma warning disable 219
using UnityEngine;

public class RotateGO : MonoBehaviour
{
	public float speed;
	
	public RotateGO()
	{
		speed = 10;
	}
	
	public void Update()
	{
		transform.Rotate(Vector3.back, speed * Time.deltaTime);
	}
}
