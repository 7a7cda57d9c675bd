/*
 * Runs a rotation puzzle of four outer knights and one centre knight, each tracking a facing from
 * 1 to 4. RotateHighlight steps a selection through four positions and shows the matching
 * highlight object. RotateKnights turns the centre knight and the pair chosen by that highlight 90
 * degrees, advances their counters, then starts CheckForWin. When all five counters read 1, the
 * win coroutine hides the puzzle, fades out, moves the object in p, swaps the cage for its crashed
 * form and fades back in.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
[System.Serializable]
public class KnightPuzzle : MonoBehaviour {
	public int highlightPosition = 1;
	public GameObject highlightPos1;
	public GameObject highlightPos2;
	public GameObject highlightPos3;
	public GameObject highlightPos4;
	public GameObject knightUL;
	public GameObject knightLL;
	public GameObject knightUR;
	public GameObject knightLR;
	public GameObject knightC;
	public int knightULPos = 2;
	public int knightLLPos = 4;
	public int knightURPos = 4;
	public int knightLRPos = 2;
	public int knightCPos = 3;
	public GameObject camTreasure;
	public GameObject cageCrashed;
	public GameObject p;
	public virtual void RotateHighlight ()
	{
		// Cycles 1→2→3→4→1. Each step hides only the previous highlight, so the shown object has
		// to match highlightPosition from the start.
		if (highlightPosition != 4) highlightPosition++;
		else highlightPosition = 1;
		if (highlightPosition == 1) {
			highlightPos1.SetActive(true);
			highlightPos4.SetActive(false);
		}
		if (highlightPosition == 2) {
			highlightPos2.SetActive(true);
			highlightPos1.SetActive(false);
		}
		if (highlightPosition == 3) {
			highlightPos3.SetActive(true);
			highlightPos2.SetActive(false);
		}
		if (highlightPosition == 4) {
			highlightPos4.SetActive(true);
			highlightPos3.SetActive(false);
		}
	}

	public virtual void RotateKnights ()
	{
		// The centre knight turns on every call. The pairs are: position 1 UL+UR, 2 LL+LR, 3
		// UL+LL, 4 UR+LR. For example, LL starts at 4 and wraps to 1 on its first turn.
		if (knightCPos < 4) knightCPos++;
		else knightCPos = 1;
		knightC.transform.Rotate(0,90,0);
		if (highlightPosition == 1) {
			if (knightULPos < 4) knightULPos++;
			else knightULPos = 1;
			knightUL.transform.Rotate(0,90,0);
			if (knightURPos < 4) knightURPos++;
			else knightURPos = 1;
			knightUR.transform.Rotate(0,90,0);
		}
		if (highlightPosition == 2) {
			if (knightLLPos < 4) knightLLPos++;
			else knightLLPos = 1;
			knightLL.transform.Rotate(0,90,0);
			if (knightLRPos < 4) knightLRPos++;
			else knightLRPos = 1;
			knightLR.transform.Rotate(0,90,0);
		}
		if (highlightPosition == 3) {
			if (knightULPos < 4) knightULPos++;
			else knightULPos = 1;
			knightUL.transform.Rotate(0,90,0);
			if (knightLLPos < 4) knightLLPos++;
			else knightLLPos = 1;
			knightLL.transform.Rotate(0,90,0);
		}
		if (highlightPosition == 4) {
			if (knightURPos < 4) knightURPos++;
			else knightURPos = 1;
			knightUR.transform.Rotate(0,90,0);
			if (knightLRPos < 4) knightLRPos++;
			else knightLRPos = 1;
			knightLR.transform.Rotate(0,90,0);
		}
		StartCoroutine(CheckForWin());
	}

	public virtual IEnumerator CheckForWin ()
	{
		// If any counter is not 1, the check ends with no effect.
		if (knightULPos != 1) yield break;
		if (knightLLPos != 1) yield break;
		if (knightURPos != 1) yield break;
		if (knightLRPos != 1) yield break;
		if (knightCPos != 1) yield break;
		highlightPos1.SetActive(false);
		highlightPos2.SetActive(false);
		highlightPos3.SetActive(false);
		highlightPos4.SetActive(false);
		GameObject.Find("Wheel1").SetActive(false);
		GameObject.Find("Wheel2").SetActive(false);
		GetComponent<AudioSource>().Play();
		Camera.main.SendMessage("fadeOut");
		// The one-second waits let the fade hide the move and the cage swap.
		yield return new WaitForSeconds (1);
		Vector3 pPos = p.transform.position;
		pPos.x = -84.25f;
		pPos.y = -1.4f;
		pPos.z = -108.78f;
		p.transform.position = pPos;
		p.transform.eulerAngles = new Vector3(21.24f,356.17f,0);
		camTreasure.SetActive(false);
		GameObject.Find("simplecage").SetActive(false);
		cageCrashed.transform.localPosition = new Vector3(-83.60793f,-5.94f,-103.4447f);
		cageCrashed.GetComponent<AudioSource>().Play();
		GameObject.Find("cagebottomcrashed").GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds (1);
		Camera.main.SendMessage("fadeIn");
	}
}
