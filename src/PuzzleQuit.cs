/*
 * Declares puzzle-exit fields and a static flag but no behaviour.
 */
#pragma warning disable 219
using UnityEngine;

public class PuzzleQuit : MonoBehaviour
{
	private string desc;
	public static bool puzzleActive;
	private RaycastHit hit;
}
