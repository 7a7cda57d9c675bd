/*
 * Drives conversation scripts with taps and timed engine steps, and checks the text drawn, the HUD
 * textures enabled and the static flags left afterwards. Conversation objects are tagged
 * StartConvo and get their line1, line2… fields by reflection. In these tests an m| line is drawn
 * with the name Myles, an r| line appears under a Rebecca label, a d| line runs at once without
 * being drawn, and an empty line ends the conversation. Bridge and Ask build and open a
 * conversation that hands on to questions leading to ConvoSub1 and ConvoSub2. The asserted timings
 * are a 0.6-second wait before a skip takes effect and three seconds per line, plus an allowance
 * that grows with the line's length.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ConversationTests : GameTest
{
	/// <summary>Fills line1, line2... of a conversation script as the inspector would.</summary>
	static T Lines<T>(GameObject go, params string[] lines) where T : Component
	{
		var c = go.GetComponent<T>();
		// Field names are built from the position, so lines[0] goes to line1; a type with no field
		// of that name makes GetField return null, and SetValue then throws.
		for (int i = 0; i < lines.Length; i++) typeof(T).GetField("line" + (i + 1)).SetValue(c, lines[i]);
		return c;
	}

	/// <summary>A "StartConvo" object straight ahead of the player with a Conversation and ac.</summary>
	static Conversation Convo(string name, float distance, params string[] lines)
	{
		var go = Ahead(name, distance, typeof(Conversation), typeof(ac));
		go.tag = "StartConvo";
		return Lines<Conversation>(go, lines);
	}

	static GUITexture Hud(string name) => GameObject.Find(name).GetComponent<GUITexture>();

	[Fact]
	public void TappedConversationShowsEachLineAndGivesTheHudBack()
	{
		Player();
		var talking = Make("Rebecca", typeof(Animator), typeof(TalkingChar)).GetComponent<Animator>();
		Convo("DeadCowboy", 1.5f, "r|Who goes there?", "d|", "m|Only me.");
		Engine.Step();
		TapCenter();
		var label = Engine.drawn.Single(d => d.kind == "Label");
		Assert.Equal(("Rebecca", new Color(1, 0.2f, 0)), (label.text, label.contentColor));
		Assert.Equal("Who goes there?", Engine.drawn.Single(d => d.kind == "Box").text);
		Assert.True(talking.GetBool("Talking"));
		Assert.False(Hud("iGUI").enabled);
		// "Who goes there?" is still up at 2.9 seconds and gone by 3.1. The d| line after it runs
		// in the same step, clearing Talking and Profile.lAlive, and "Only me." is shown at once.
		Run(2.9f);
		Assert.Contains("Who goes there?", Drawn());
		Run(0.2f);
		Assert.Equal(new[] { "Only me.", "Myles" }, Drawn());
		Assert.False(talking.GetBool("Talking"));
		Assert.False(Profile.lAlive);
		// By 0.7 seconds into the last line the 0.6-second skip wait has passed, so the tap ends
		// the conversation and gives the HUD back.
		Run(0.7f);
		Tap(GameObject.Find("iSkipDialog"));
		Assert.Empty(Drawn());
		Assert.True(Hud("iGUI").enabled);
		Assert.False(Hud("iSkipDialog").enabled);
		Assert.False(Conversation.theresAConvoOn);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void SkipWaitsPointSixSecondsAndALineLastsThreeSecondsPlusItsReadingAllowance()
	{
		Player();
		var c = Convo("Convo", 1.5f, "m|One", "m|" + new string('a', 110), "m|Three");
		c.startLevelConvo = true;
		Engine.Step();
		// A tap at 0.4 seconds is too early and One stays up; after another 0.2 seconds a tap
		// moves on to the long line.
		Run(0.4f);
		Tap(GameObject.Find("iSkipDialog"));
		Assert.Contains("One", Drawn());
		Run(0.2f);
		Tap(GameObject.Find("iSkipDialog"));
		Assert.Contains(new string('a', 110), Drawn());
		// The 110-character line is still up at 7.2 seconds and replaced by 7.4, so its allowance
		// over the three-second base is about 4.2 to 4.4 seconds. The five-character Three lasts
		// about three seconds flat.
		Run(7.2f);
		Assert.Contains(new string('a', 110), Drawn());
		Run(0.2f);
		Assert.Contains("Three", Drawn());
		Run(2.8f);
		Assert.Contains("Three", Drawn());
		Run(0.2f);
		Assert.Empty(Drawn());
	}

	[Fact]
	public void DoLinesRunAtOnceTheFirstEmptyLineEndsItAndDestroyObjRemovesTheObject()
	{
		Player();
		// The d| line runs in the first step and the empty third line ends the conversation after
		// Hello, so the fourth line is never reached.
		var c = Convo("DeadCowboy", 1.5f, "d|", "m|Hello", "", "m|Never shown");
		c.destroyObj = true;
		c.startLevelConvo = true;
		Engine.Step();
		Assert.False(Profile.lAlive);
		Assert.Equal(new[] { "Hello", "Myles" }, Drawn());
		Run(1);
		Tap(GameObject.Find("iSkipDialog"));
		Assert.Empty(Drawn());
		// With destroyObj set, the skip first moves the object to (-300, -300, -300), and the
		// object is destroyed within the next 0.15 seconds.
		Assert.Equal(new Vector3(-300, -300, -300), c.transform.position);
		Assert.True(c);
		Run(0.15f);
		Assert.False(c);
		Run(5);
		Assert.DoesNotContain("Never shown", Drawn());
		Assert.True(Hud("iGUI").enabled);
	}

	[Fact]
	public void OnlyANearTapOnTheObjectOrThePlayerWalkingInStartsIt()
	{
		Player();
		var other = Convo("Other", 0, "m|Other");
		var near = Convo("Near", 2.6f, "m|Near");
		// Other is moved ten units off and made a trigger, so only something walking into it can
		// start it. A centre tap does nothing with Near at 2.6 units and starts it at 1.5.
		other.transform.position = new Vector3(10, 0, 10);
		other.GetComponent<BoxCollider>().isTrigger = true;
		Engine.Step();
		TapCenter();
		Assert.Empty(Drawn());
		near.transform.position = new Vector3(0, 0, 1.5f);
		TapCenter();
		Assert.Equal(new[] { "Near", "Myles" }, Drawn());
		// After Near's three-second line, an untagged BoxCollider standing on Other for two steps
		// does not start it. Once tagged Player, placed at the origin and then moved onto Other,
		// the walker does start it.
		Run(3.2f);
		var walker = Make("Walker", typeof(BoxCollider));
		walker.transform.position = new Vector3(10, 0, 10);
		Engine.Step();
		Engine.Step();
		Assert.Empty(Drawn());
		walker.transform.position = Vector3.zero;
		walker.tag = "Player";
		Engine.Step();
		walker.transform.position = new Vector3(10, 0, 10);
		Engine.Step();
		Engine.Step();
		Assert.Equal(new[] { "Other", "Myles" }, Drawn());
	}

	[Fact]
	public void InACutsceneTheSkipButtonStaysHiddenAndTheHudOff()
	{
		Player();
		Hud("iSkipDialog").enabled = false;
		// With the skip texture off and cutScene set, the tap at one second does nothing and Watch
		// runs its full three seconds; afterwards the HUD stays off.
		CameraMatchData.cutScene = true;
		Convo("Convo", 1.5f, "m|Watch").startLevelConvo = true;
		Engine.Step();
		Run(1);
		Tap(GameObject.Find("iSkipDialog"));
		Assert.False(Hud("iSkipDialog").enabled);
		Assert.Contains("Watch", Drawn());
		Run(2.5f);
		Assert.Empty(Drawn());
		Assert.False(Hud("iGUI").enabled);
		Assert.False(Conversation.theresAConvoOn);
	}

	/// <summary>
	/// A "StartConvo" object ahead of the player whose conversation hands on to its questions (q1
	/// leads to ConvoSub1, q2 to ConvoSub2), the exit texture and the joysticks; the player camera
	/// is named "Camera" as ConvoSub1/2 and ConvoExit look for, CameraMatch also sits on "Player".
	/// </summary>
	static GameObject Bridge(bool q2Enabled)
	{
		Player().name = "Camera";
		Make("Player", typeof(CameraMatch));
		Make("Dual Joysticks");
		var q1 = Gui("iGUIQuestion1", new Rect(40, 500, 600, 60));
		var q2 = Gui("iGUIQuestion2", new Rect(40, 360, 600, 60));
		var exit = Gui("iGUIXConvo", new Rect(1180, 20, 80, 80));
		exit.AddComponent<ConvoExit>();
		// The textures start disabled, so their being enabled later comes from the conversation.
		foreach (var g in new[] { q1, q2, exit }) g.GetComponent<GUITexture>().enabled = false;
		var go = Convo("Bridge", 1.5f, "m|I need to ask you something.", "d|").gameObject;
		var b = go.AddComponent<ConvoBridge>();
		(b.q1, b.q2, b.q2Enabled) = ("Where were you?", "Who did it?", q2Enabled);
		Lines<ConvoSub1>(go.AddComponent<ConvoSub1>().gameObject, "d|", "m|At home.");
		Lines<ConvoSub2>(go.AddComponent<ConvoSub2>().gameObject, "d|", "m|Not me.");
		go.AddComponent<SubConvoDiversion>();
		return go;
	}

	/// <summary>Taps the bridge's conversation and waits for its line to hand on to the questions.</summary>
	static void Ask()
	{
		Engine.Step();
		TapCenter();
		Assert.Equal(new[] { "I need to ask you something.", "Myles" }, Drawn());
		Run(3.5f);
	}

	[Fact]
	public void TappedConversationOpensItsQuestionsThatPlayTheirSubConversationsUntilTheExit()
	{
		Bridge(true);
		var sticks = GameObject.Find("Dual Joysticks");
		Ask();
		Assert.Equal(new[] { "Where were you?", "Who did it?" }, Drawn());
		Assert.True(Hud("iGUIXConvo").enabled);
		Assert.True(Conversation.theresAConvoOn);
		Assert.False(Hud("iGUI").enabled);
		// Question 1 plays ConvoSub1 with the joysticks hidden and ConvoSub2.guilty set. After
		// that 3.2-second line the questions return, and question 2 clears guilty again.
		Tap(GameObject.Find("iGUIQuestion1"));
		Assert.Equal(new[] { "At home.", "Myles" }, Drawn());
		Assert.False(sticks.activeSelf);
		Assert.True(ConvoSub2.guilty);
		Run(3.2f);
		Assert.Equal(new[] { "Where were you?", "Who did it?" }, Drawn());
		Tap(GameObject.Find("iGUIQuestion2"));
		Assert.Equal(new[] { "Not me.", "Myles" }, Drawn());
		Assert.False(ConvoSub2.guilty);
		Run(3.2f);
		Assert.Equal(new[] { "Where were you?", "Who did it?" }, Drawn());
		// The exit takes effect within 0.3 seconds and puts all four static flags back to false.
		Tap(GameObject.Find("iGUIXConvo"));
		Run(0.3f);
		Assert.Empty(Drawn());
		Assert.True(sticks.activeSelf);
		Assert.True(Hud("iGUI").enabled);
		Assert.False(Hud("iGUIQuestion1").enabled || Hud("iGUIXConvo").enabled);
		Assert.False(CameraMatch.miscStopTouches || Conversation.inSubConvo || ConvoBridge.convoExit || Conversation.theresAConvoOn);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void WithOneQuestionTheSubConversationEndsItAll()
	{
		Bridge(false);
		Ask();
		// With q2Enabled false only the first question is drawn, and the end of its
		// sub-conversation closes everything without the exit texture.
		Assert.Equal(new[] { "Where were you?" }, Drawn());
		Assert.False(Hud("iGUIQuestion2").enabled);
		Tap(GameObject.Find("iGUIQuestion1"));
		Run(3.5f);
		Assert.Empty(Drawn());
		Assert.True(Hud("iGUI").enabled);
		Assert.NotNull(GameObject.Find("Dual Joysticks"));
		Assert.False(CameraMatch.miscStopTouches || ConvoBridge.convoExit || Hud("iGUIXConvo").enabled);
	}

	[Fact]
	public void ATapEndingJustAfterALineMovesOnByTimeDoesNotSkipTheNewLine()
	{
		var bridge = Bridge(false);
		bridge.GetComponent<ConvoSub1>().line3 = "m|Then out.";
		Lines<Conversation>(bridge, "m|One", "m|Two", "d|").startLevelConvo = true;
		// With quarter-second frames, thirteen steps (3.25 seconds) still leave One up, so the
		// next frame is the one in which the timer moves on.
		Engine.frameTime = 0.25f;
		for (int i = 0; i < 13; i++) Engine.Step();
		Assert.Contains("One", Drawn());
		// Begins in the frame the timer brings "Two" up, ends in the next.
		Tap(GameObject.Find("iSkipDialog"));
		// Two is still shown because a tap that spans the timer's change counts as one advance,
		// not two.
		Assert.Contains("Two", Drawn());
		Run(4);
		Tap(GameObject.Find("iGUIQuestion1"));
		// This is the same case inside ConvoSub1: eleven steps (2.75 seconds) into "At home.", the
		// tap spans the timer's move to "Then out.", which must stay up.
		for (int i = 0; i < 11; i++) Engine.Step();
		Assert.Contains("At home.", Drawn());
		Tap(GameObject.Find("iSkipDialog"));
		Assert.Contains("Then out.", Drawn());
	}
}
