#pragma warning disable 219
using UnityEngine;

/// <summary>
/// Only holds text; Start and Update are empty, so other components read these fields.
/// </summary>
public class ObjectDescription : MonoBehaviour
{
	public string objectName; //Name of the object that will be displayed when clicked.
	public string objectDescription; //description of the object that will be displayed when clicked.
	public string objectSuccessDescription; //Description sent out on item selection success.
	public bool objectSuccess; //Description has been displayed object.

	public void Start()
	{
	
	}
	
	public void Update()
	{
	
	}
}
