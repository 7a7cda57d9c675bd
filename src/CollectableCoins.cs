/*
 * Shows the shared coin count as "count/10" on the CoinText mesh, and moves the coin icon on
 * screens narrower than 3:2. Start skips this while a level is being deserialized, and
 * OnDeserialized repeats it instead, so the text reference is set either way.
 */
using UnityEngine;

[System.Serializable]
public class CollectableCoins : MonoBehaviour {

	[System.NonSerialized]
	public static int coinTotal = 0;
	private GameObject textCoinDisplay;
	
	[System.NonSerialized]
	public static int coinsSpent = 0;

	
	private float sWidth;
	private float sHeight;
	
	public void Start(){
		if(LevelSerializer.IsDeserializing){
			return;
		}
		textCoinDisplay = GameObject.Find("CoinText");
		(textCoinDisplay.GetComponent(typeof(TextMesh)) as TextMesh).text = coinTotal + "/10";
		
		sWidth = Screen.width;
		sHeight = Screen.height;
		float aspectRatio = sWidth/sHeight;
		
		// Only the object named CollectableCoinIcon moves. For example, 1024x768 gives 1.33 and
		// moves it, while 1920x1080 gives 1.78 and leaves it.
		if(aspectRatio < 1.5f && gameObject.name == "CollectableCoinIcon"){
			print("I need to be moved!");
			Vector3 position = transform.position;
			position.x = -4.1108f;
			transform.position = position;
			position = transform.position;
			position.z = 6.34473f;
			transform.position = position;
		}
	}
	
	public void OnDeserialized(){
		
		textCoinDisplay = GameObject.Find("CoinText");
		(textCoinDisplay.GetComponent(typeof(TextMesh)) as TextMesh).text = coinTotal + "/10";
		
		sWidth = Screen.width;
		sHeight = Screen.height;
		float aspectRatio = sWidth/sHeight;
		
		if(aspectRatio < 1.5f && gameObject.name == "CollectableCoinIcon"){
			print("I need to be moved!");
			Vector3 position = transform.position;
			position.x = -4.1108f;
			transform.position = position;
			position = transform.position;
			position.z = 6.34473f;
			transform.position = position;
		}
		
	}
	
	/// <summary>
	/// Relies on textCoinDisplay having been found in Start or OnDeserialized.
	/// </summary>
	public void UpdateCoinCount(){
		(textCoinDisplay.GetComponent(typeof(TextMesh)) as TextMesh).text = coinTotal + "/10";
	}
	
}
