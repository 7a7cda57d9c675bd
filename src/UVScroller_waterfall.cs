/*
 * Scrolls the main, bump and foam layers by elapsed time times scrollSpeed; the foam's vertical
 * offset grows twice as fast, and horizontal rates are 1/3, 1/3.5 and 1/4.
 */
using UnityEngine;

[System.Serializable]
public class UVScroller_waterfall : MonoBehaviour
{
	public float scrollSpeed = 0.1f;

	void Update()
	{
		var offY = Time.time * scrollSpeed;

		var material = GetComponent<Renderer>().material;
		material.SetTextureOffset ("_MainTex", new Vector2(offY/3, offY));
		material.SetTextureOffset("_BumpMap", new Vector2(offY/3.5f, offY));					
		material.SetTextureOffset("_FoamTex", new Vector2(offY / 4, offY * 2));			
	}
}
