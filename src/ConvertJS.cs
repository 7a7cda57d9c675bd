using UnityEngine;

/// <summary>
/// The options button. OptionsMenu reads optionsAreOn and clears both flags when the screen closes.
/// </summary>
[System.Serializable]
public class ConvertJS : MonoBehaviour
{
	public static bool optionsMenuIsOn;

	public void OpenOptions () {
		optionsMenuIsOn = true;
		OptionsMenu.optionsAreOn = true;
	}
}
