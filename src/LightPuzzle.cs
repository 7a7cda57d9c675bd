/*
 * Runs a light puzzle with four circuits, each of which lights two lamps at fixed offsets from its
 * current position. AddToLitArray rebuilds the list of lit lamp indexes from the four positions
 * and recolours the 13 lamps green or red through ChangeLightColors. CheckForWin then compares
 * that list with the 0-based winning set built from winningNumbers. A match moves the borders,
 * disables the four button colliders, plays the component's sound and sets solved to 1.
 * ChangeSelectedCircuit recolours the circuit pieces to mark the circuit that buttonSelected
 * points at.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LightPuzzle : MonoBehaviour
{

	public GameObject buttonRight;

	public GameObject buttonLeft;

	public GameObject buttonDown;

	public GameObject buttonUp;

	public GameObject circuit1;

	public GameObject circuit2;

	public GameObject circuit3;

	public GameObject circuit4;

	public int circuit1Pos;

	public int circuit2Pos;

	public int circuit3Pos;

	public int circuit4Pos;

	public GameObject c1p1;

	public GameObject c1p2;

	public GameObject c1p3;

	public GameObject c2p1;

	public GameObject c2p2;

	public GameObject c2p3;

	public GameObject c3p1;

	public GameObject c3p2;

	public GameObject c3p3;

	public GameObject c4p1;

	public GameObject c4p2;

	public GameObject c4p3;

	public Material greenMat;

	public Material redMat;

	public Material selectedLight;

	public Material unselectedLight;

	public GameObject[] lights;

	/// <summary>
	/// A 1-based circuit index that starts at 1; ChangeSelectedCircuit reacts only to values 1 to
	/// 4.
	/// </summary>
	internal int buttonSelected;

	/// <summary>
	/// Sorted lamp indexes lit by the four circuits, two per circuit, so it holds eight entries
	/// after AddToLitArray; duplicates are kept.
	/// </summary>
	public UnityScript.Lang.Array circuitsLit;

	/// <summary>
	/// winningNumbers shifted down by one to match the 0-based lamp indexes.
	/// </summary>
	public UnityScript.Lang.Array winningA;

	public int[] winningNumbers;

	public GameObject winningBorder;

	public GameObject losingBorder;

	/// <summary>
	/// 0 while unsolved; Win sets it to 1.
	/// </summary>
	public int solved;

	public LightPuzzle()
	{
		buttonSelected = 1;
		circuitsLit = new UnityScript.Lang.Array();
		winningA = new UnityScript.Lang.Array();
	}

	public virtual void Start()
	{
		// winningA has to be filled before AddToLitArray runs, since CheckForWin compares against
		// it.
		CreateWinningNumbers();
		if (!LevelSerializer.IsDeserializing)
		{
			// A fresh start resets every circuit to position 0. A restored game keeps its saved
			// positions and redraws them in OnDeserialized instead.
			circuit1Pos = 0;
			circuit2Pos = 0;
			circuit3Pos = 0;
			circuit4Pos = 0;
			AddToLitArray();
			ChangeSelectedCircuit();
		}
	}

	public virtual void OnDeserialized()
	{
		AddToLitArray();
		ChangeSelectedCircuit();
	}

	public virtual void CreateWinningNumbers()
	{
		for (int i = 0; i < Extensions.get_length(winningNumbers); i++)
		{
			// Example: winningNumbers {1, 4, 7} gives winningA {0, 3, 6}.
			winningA.Add(winningNumbers[i] - 1);
		}
	}

	public virtual void AddToLitArray()
	{
		// Cleared first so the list reflects only the current positions and not earlier moves.
		circuitsLit.Clear();
		// The offsets per circuit are +3, +2, +3 and +4. With every position at 0, the sorted list
		// is {0, 0, 0, 0, 2, 3, 3, 4}.
		circuitsLit.Add(circuit1Pos);
		circuitsLit.Add(circuit1Pos + 3);
		circuitsLit.Add(circuit2Pos);
		circuitsLit.Add(circuit2Pos + 2);
		circuitsLit.Add(circuit3Pos);
		circuitsLit.Add(circuit3Pos + 3);
		circuitsLit.Add(circuit4Pos);
		circuitsLit.Add(circuit4Pos + 4);
		circuitsLit.Sort();
		Debug.Log(circuitsLit);
		// Colours are updated before the win check, so the final lamp state is shown even when Win
		// then runs.
		ChangeLightColors();
		CheckForWin();
	}

	public virtual void CheckForWin()
	{
		// First pass: every winning lamp must be lit, and the method returns at the first one
		// missing.
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(winningA);
		while (enumerator.MoveNext())
		{
			object target = enumerator.Current;
			if (!RuntimeServices.op_Member(target, circuitsLit))
			{
				return;
			}
		}
		// Second pass: every lit lamp must be a winning lamp, so extra lit lamps also block the
		// win. Together the passes compare the two as sets, ignoring order and duplicates, so lit
		// {0, 0, 3, 3} matches winning {0, 3}.
		IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(circuitsLit);
		while (enumerator2.MoveNext())
		{
			object litLamp = enumerator2.Current;
			if (!RuntimeServices.op_Member(litLamp, winningA))
			{
				return;
			}
		}
		Win();
	}

	public virtual void Win()
	{
		// The losing border is moved to world position (-300, -300, -300), while the winning
		// border is placed at its parent's origin.
		losingBorder.transform.position = new Vector3(-300, -300, -300);
		winningBorder.transform.localPosition = new Vector3(0, 0, 0);
		// Disabling the four button colliders stops further input on the solved puzzle.
		buttonRight.GetComponent<Collider>().enabled = false;
		buttonUp.GetComponent<Collider>().enabled = false;
		buttonLeft.GetComponent<Collider>().enabled = false;
		buttonDown.GetComponent<Collider>().enabled = false;
		GetComponent<AudioSource>().Play();
		solved = 1;
	}

	public virtual void ChangeSelectedCircuit()
	{
		// Each case paints the chosen circuit's three pieces with selectedLight, and the pieces of
		// its two neighbours in the cycle 1-2-3-4-1 with unselectedLight. The remaining circuit's
		// pieces are left as they were, and any value outside 1 to 4 changes nothing.
		switch (buttonSelected)
		{
		case 1:
			c1p1.GetComponent<Renderer>().material = selectedLight;
			c1p2.GetComponent<Renderer>().material = selectedLight;
			c1p3.GetComponent<Renderer>().material = selectedLight;
			c2p1.GetComponent<Renderer>().material = unselectedLight;
			c2p2.GetComponent<Renderer>().material = unselectedLight;
			c2p3.GetComponent<Renderer>().material = unselectedLight;
			c4p1.GetComponent<Renderer>().material = unselectedLight;
			c4p2.GetComponent<Renderer>().material = unselectedLight;
			c4p3.GetComponent<Renderer>().material = unselectedLight;
			break;
		case 2:
			c2p1.GetComponent<Renderer>().material = selectedLight;
			c2p2.GetComponent<Renderer>().material = selectedLight;
			c2p3.GetComponent<Renderer>().material = selectedLight;
			c3p1.GetComponent<Renderer>().material = unselectedLight;
			c3p2.GetComponent<Renderer>().material = unselectedLight;
			c3p3.GetComponent<Renderer>().material = unselectedLight;
			c1p1.GetComponent<Renderer>().material = unselectedLight;
			c1p2.GetComponent<Renderer>().material = unselectedLight;
			c1p3.GetComponent<Renderer>().material = unselectedLight;
			break;
		case 3:
			c3p1.GetComponent<Renderer>().material = selectedLight;
			c3p2.GetComponent<Renderer>().material = selectedLight;
			c3p3.GetComponent<Renderer>().material = selectedLight;
			c2p1.GetComponent<Renderer>().material = unselectedLight;
			c2p2.GetComponent<Renderer>().material = unselectedLight;
			c2p3.GetComponent<Renderer>().material = unselectedLight;
			c4p1.GetComponent<Renderer>().material = unselectedLight;
			c4p2.GetComponent<Renderer>().material = unselectedLight;
			c4p3.GetComponent<Renderer>().material = unselectedLight;
			break;
		case 4:
			c4p1.GetComponent<Renderer>().material = selectedLight;
			c4p2.GetComponent<Renderer>().material = selectedLight;
			c4p3.GetComponent<Renderer>().material = selectedLight;
			c1p1.GetComponent<Renderer>().material = unselectedLight;
			c1p2.GetComponent<Renderer>().material = unselectedLight;
			c1p3.GetComponent<Renderer>().material = unselectedLight;
			c3p1.GetComponent<Renderer>().material = unselectedLight;
			c3p2.GetComponent<Renderer>().material = unselectedLight;
			c3p3.GetComponent<Renderer>().material = unselectedLight;
			break;
		}
	}

	public virtual void ChangeLightColors()
	{
		// Lamps 0 to 12 are checked, so lights needs at least 13 entries, and a lit index of 13 or
		// more is never shown.
		for (int lamp = 0; lamp < 13; lamp++)
		{
			bool lit = false;
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(circuitsLit);
			while (enumerator.MoveNext())
			{
				object item = enumerator.Current;
				// Compares the boxed array values by value, so a stored int matches lamp.
				if (RuntimeServices.EqualityOperator(item, lamp))
				{
					lit = true;
				}
			}
			// A lamp lit by more than one circuit is simply green; how many circuits light it does
			// not matter.
			if (lit)
			{
				lights[lamp].GetComponent<Renderer>().material = greenMat;
			}
			else
			{
				lights[lamp].GetComponent<Renderer>().material = redMat;
			}
		}
	}

	public virtual void Main()
	{
	}
}
