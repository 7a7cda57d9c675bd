/*
 * Waits five seconds after Start, then loads the scene at build index 1.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class loadlevel : MonoBehaviour
{

	void Start () {
		StartCoroutine(LoadIt());
	}
	
	public IEnumerator LoadIt() {
		yield return new WaitForSeconds(5.0f);
		Application.LoadLevel(1);
	}
}
