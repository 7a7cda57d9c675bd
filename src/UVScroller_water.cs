/*
 * Scrolls three texture layers of the renderer's material by elapsed time times scrollSpeed: every
 * layer has the same vertical rate, and horizontal rates are 1/2, 1/2 and 1/4.
 */
using UnityEngine;

[System.Serializable]
public class UVScroller_water : MonoBehaviour
{
	public float scrollSpeed = 0.1f;

	void Update()
	{
		var offY = Time.time * scrollSpeed;

		var material = GetComponent<Renderer>().material;
		material.SetTextureOffset ("_MainTex", new Vector2(offY * 0.5f, offY * 1) );
		material.SetTextureOffset("_HeightTex", new Vector2(offY / 2, offY * 1));			
		material.SetTextureOffset("_FoamTex", new Vector2(offY / 4, offY * 1));			
	}

}
