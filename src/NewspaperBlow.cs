/*
 * Places a cloth newspaper near the lower right of the screen and prepares looser cloth
 * constraints, which BlowAway applies together with a wind sound.
 */
#pragma warning disable 219
using UnityEngine;

public class NewspaperBlow : MonoBehaviour
{
	
	/// <summary>
	/// Must be assigned, since Start reads its coefficients.
	/// </summary>
	public Cloth cloth;  
	
	public AudioSource gWind;

	public Vector3 screenPosition;
	public ClothSkinningCoefficient[] newConstraints;

	public NewspaperBlow()
	{
		screenPosition = new Vector3(0,0,0);
	}

	public void Start()
	{
		int width = Screen.width;
		int height = Screen.height;
		// Example at 1920 x 1080: x = 1920 - 349.1 = 1570.9, y = 1080 / 3.4 = 317.6, and the point
		// lies 1.3 units in front of the main camera.
		screenPosition = new Vector3(width - (width / 5.5f) ,height / 3.4f ,1.3f);
		gameObject.transform.position = Camera.main.ScreenToWorldPoint(screenPosition);
		

		
		
		// The cloth needs at least 121 coefficients or the writes below throw; the edited array is
		// assigned back to the cloth only in BlowAway.
		newConstraints = cloth.coefficients;
		newConstraints[0].maxDistance = 20;
		newConstraints[1].maxDistance = 20;
		newConstraints[2].maxDistance = 20;
		newConstraints[3].maxDistance = 20;
		newConstraints[4].maxDistance = 20;
		newConstraints[5].maxDistance = 20;
		newConstraints[6].maxDistance = 20;
		newConstraints[7].maxDistance = 20;
		newConstraints[8].maxDistance = 20;
		newConstraints[9].maxDistance = 20;
		newConstraints[10].maxDistance = 20;
		newConstraints[11].maxDistance = 20;
		newConstraints[21].maxDistance = 20;
		newConstraints[32].maxDistance = 20;
		newConstraints[43].maxDistance = 20;
		newConstraints[54].maxDistance = 20;
		newConstraints[65].maxDistance = 20;
		newConstraints[76].maxDistance = 20;
		newConstraints[87].maxDistance = 20;
		newConstraints[98].maxDistance = 20;
		newConstraints[109].maxDistance = 20;
		newConstraints[110].maxDistance = 20;
		newConstraints[112].maxDistance = 20;
		newConstraints[114].maxDistance = 20;
		newConstraints[116].maxDistance = 20;
		newConstraints[118].maxDistance = 20;
		newConstraints[120].maxDistance = 20;
	}
	
	
	public void BlowAway()
	{
		gWind.Play();
		cloth.coefficients = newConstraints;
	}
}
