/*
 * Scrolls the main texture diagonally by offset (t·s/3, −t·s/3), e.g. (1, −1) at speed 0.1 after
 * 30 s.
 */
using UnityEngine;

[System.Serializable]
public class UVScroller_simple : MonoBehaviour
{
	public float scrollSpeed = 0.1f;

	void Update()
	{
		var offY = Time.time * scrollSpeed;

		GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", new Vector2(offY / 3, offY / -3) );
	}
}
