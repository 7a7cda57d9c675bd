/*
 * Tests for the island's puzzles: keypads, knight wheels, coupled rings, light circuits, water
 * valves, number wheels, doors and animal heads. Each test builds a scene from named objects with
 * Make, Far, Btn and Act, fills component fields directly or by reflection, steps the engine, then
 * taps objects through Press. It asserts on component state, materials, drawn text, the loaded
 * level name and Engine.errors. Btn places buttons on a ring around the origin using the
 * per-instance counter slot, and Press aims the main camera from the origin at each one. Some
 * tests load a level again through Engine.AddLevel to check that the new copy starts fresh and
 * takes input.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PuzzleTests : GameTest
{
	/// <summary>
	/// Counts the buttons Btn has made in this test, which picks the next one's direction and
	/// height. xUnit builds a new instance for each test, so every test starts at zero.
	/// </summary>
	int slot;
	/// <summary>
	/// Shared materials; tests compare them with Assert.Same, so what counts is the instance and
	/// not the name.
	/// </summary>
	static readonly Material green = new Material { name = "green" }, red = new Material { name = "red" }, off = new Material { name = "off" };

	// Player, HUD, the loader and the GetItem path that sends DoSomething to "NoMsgDoSomething" objects.
	static void Level()
	{
		Player();
		GameObject.Find("iCompass").AddComponent<Compass1>();
		GameObject.Find("iProfile").AddComponent<Profile>();
		Make("DONTDESTROY", typeof(DontDestroyOnLoad));
		var get = Make("InventoryCamera", typeof(GetItem)).GetComponent<GetItem>();
		get.iMenu = GameObject.Find("iMenu").GetComponent<GUITexture>();
		get.iInv = GameObject.Find("iGUI").GetComponent<GUITexture>();
		Make("LoadingCamera", typeof(Camera)).GetComponent<Camera>().enabled = false;
		Make("LoadLevel", typeof(LoadingProgress), typeof(GUIText));
	}

	// A tappable box 1.8 units from the origin, each in its own direction.
	GameObject Btn(string name, params Type[] types)
	{
		// The BoxCollider comes first on every button so the centre tap can hit it, and On can
		// read whether the button still takes taps.
		var go = Make(name, types.Prepend(typeof(BoxCollider)).ToArray());
		// Each slot is 30 degrees further round, so twelve buttons fill one ring.
		double a = slot * Math.PI / 6;
		// Integer division raises the ring 1.2 for every twelve buttons. For example, slot 13
		// gives an angle of 390, which is 30 degrees, and a height of 1.2. The increment runs
		// after the angle was taken from the old value.
		go.transform.position = new Vector3((float)Math.Sin(a) * 1.8f, slot++ / 12 * 1.2f, (float)Math.Cos(a) * 1.8f);
		return go;
	}

	GameObject Act(string name, GameObject rec, params Type[] types)
	{
		// Act buttons carry DoSomethingScript, which the GetItem path set up in Level reaches
		// through the tag.
		var go = Btn(name, types.Prepend(typeof(DoSomethingScript)).ToArray());
		go.tag = "NoMsgDoSomething";
		// rec is the object the button acts on; it may be null, as for the flood door.
		go.GetComponent<DoSomethingScript>().setActiveRec = rec;
		return go;
	}

	static GameObject Far(string name, params Type[] types)
	{
		var go = Make(name, types);
		// Fifty units below the origin, far under the buttons, so no ray that Press casts towards
		// a button passes through these objects.
		go.transform.position = new Vector3(0, -50, 0);
		return go;
	}

	static GameObject Convo(string name, string line, params Type[] types)
	{
		var go = Far(name, types.Append(typeof(Conversation)).ToArray());
		// Only the text after the prefix is what tests later look for in Drawn().
		go.GetComponent<Conversation>().line1 = "m|" + line;
		return go;
	}

	// Turns the camera at the origin to each object in turn and taps the screen centre.
	static void Press(params GameObject[] gos)
	{
		foreach (var go in gos) {
			// The camera sits at the origin, so the look direction is simply the object's position
			// vector.
			Camera.main.transform.position = Vector3.zero;
			Camera.main.transform.rotation = Quaternion.LookRotation(go.transform.position);
			TapCenter();
			// A quarter second after each tap lets that tap play out before the next one.
			Run(0.25f);
		}
	}

	/// <summary>
	/// An enabled collider is taken to mean the object still answers taps; solved puzzles switch
	/// theirs off.
	/// </summary>
	static bool On(GameObject go) => go.GetComponent<Collider>().enabled;

	GameObject[] Keypad<T>(params string[] names) where T : MonoBehaviour
	{
		Level();
		Make("Group88", typeof(AudioSource));
		Make("crScreen", typeof(AudioSource));
		var num = Engine.Prefab("Num");
		// ToArray forces the lazy Select here, so buttons take their slots in the order the names
		// are given.
		return names.Select(n => {
			var b = Btn(n, typeof(T));
			// T must declare public fields with these exact names. Otherwise GetField returns null
			// and the call throws.
			foreach (var f in new[] { "pos1", "pos2", "pos3", "pos4" }) typeof(T).GetField(f).SetValue(b.GetComponent<T>(), Make(f));
			typeof(T).GetField("insNumber").SetValue(b.GetComponent<T>(), num);
			return b;
		}).ToArray();
	}

	GameObject[] CrateKeypad()
	{
		// k[0] to k[3] are the digits 2, 3, 8 and 5.
		var k = Keypad<ButtonPress>("but2", "but3", "but8", "but5");
		Make("CardReaderPuzzle", typeof(AudioSource));
		Make("CutsceneView", typeof(CameraMatchData));
		Make("Cutscene2View", typeof(CameraMatchData));
		Make("CrateSlide", typeof(Animation), typeof(AudioSource));
		Make("Cover", typeof(Animation), typeof(AudioSource));
		// One frame passes before the test taps anything.
		Engine.Step();
		return k;
	}

	[Fact]
	public void KeypadWrongCodeClearsThenRightCodeLoadsBunker()
	{
		var k = CrateKeypad();
		// Digits 5, 3, 8 are a wrong code; a third entered digit exists as newNum3.
		Press(k[3], k[1], k[2]);
		Assert.NotNull(GameObject.Find("newNum3"));
		Run(1);
		// After a second the wrong entry has been cleared.
		Assert.Null(GameObject.Find("newNum1"));
		// Digits 2, 3, 8 are the right code: the crate and cover animations play, and then the
		// bunker level loads.
		Press(k[0], k[1], k[2]);
		Run(5);
		Assert.True(GameObject.Find("CrateSlide").GetComponent<Animation>().isPlaying);
		Assert.True(GameObject.Find("Cover").GetComponent<Animation>().isPlaying);
		Run(2);
		Assert.Equal("SurvivalIsland_UndergroundBunkerRebecca", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
		AKeypadLoadedAgainTakesTaps<ButtonPress>("but2");
	}

	void AKeypadLoadedAgainTakesTaps<T>(string button) where T : MonoBehaviour
	{
		GameObject[] k = null;
		// k stays null until the level actually loads and this builder runs.
		Engine.AddLevel("Keypad", () => k = Keypad<T>(button));
		Application.LoadLevel("Keypad");
		// A short run lets the load take place before k is used.
		Run(0.1f);
		Press(k[0]);
		Assert.NotNull(GameObject.Find("newNum1"));
	}

	[Fact]
	public void KeypadIgnoresTapsWhileAWrongCodeIsChecked()
	{
		var k = CrateKeypad();
		// Three fives make a wrong code, and the following 2 arrives during the check. No newNum1
		// is left afterwards, so that tap was dropped, while the tap after the check is taken.
		Press(k[3], k[3], k[3], k[0]);
		Run(1);
		Assert.Null(GameObject.Find("newNum1"));
		Press(k[0]);
		Assert.NotNull(GameObject.Find("newNum1"));
	}

	[Fact]
	public void FourDigitKeypadFreesJasonAfterAWrongTry()
	{
		// k[0] to k[3] are the digits 4, 6, 8 and 0. The test enters 4688 as the wrong try and
		// 4680 as the right one.
		var k = Keypad<ButtonPress2>("but4", "but6", "but8", "but0");
		var watch = Gui("iWatch", new Rect(0, 0, 10, 10));
		var qt = watch.AddComponent<QuickTimeCountDown>();
		qt.countdown = Make("countdown", typeof(GUIText));
		qt.countdownS = Make("countdownS", typeof(GUIText));
		var reader = Far("CardReaderPuzzle2", typeof(BoxCollider), typeof(AudioSource));
		// The card reader starts untappable; a correct code turns it on and turns off the table.
		reader.GetComponent<Collider>().enabled = false;
		var table = Far("table_lowpoly", typeof(BoxCollider));
		Make("CutScene", typeof(CameraMatchData));
		Make("CutScene2", typeof(CameraMatchData));
		Make("Restraint_RF", typeof(Animation), typeof(AudioSource));
		var jason = Convo("JasonTied", "Thanks for freeing me");
		var axe = Make("IdleAxe");
		axe.SetActive(false);
		var bloody = Make("JasonBloody");
		Make("Dragon Axe");
		// Every button needs the same character and axe references, since any one of them may
		// finish the code.
		foreach (var b in k) { b.GetComponent<ButtonPress2>().jason = jason; b.GetComponent<ButtonPress2>().idleAxe = axe; }
		Engine.Step();
		Press(k[0], k[1], k[2], k[2]);
		Run(1);
		Assert.Null(GameObject.Find("newNum4"));
		Press(k[0], k[1], k[2], k[3]);
		// The right code stops the countdown at once.
		Assert.False(QuickTimeCountDown.countdownOn);
		Assert.True(On(reader) && !On(table));
		Run(6);
		// After six seconds the tied character has been moved to its fixed freed position.
		Assert.Equal(new Vector3(-92.349f, -7.0787f, -18.228f), jason.transform.position);
		Assert.True(axe.activeSelf && !bloody.activeSelf);
		Assert.Contains("Thanks for freeing me", Drawn());
		Assert.Empty(Engine.errors);
		AKeypadLoadedAgainTakesTaps<ButtonPress2>("but4");
	}

	(KnightPuzzle, GameObject, GameObject) Knights()
	{
		Level();
		var kp = Make("Knights", typeof(KnightPuzzle), typeof(AudioSource)).GetComponent<KnightPuzzle>();
		// Every public GameObject field of KnightPuzzle gets an object named after it, so each
		// knight and highlight exists.
		foreach (var f in typeof(KnightPuzzle).GetFields().Where(f => f.FieldType == typeof(GameObject))) f.SetValue(kp, Make(f.Name, typeof(AudioSource)));
		// p is then pointed at the real player instead of the stand-alone object made for it.
		kp.p = GameObject.Find("Player");
		// Only the first highlight starts visible.
		kp.highlightPos2.SetActive(false);
		kp.highlightPos3.SetActive(false);
		kp.highlightPos4.SetActive(false);
		Make("simplecage");
		Make("cagebottomcrashed", typeof(AudioSource));
		var w1 = Act("Wheel1", kp.gameObject, typeof(Animation));
		var w2 = Act("Wheel2", kp.gameObject, typeof(Animation));
		Engine.Step();
		return (kp, w1, w2);
	}

	[Fact]
	public void KnightsAllFacingOneDropTheCage()
	{
		var (kp, w1, w2) = Knights();
		// Eight taps do not finish the puzzle; the ninth, on w1, drops the cage.
		Press(w1, w1, w1, w2, w1, w2, w2, w1);
		Assert.True(w1.activeSelf);
		Press(w1);
		Run(2.2f);
		Assert.False(w1.activeSelf || w2.activeSelf || kp.highlightPos4.activeSelf || kp.camTreasure.activeSelf);
		Assert.Equal(new Vector3(-84.25f, -1.4f, -108.78f), kp.p.transform.position);
		Assert.True(kp.cageCrashed.GetComponent<AudioSource>().isPlaying);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void HighlightWrapsAndKnightsTurnInPairs()
	{
		var (kp, w1, w2) = Knights();
		// Three w2 taps move the highlight from 1 to 4, and w1 then turns the knights at that
		// position.
		Press(w2, w2, w2, w1);
		Assert.True(kp.highlightPos4.activeSelf && !kp.highlightPos3.activeSelf);
		Assert.Equal((2, 4, 1, 3, 4), (kp.knightULPos, kp.knightLLPos, kp.knightURPos, kp.knightLRPos, kp.knightCPos));
		Assert.Equal(90, kp.knightUR.transform.eulerAngles.y, 3);
		Assert.Equal(0, kp.knightUL.transform.eulerAngles.y, 3);
		// A fourth w2 wraps the highlight from 4 back to 1, and w1 there moves UL from 2 to 3, UR
		// from 1 to 2 and the centre knight from 4 to 1.
		Press(w2, w1);
		Assert.True(kp.highlightPos1.activeSelf && !kp.highlightPos4.activeSelf);
		Assert.Equal((3, 2, 1), (kp.knightULPos, kp.knightURPos, kp.knightCPos));
	}

	(CirclePuzzle, GameObject[]) Circle(int p1, int p2, int p3, int p4)
	{
		Level();
		var cp = Make("CirclePuzzle", typeof(CirclePuzzle), typeof(AudioSource)).GetComponent<CirclePuzzle>();
		(cp.p1Rot, cp.p2Rot, cp.p3Rot, cp.p4Rot) = (p1, p2, p3, p4);
		(cp.piece1, cp.piece2, cp.piece3, cp.piece4) = (Make("piece1"), Make("piece2"), Make("piece3"), Make("piece4"));
		// Button1 to Button4 all act on the puzzle object, which reads their taps.
		var b = Enumerable.Range(1, 4).Select(i => Act("Button" + i, cp.gameObject, typeof(Animation))).ToArray();
		(cp.b1, cp.b2, cp.b3, cp.b4) = (b[0], b[1], b[2], b[3]);
		Make("BG", typeof(AudioSource));
		Make("Door", typeof(Animation), typeof(AudioSource));
		Engine.Step();
		return (cp, b);
	}

	[Fact]
	public void RingsAtZeroOpenTheDoorAndLoadTheBunker()
	{
		var (cp, b) = Circle(3, 4, 4, 0);
		Press(b[2], b[0]);
		// One tap short of the goal, the buttons still answer.
		Assert.True(On(b[0]));
		Press(b[1]);
		// With every ring at zero, every button is switched off.
		Assert.DoesNotContain(b, On);
		Run(1);
		Assert.True(GameObject.Find("Door").GetComponent<Animation>().isPlaying);
		Run(2.5f);
		Assert.Equal("SurvivalIsland_UndergroundBunkerMyles", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CoupledRingsTurn72DegreesAndWrapAtFive()
	{
		var (cp, b) = Circle(1, 1, 1, 4);
		Press(b[3], b[2]);
		// Rings wrap at five, so ring 4 goes from 4 to 0.
		Assert.Equal((2, 1, 3, 0), (cp.p1Rot, cp.p2Rot, cp.p3Rot, cp.p4Rot));
		Assert.Equal(0, cp.piece4.transform.eulerAngles.z, 3);
		// Each step is 72 degrees, so position 3 reads 216 and position 0 reads 0.
		Assert.Equal(216, cp.piece3.transform.eulerAngles.z, 3);
		Assert.True(b.All(On));
	}

	static readonly Material sel = new Material { name = "sel" }, unsel = new Material { name = "unsel" };

	LightPuzzle Lights(string id, params int[] target)
	{
		var lp = Make("Lights" + id, typeof(LightPuzzle), typeof(AudioSource)).GetComponent<LightPuzzle>();
		// Fields whose names begin with "button" become taps named "Button" plus the rest of the
		// name, so buttonRight becomes "ButtonRight". The other fields get renderers named after
		// the field plus id, so that three puzzles in one scene keep separate names.
		foreach (var f in typeof(LightPuzzle).GetFields().Where(f => f.FieldType == typeof(GameObject)))
			f.SetValue(lp, f.Name.StartsWith("button") ? Act("Button" + f.Name.Substring(6), lp.gameObject, typeof(Animation), typeof(AudioSource)) : Make(f.Name + id, typeof(Renderer)));
		// Thirteen lamps, lamp0 to lamp12.
		lp.lights = Enumerable.Range(0, 13).Select(i => Make("lamp" + i, typeof(Renderer))).ToArray();
		(lp.greenMat, lp.redMat, lp.selectedLight, lp.unselectedLight, lp.winningNumbers) = (green, red, sel, unsel, target);
		return lp;
	}

	static Material Mat(GameObject go) => go.GetComponent<Renderer>().sharedMaterial;

	[Fact]
	public void LitLampsMatchingTheTargetSolveTheCircuit()
	{
		Level();
		var lp = Lights("", 1, 2, 4, 5);
		Engine.Step();
		// The first piece of circuit 1 starts selected.
		Assert.Same(sel, Mat(lp.c1p1));
		// Right moves the selected circuit, and Down passes the selection to the next circuit.
		Press(lp.buttonRight, lp.buttonDown);
		Assert.Same(green, Mat(lp.lights[2]));
		Assert.Same(sel, Mat(lp.c2p1));
		Assert.Same(unsel, Mat(lp.c1p1));
		Assert.Equal(0, lp.solved);
		Press(lp.buttonRight);
		// Moving circuit 2 turns lamp 2 red and lamp 1 green, which solves the puzzle.
		Assert.Same(red, Mat(lp.lights[2]));
		Assert.Same(green, Mat(lp.lights[1]));
		Assert.Equal(1, lp.solved);
		// The losing border is parked at -300 on every axis.
		Assert.Equal(new Vector3(-300, -300, -300), lp.losingBorder.transform.position);
		Assert.False(On(lp.buttonRight) || On(lp.buttonLeft) || On(lp.buttonUp) || On(lp.buttonDown));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CircuitsStopAtTheirLimitsAndSelectionWraps()
	{
		Level();
		var lp = Lights("", 13);
		Engine.Step();
		Press(lp.buttonLeft);
		// Left at the start position leaves the circuit where it is.
		Assert.Equal(0, lp.circuit1.transform.localPosition.x);
		// Up from circuit 1 wraps round to circuit 4.
		Press(lp.buttonUp);
		Assert.Same(sel, Mat(lp.c4p1));
		for (int i = 0; i < 9; i++) Press(lp.buttonRight);
		// The ninth Right is ignored, so the circuit stays at position 8, which is x -12.
		Assert.Equal(8, lp.circuit4Pos);
		Assert.Equal(-12, lp.circuit4.transform.localPosition.x, 3);
		Assert.Same(green, Mat(lp.lights[12]));
		// Down from circuit 4 wraps back to circuit 1.
		Press(lp.buttonDown);
		Assert.Same(sel, Mat(lp.c1p1));
		Assert.Same(unsel, Mat(lp.c4p1));
	}

	[Fact]
	public void TreasureDoorNeedsAllThreeCircuits()
	{
		Level();
		var lps = new[] { Lights("A", 13), Lights("B", 13), Lights("C", 13) };
		var door = Act("DoorToTreasureRoom", lps[0].gameObject);
		(door.GetComponent<DoSomethingScript>().setActiveRecToo, door.GetComponent<DoSomethingScript>().setActiveRecThree) = (lps[1].gameObject, lps[2].gameObject);
		Convo("Convo_DoorNotOpen", "It won't open");
		Engine.Step();
		// Puzzle B stays unsolved, so the door refuses and shows its conversation.
		lps[0].solved = lps[2].solved = 1;
		Press(door);
		Assert.Contains("It won't open", Drawn());
		Run(4);
		lps[1].solved = 1;
		Press(door);
		Run(1.5f);
		Assert.Equal("SurvivalIsland_UndergroundTreasureRoomCalvavex", Application.loadedLevelName);
	}

	GameObject[] segs;

	// Up and down taps for each valve: [0] raises valve 1, [1] lowers it, [2] raises valve 2...
	GameObject[] Valves()
	{
		Level();
		// Sixteen segments v1L1 to v4L4; k/4+1 is the valve and k%4+1 the level, so k 6 gives
		// v2L3.
		segs = Enumerable.Range(0, 16).Select(k => Far($"v{k / 4 + 1}L{k % 4 + 1}", typeof(Renderer))).ToArray();
		var taps = Enumerable.Range(0, 8).Select(k => {
			// Two taps per valve: even k raises valve k/2+1 and odd k lowers it, so k 5 lowers
			// valve 3.
			var v = Btn("V" + k, typeof(WaterValve)).GetComponent<WaterValve>();
			(v.valve, v.turnRight, v.waterMatOff, v.waterMatGreen, v.waterMatRed) = (GameObject.Find("ValveHandle" + (k / 2 + 1)) ?? Make("ValveHandle" + (k / 2 + 1), typeof(Animation), typeof(AudioSource)), k % 2 == 0, off, green, red);
			// Each segment goes into the WaterValve field with the same name.
			foreach (var s in segs) typeof(WaterValve).GetField(s.name).SetValue(v, s);
			return v.gameObject;
		}).ToArray();
		Convo("Kayleigh", "Thank you!", typeof(V_PositionCycler), typeof(Animator));
		Make("Cutscene", typeof(CameraMatchData));
		Far("WaterBoxDecoration", typeof(BoxCollider)).GetComponent<Collider>().enabled = false;
		Make("WaterBoxPuzzle", typeof(AudioSource));
		Make("Glass", typeof(Animation));
		Make("Daylight Water");
		Make("Nighttime Water");
		Far("CountdownIsOnBlocker", typeof(BoxCollider));
		Make("light_ThisSide", typeof(Renderer), typeof(FixLight));
		foreach (var t in taps) (t.GetComponent<WaterValve>().wf, t.GetComponent<WaterValve>().deadKay) = (Make("wf", typeof(ParticleEmitter)), Make("deadKay"));
		return taps;
	}

	/// <summary>
	/// Counts which of the four static flags v{v}L1On to v{v}L4On are set, giving that valve's
	/// level from 0 to 4. The flags are static, so every WaterValve shares them.
	/// </summary>
	static int Level(int v) => Enumerable.Range(1, 4).Count(j => (bool)typeof(WaterValve).GetField($"v{v}L{j}On").GetValue(null));

	void Drain(GameObject[] t)
	{
		// Four raises on valve 4 and four on valve 2 do not drain the water yet.
		Press(t[6], t[6], t[6], t[6], t[2], t[2], t[2], t[2]);
		Assert.False(WaterValve.waterDrained);
		// Lowering valve 2 once brings the levels to 3, 3, 0, 4, which drains it.
		Press(t[3]);
		Assert.Equal((3, 3, 0, 4), (Level(1), Level(2), Level(3), Level(4)));
		Assert.True(WaterValve.waterDrained);
	}

	[Fact]
	public void ValvesAt3304SaveKayleighAndOpenTheFloodDoor()
	{
		var t = Valves();
		var flood = Act("Door_Flood", null);
		Engine.Step();
		Drain(t);
		// Won: no arrow takes input any more.
		Press(t[4]);
		Assert.Equal((3, 3, 0, 4), (Level(1), Level(2), Level(3), Level(4)));
		// segs[8] is v3L1, which stays off the green material.
		Assert.NotSame(green, Mat(segs[8]));
		Run(3.2f);
		var kay = GameObject.Find("Kayleigh");
		Assert.True(kay.GetComponent<Animator>().GetBool("Saved"));
		Assert.Contains("Thank you!", Drawn());
		var light = GameObject.Find("light_ThisSide");
		Assert.Same(green, Mat(light));
		Assert.True(light.GetComponent<FixLight>().sbGreen);
		Run(3.5f);
		Press(flood);
		Run(1.5f);
		Assert.Equal("SurvivalIsland_UndergroundBunkerCalvavex2", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void FloodDoorStaysShutUntilDrainedAndDeadKayleighIsShown()
	{
		var t = Valves();
		var flood = Act("Door_Flood", null, typeof(Conversation));
		flood.GetComponent<Conversation>().line1 = "m|The door is flooded";
		// A static flag, set here so the dead branch runs when the water drains.
		Profile.kAlive = false;
		Engine.Step();
		Press(flood);
		Assert.Contains("The door is flooded", Drawn());
		Run(3.5f);
		var kay = GameObject.Find("Kayleigh");
		Drain(t);
		Run(3.2f);
		// In this branch the live character is hidden and the dead one placed at a fixed local
		// position.
		Assert.False(kay.activeSelf);
		Assert.Equal(Quaternion.Euler(152.2f, -90, -95).eulerAngles, kay.transform.localEulerAngles);
		Assert.Equal(new Vector3(0.316f, -0.151f, 0.05f), t[3].GetComponent<WaterValve>().deadKay.transform.localPosition);
		Assert.True(GameObject.Find("light_ThisSide").GetComponent<FixLight>().sbGreen);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AValveLevelLoadedAgainAfterTheWinBeginsUnsolved()
	{
		GameObject[] t = null;
		Engine.AddLevel("Flood", () => t = Valves());
		Application.LoadLevel("Flood");
		// Two steps let the loaded level finish setting up before the taps.
		Engine.Step();
		Engine.Step();
		Drain(t);
		Application.LoadLevel("Flood");
		Run(0.1f);
		Press(t[0]);
		// One raise on valve 1 also raises valve 3, the same result as from fresh levels at zero,
		// so the win has not carried over.
		Assert.Equal((1, 0, 1, 0), (Level(1), Level(2), Level(3), Level(4)));
	}

	[Fact]
	public void ValveLevelsAreCoupledAndStayWithinZeroToFour()
	{
		var t = Valves();
		Engine.Step();
		// Five raises stop at 4, and valve 3 rises with valve 1.
		Press(t[0], t[0], t[0], t[0], t[0]);
		Assert.Equal((4, 4), (Level(1), Level(3)));
		// segs[3] is v1L4, red at the top, while the lower segment segs[0] is green.
		Assert.Same(red, Mat(segs[3]));
		Assert.Same(green, Mat(segs[0]));
		Press(t[5], t[3]);
		Assert.Equal((3, 0, 2, 0), (Level(1), Level(2), Level(3), Level(4)));
		// segs[11] is v3L4 and segs[3] is v1L4, both off once their levels drop.
		Assert.Same(off, Mat(segs[11]));
		Assert.Same(off, Mat(segs[3]));
	}

	SpinWheel[] Wheels(params int[] targets)
	{
		Level();
		var w = Enumerable.Range(0, 4).Select(i => Btn("number" + (i + 5), typeof(SpinWheel), typeof(AudioSource)).GetComponent<SpinWheel>()).ToArray();
		// Every wheel gets its own target and references to all four wheels, so any wheel can
		// check the whole set.
		for (int i = 0; i < 4; i++) (w[i].numOfSpinsForWin, w[i].number5, w[i].number6, w[i].number7, w[i].number8) = (targets[i], w[0].gameObject, w[1].gameObject, w[2].gameObject, w[3].gameObject);
		Make("Zodiac_Numbers_Puzzle", typeof(AudioSource));
		Convo("ConvoOpenTreasureRoom", "The wall slides open");
		Engine.Step();
		return w;
	}

	[Fact]
	public void WheelsAtTheirNumbersOpenTheTreasureRoom()
	{
		var w = Wheels(1, 0, 2, 0);
		// Targets 1, 0, 2, 0: one tap on wheel 0 and two on wheel 2.
		Press(w[0].gameObject, w[2].gameObject);
		Assert.True(On(w[0].gameObject));
		Press(w[2].gameObject);
		Assert.DoesNotContain(w, x => On(x.gameObject));
		Assert.Contains("The wall slides open", Drawn());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TenTurnsBringAWheelBackToZero()
	{
		var w = Wheels(0, 0, 0, 1);
		Press(w[0].gameObject);
		// Each tap turns a wheel 36 degrees about x, so ten taps make a full turn.
		Assert.Equal(36, w[0].transform.eulerAngles.x, 3);
		Press(w[3].gameObject);
		// Wheel 3 has reached its target, but wheel 0 at 1 has not, so the wheels still answer.
		Assert.True(On(w[3].gameObject));
		for (int i = 0; i < 9; i++) Press(w[0].gameObject);
		// Nine more taps make ten, and the count wraps back to 0. That matches every target, so
		// wheel 3 goes off.
		Assert.Equal(0, w[0].countOfSpins);
		Assert.True((w[0].transform.forward - Vector3.forward).magnitude < 0.001f);
		Assert.False(On(w[3].gameObject));
	}

	[Fact]
	public void DoorsOpenOnlyInTheOrderLLRLLR()
	{
		Level();
		var dp = Make("DoorPuzzle", typeof(DoorPuzzle), typeof(AudioSource));
		var fx = new AudioClip();
		var l = Act("DoorL", dp, typeof(Animation), typeof(AudioSource));
		var r = Act("DoorR", dp, typeof(Animation), typeof(AudioSource));
		// Both doors get both doors as second and third receivers and share one sound clip.
		foreach (var d in new[] { l, r }) (d.GetComponent<DoSomethingScript>().setActiveRecToo, d.GetComponent<DoSomethingScript>().setActiveRecThree, d.GetComponent<DoSomethingScript>().fxSound) = (l, r, fx);
		Engine.Step();
		// Only the last six taps, with the final R, spell L L R L L R; the earlier wrong taps must
		// not stop the match.
		Press(l, r, l, l, l, l, l, r, l, l);
		Assert.NotEqual("Open", r.GetComponent<Animation>().playing);
		Press(r);
		Assert.Equal("Open", r.GetComponent<Animation>().playing);
		Assert.Same(fx, dp.GetComponent<AudioSource>().lastOneShot);
		Assert.False(On(l) || On(r));
	}

	[Fact]
	public void AnimalHeadsInOrderAfterTheJewelBoxOpenTheShelf()
	{
		Level();
		var lamp = Make("Lamp");
		var hide = Make("ShelfProp");
		var show = Make("SecretShelf", typeof(AudioSource));
		show.SetActive(false);
		var cams = new[] { Make("CameraEntrance"), Make("CameraShelf") };
		Convo("Convo_AnimalWin", "The shelf slides away");
		var h = new[] { "Deer", "Bear", "Boar", "Wolf" }.Select(n => {
			var b = Act("Button_" + n, lamp, typeof(AudioSource));
			// Each head has a child "Button" that holds the Animation.
			Make("Button", typeof(Animation)).transform.parent = b.transform;
			(b.GetComponent<DoSomethingScript>().setActiveRecToo, b.GetComponent<DoSomethingScript>().setActiveRecThree) = (hide, show);
			return b;
		}).ToArray();
		// The skull starts untappable; opening the jewel box turns it on.
		var skull = Far("Deer_Skull", typeof(Animation), typeof(BoxCollider));
		skull.GetComponent<Collider>().enabled = false;
		var box = Act("JewelBox", skull, typeof(Animator));
		Engine.Step();
		// Heads tapped before the jewel box is opened solve nothing.
		Press(h);
		Assert.True(On(h[3]));
		Press(box);
		Run(3.5f);
		Assert.True(On(skull));
		// Deer, Bear, Wolf, Boar is the wrong order, so nothing is solved.
		Press(h[0], h[1], h[3], h[2], h[3]);
		Assert.True(On(h[3]));
		// Deer, Bear, Boar, Wolf in order moves the lamp, swaps the shelf and turns off both
		// cameras.
		Press(h);
		Assert.DoesNotContain(h, On);
		Assert.Equal(new Vector3(187.81f, 121.7f, 157.21f), lamp.transform.position);
		Assert.True(show.activeSelf && !hide.activeSelf && !cams[0].activeSelf && !cams[1].activeSelf);
		Assert.Contains("The shelf slides away", Drawn());
		Assert.Empty(Engine.errors);
	}
}
