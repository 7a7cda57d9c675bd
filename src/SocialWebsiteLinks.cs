/*
 * Two public, parameterless methods each pass a fixed web address to Application.OpenURL, which
 * opens it outside the app.
 */
using UnityEngine;

[System.Serializable]
public class SocialWebsiteLinks : MonoBehaviour
{

	public void OpenFacebook () {
		Application.OpenURL("http://facebook.com/examplestudio");
	}	
	
	public void OtherApps () {
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
	}

}
