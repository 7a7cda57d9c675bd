/*
 * Drives the game's story scripts inside a simulated scene and checks what they change over time.
 * Each test builds only the objects and components a script reads, advances the clock with Run,
 * then checks animator flags, HUD textures, static flags on Profile, LevelStartCutscene and
 * QuickTimeCountDown, drawn text and the loaded level name. Timed checks usually bracket a moment,
 * asserting once just before it and once just after. Convo, Opening and Countdown build the shared
 * setups, and tests that loop over cases call Restart before building each one.
 */
using System;
using UnityEngine;
using Xunit;

public class StoryTests : GameTest
{
	static T C<T>(GameObject go) where T : Component => go.GetComponent<T>();
	/// <summary>
	/// GameObject.Find returns null for a missing or inactive object, so this lookup then throws
	/// instead of returning null.
	/// </summary>
	static T C<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	static bool Is(GameObject go, string flag) => C<Animator>(go).GetBool(flag);
	static bool Plays(GameObject go) => C<Animation>(go).isPlaying;
	/// <summary>
	/// M creates an object with one component of type T, and A returns that component.
	/// </summary>
	static GameObject M<T>(string name) => Make(name, typeof(T));
	static T A<T>(string name) where T : Component => C<T>(M<T>(name));
	/// <summary>
	/// Returns the same object so it can be deactivated inline while being assigned to a field.
	/// </summary>
	static GameObject Off(GameObject go) { go.SetActive(false); return go; }
	/// <summary>
	/// Each of the four HUD objects must exist and be active, because C looks them up by name.
	/// </summary>
	static void HudIs(bool on) => Assert.All(new[] { "iMenu", "iCompass", "iGUI", "iProfile" }, n => Assert.Equal(on, C<GUITexture>(n).enabled));

	/// <summary>
	/// Tests that expect a level change call this first, adding a disabled LoadingCamera and a
	/// LoadLevel object with LoadingProgress and GUIText.
	/// </summary>
	static void Loader()
	{
		A<Camera>("LoadingCamera").enabled = false;
		Make("LoadLevel", typeof(LoadingProgress), typeof(GUIText));
	}

	// A conversation (lines split by ';'), its ac linked to goDoSomething, 2, 3...
	static GameObject Convo(string name, string lines, params GameObject[] links)
	{
		var go = Make(name, typeof(Conversation), typeof(ac), typeof(AudioSource));
		var l = lines.Split(';');
		// Piece k of the split goes to field line{k}, so "m|Hi;d|" sets line1 and line2, and ""
		// sets line1 to an empty string. More pieces than fields makes GetField return null and
		// SetValue throw.
		for (int i = 0; i < l.Length; i++) typeof(Conversation).GetField("line" + (i + 1)).SetValue(C<Conversation>(go), l[i]);
		// With five links, index 0 fills goDoSomething and index 4 fills goDoSomething5.
		for (int i = 0; i < links.Length; i++) typeof(ac).GetField("goDoSomething" + (i > 0 ? i + 1 + "" : "")).SetValue(C<ac>(go), links[i]);
		return go;
	}

	// As played: tap Jason's conversation; its "d" line gives the lighter.
	[Fact]
	public void TalkingToJasonGivesTheLighter()
	{
		Player();
		var items = A<GetItem>("InventoryCamera");
		items.iMenu = C<GUITexture>("iMenu");
		items.iInv = C<GUITexture>("iGUI");
		var store = A<DontDestroyOnLoad>("DONTDESTROY");
		GameObject.Find("iProfile").AddComponent<Profile>();
		var jason = Convo("ConvoJasonLighter", "m|Got a light?;d|");
		jason.tag = "StartConvo";
		jason.AddComponent<BoxCollider>().center = new Vector3(0, 0, 1.5f);
		Run(1.2f);
		TapCenter();
		Assert.Contains("Got a light?", Drawn());
		HudIs(false);
		// By 4.3 s the conversation has ended, and the item name is stored with a trailing comma.
		Run(3.1f);
		Assert.Equal("Lighter,", store.invMyles);
		HudIs(true);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheOpenerAdvancesOneStagePerCall()
	{
		Player();
		// M and K are driven through Animation and R and KA through Animator, matching what each
		// stage of the opener checks.
		GameObject m = M<Animation>("M"), r = M<Animator>("R"), k = M<Animation>("K"), ka = M<Animator>("KA");
		// Tip starts inactive, so finding it later by name proves the opener's last stage
		// activated it.
		var o = Convo("ConvoGameOpener", "", m, r, k, ka, Off(Make("Tip")));
		Run(0.1f);
		o.SendMessage("ConvoDoSomething");
		Assert.True(Tutorial.TutorialIsOn && Plays(m));
		Run(0.85f);
		o.SendMessage("ConvoDoSomething");
		// KA's Walk flag is checked 0.85 s later without another call, so the second stage also
		// triggers it after a delay.
		Assert.True(Is(r, "Walk") && Plays(k));
		Run(0.85f);
		Assert.True(Is(ka, "Walk"));
		o.SendMessage("ConvoDoSomething");
		Run(0.6f);
		Assert.False(Plays(m) || Is(r, "Walk") || Is(ka, "Walk"));
		// The third stage stops every actor and places M at this fixed position.
		Assert.Equal(new Vector3(304.48f, 121.7f, 163.14f), m.transform.position);
		Assert.True(Is(r, "LayingDown") && GameObject.Find("Tip"));
	}

	[Fact]
	public void ObjectsAreMovedRetaggedOrLoadTheirLevel()
	{
		Player();
		Loader();
		// CrateTip is never linked to the chain, so its retag must come from the chain script
		// finding it.
		GameObject tip = Make("CrateTip"), fire = Make("Fire");
		var chain = Make("CrateChain", typeof(DoSomethingScript), typeof(BoxCollider));
		var logs = Make("CampFireLogs", typeof(DoSomethingScript), typeof(BoxCollider));
		C<DoSomethingScript>(logs).setActiveRec = fire;
		Run(0.1f);
		chain.SendMessage("DoSomething");
		logs.SendMessage("DoSomething");
		// One DoSomething message to each object disables both colliders at once.
		Assert.False(C<Collider>(chain).enabled || C<Collider>(logs).enabled);
		Assert.Equal(new Vector3(0.08f, 0.08f, 0), fire.transform.localPosition);
		Assert.Equal("Untagged", tip.tag);
		// The retag lands between 0.1 s and 2.1 s. The bonfire level is not yet loaded at 2.1 s
		// but is loaded by 2.2 s.
		Run(2);
		Assert.Equal("NoMsgDoSomething", tip.tag);
		Assert.Equal("", Application.loadedLevelName);
		Run(0.1f);
		Assert.Equal("BonfireCutscene", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AFocusChainMovesTheCameraThenTalks()
	{
		// The player starts 3 units behind the origin. With matchTime 1, the focus brings it to
		// the origin by 2.15 s.
		Player().transform.position = new Vector3(0, 0, -3);
		GameObject.Find("iCompass").AddComponent<Compass1>();
		var cam = C<DoSomethingScript>(Make("CameraTalkToLarry", typeof(DoSomethingScript), typeof(BoxCollider)));
		cam.setActiveRec = Convo("ConvoLarry", "m|Hey Larry");
		C<CameraMatchData>(cam.setActiveRecToo = M<CameraMatchData>("FocusLarry")).matchTime = 1;
		Run(0.1f);
		cam.SendMessage("DoSomething");
		Run(2.05f);
		Assert.Equal(Vector3.zero, GameObject.Find("Player").transform.position);
		// Nothing is drawn until the camera move ends. The linked conversation appears within the
		// next 0.1 s.
		Assert.Empty(Drawn());
		Run(0.1f);
		Assert.Contains("Hey Larry", Drawn());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void JasonsDeathTalksThenLoadsTheCave()
	{
		Player();
		Loader();
		var e = A<JasonDeathEvent>("JasonDeath");
		e.jasonBloody = M<Animator>("JasonBloody");
		e.jTops = M<Renderer>("JTops");
		e.bloodPool = Off(Make("Blood"));
		// Kept so the test can check the renderer received this exact texture instance.
		var bloody = e.newTexture = new Texture2D(8, 8);
		e.jasonDeadConvo = Convo("ConvoJasonIsDead", "m|Jason!;d|");
		Run(0.1f);
		// Called directly. The animator flag, blood pool and texture change are immediate, while
		// the conversation follows 0.1 s later.
		e.JasonDeath();
		Assert.True(Is(e.jasonBloody, "Dead") && e.bloodPool.activeSelf);
		Assert.Same(bloody, C<Renderer>(e.jTops).sharedMaterial.mainTexture);
		Run(0.1f);
		Assert.Contains("Jason!", Drawn());
		Run(5.1f);
		Assert.Equal("SurvivalIsland_UndergroundCaveMyles", Application.loadedLevelName);
	}

	[Fact]
	public void TheZombieComesAfter16s()
	{
		var z = A<CreateZombieOpeningCut>("Opening");
		z.zom = Off(Make("Zombie"));
		z.zomCam = Off(Make("ZombieCam"));
		// 16.0 s is too early and 16.1 s is enough, which puts the spawn just past 16 s.
		Run(16);
		Assert.False(z.zom.activeSelf || z.zomCam.activeSelf);
		Run(0.1f);
		Assert.True(z.zom.activeSelf && z.zomCam.activeSelf);
	}

	[Fact]
	public void TheEndingFollowsWhoLived()
	{
		// Each tuple holds kAlive, rAlive, jAlive and the ending expected. For example, Kayleigh
		// dead with the others alive gives MixedEnding.
		foreach (var (k, r, j, name) in new[] { (true, true, true, "GoodEnding"), (false, false, false, "BadEnding"), (false, true, true, "MixedEnding") }) {
			Restart();
			Profile.kAlive = k; Profile.rAlive = r; Profile.jAlive = j;
			Player();
			Loader();
			var credits = Off(Make("Credits"));
			// All three endings exist and share the credits link, so Drawn showing only name
			// proves one was chosen.
			foreach (var n in new[] { "GoodEnding", "BadEnding", "MixedEnding" }) Convo(n, "m|" + n + ";d|", credits);
			M<EndingConvo>("Ending");
			Run(0.2f);
			Assert.Equal(new[] { name, "Myles" }, Drawn());
			Run(3.1f);
			Assert.True(credits.activeSelf);
		}
		// Uses the timing of the last case: the menu is not loaded 29 s later but is loaded 31.5 s
		// later.
		Run(29);
		Assert.Equal("", Application.loadedLevelName);
		Run(2.5f);
		Assert.Equal("SurvivalIsland_Menu", Application.loadedLevelName);
	}

	// The objects the openings use, as their levels hold them.
	static void Opening(Action<LevelStartCutscene> flags)
	{
		Player();
		foreach (var n in new[] { "Grate", "boombox", "RockSlide1", "RockSlide2" }) Make(n, typeof(AudioSource), typeof(Animation));
		foreach (var n in new[] { "CamCutscene", "CamOpeningCutscene" }) C<Camera>(Make(n, typeof(Camera), typeof(Animation))).enabled = false;
		// Rebecca starts lying down so the island-day test can see the opening clear the flag.
		A<Animator>("Rebecca").SetBool("LayingDown", true);
		Convo("ConvoGameOpener", "m|Where am I?");
		Convo("ConvoStartLevel", "m|Blocked");
		var o = A<LevelStartCutscene>("Opening");
		o.k = Off(Make("K"));
		o.m = Off(Make("M"));
		o.subCaption = Off(Make("Sub"));
		// The opening is chosen only after every object it uses exists.
		flags(o);
	}

	[Fact]
	public void TheIslandDayOpensWithTheHudOffUntilTheOpenerEnds()
	{
		Engine.AddLevel("SurvivalIsland_IslandDayMyles", () => Opening(o => o.islandDayMyles = true));
		Application.LoadLevel(0);
		Run(0.1f);
		HudIs(false);
		// During the opening, touches are blocked, the player object's animation plays and Rebecca
		// gets up.
		Assert.True(LevelStartCutscene.disableTouches && Plays(GameObject.Find("Player")) && !Is(GameObject.Find("Rebecca"), "LayingDown"));
		Run(5.1f);
		Assert.Contains("Where am I?", Drawn());
		// Touches return by 5.2 s, but the HUD stays off until the opener's conversation ends by
		// 8.3 s.
		Assert.False(LevelStartCutscene.disableTouches);
		Run(3.1f);
		HudIs(true);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void EachOpeningHoldsTheHudAndTouchesForItsTime()
	{
		// Each tuple holds the opening flags, its length in seconds, whether the HUD is hidden and
		// whether touches are blocked.
		foreach (var (flag, seconds, hides, blocks) in new (Action<LevelStartCutscene>, float, bool, bool)[] {
			(o => o.undergroundBunkerRebecca = o.nightTime = true, 7, true, true), (o => o.boatInt = true, 2.5f, true, true),
			(o => o.treasureRoom = true, 11, false, true), (o => o.cave = true, 10.9f, true, false) }) {
			Restart();
			Opening(flag);
			Run(0.1f);
			HudIs(!hides);
			// Checks land at seconds - 0.1 and seconds + 0.1. For the cave's 10.9 s, that is 10.8
			// s and 11.0 s.
			Run(seconds - 0.2f);
			HudIs(!hides);
			Assert.Equal(blocks, LevelStartCutscene.disableTouches);
			Run(0.2f);
			Assert.False(LevelStartCutscene.disableTouches);
			if (blocks) HudIs(true);
			// Only the bunker case lasts 7 s, and it is the one that plays the boombox.
			if (seconds == 7) Assert.True(C<AudioSource>("boombox").isPlaying);
		}
		// The cave hands over to its conversation, which keeps the HUD off while it runs.
		Assert.Contains("Blocked", Drawn());
		// These checks come after the loop, so they describe the cave case, which ran last.
		Assert.True(Plays(GameObject.Find("RockSlide2")) && GameObject.Find("Sub") && !GameObject.Find("K") && !GameObject.Find("M"));
		Assert.False(C<Camera>("CamCutscene").enabled);
		Run(3.1f);
		HudIs(true);
	}

	[Fact]
	public void ARestoredLevelSkipsItsOpening()
	{
		Engine.AddLevel("Bunker", () => Opening(o => o.undergroundBunkerRebecca = true));
		Application.LoadLevel(0);
		// The bunker opening has finished by 7.2 s, so the save is taken afterwards.
		Run(7.2f);
		LevelSerializer.SaveGame("save");
		// Set before restoring so the test can see the restore clear it.
		QuickTimeCountDown.countdownOn = true;
		LevelSerializer.LoadSavedLevel(LevelSerializer.SavedGames[""][0].Data);
		Run(0.2f);
		HudIs(true);
		Assert.False(LevelStartCutscene.disableTouches || QuickTimeCountDown.countdownOn || C<AudioSource>("Grate").isPlaying);
	}

	// A countdown on the watch, with its two labels.
	static QuickTimeCountDown Countdown()
	{
		Player();
		// The watch carries its own GUITexture, which the countdown hides when it stops.
		var q = C<QuickTimeCountDown>(Make("iWatch", typeof(GUITexture), typeof(QuickTimeCountDown)));
		q.countdown = M<GUIText>("Count");
		q.countdownS = M<GUIText>("CountS");
		return q;
	}

	[Fact]
	public void TheCountdownRunsOutAndKayleighDies()
	{
		var q = Countdown();
		q.KayleighLoss = true;
		q.particleEm = A<ParticleEmitter>("Sparks");
		M<Animator>("Kayleigh");
		Convo("ConvoDeadKayleigh", "m|Kayleigh!");
		var blocker = C<Collider>(M<BoxCollider>("CountdownIsOnBlocker"));
		var text = C<GUIText>(q.countdown);
		// At 56.5 s the menu is already hidden. At 56.6 s the seconds label reads 10 and the count
		// turns red, and 0.15 s later it is white again.
		Run(56.5f);
		Assert.False(C<GUITexture>("iMenu").enabled);
		Assert.NotEqual(Color.red, text.color);
		Run(0.1f);
		Assert.Equal("10", C<GUIText>(q.countdownS).text);
		Assert.Equal(Color.red, text.color);
		Run(0.15f);
		Assert.Equal(Color.white, text.color);
		// Zero is reached by 67.9 s, killing only Kayleigh and hiding the countdown.
		Run(11.15f);
		Assert.Equal("0", text.text);
		Assert.True(Is(GameObject.Find("Kayleigh"), "Dead") && C<GUITexture>("iGUI").enabled && Profile.jAlive && Profile.mAlive);
		Assert.False(Profile.kAlive || QuickTimeCountDown.countdownOn || q.countdown.activeSelf || C<GUITexture>(q.gameObject).enabled);
		Run(0.2f);
		// Sparks and the blocker switch on 0.2 s after zero and are off again 1.6 s later.
		Assert.True(q.particleEm.emit && blocker.enabled);
		Assert.Contains("Kayleigh!", Drawn());
		Run(1.6f);
		Assert.False(q.particleEm.emit || blocker.enabled);
	}

	[Fact]
	public void AtZeroOpenPanelsCloseAndEveryLossFlagKills()
	{
		var q = Countdown();
		q.JasonLoss = q.RebeccaLoss = q.MylesLoss = true;
		M<Animator>("Dragon Axe");
		var deathCam = C<Camera>(Make("RebeccaDeathCam", typeof(Camera), typeof(Animation)));
		deathCam.enabled = false;
		GameObject rebecca = Make("Rebecca"), closer = Make("Larry1Closer"), status = Make("iStatus"), smoke = q.setActiveGO2 = Off(Make("Smoke"));
		Make("Larry");
		q.setActiveGO = Off(Make("Fire"));
		Convo("RebeccaDeath", "m|Rebecca!");
		var invCam = A<Camera>("InventoryCamera");
		Run(0.1f);
		// Disabled here so the test can check that zero turns the player camera back on.
		C<Camera>("Player").enabled = false;
		// Every panel flag is raised first so the test can check that zero clears each one.
		ItemSelect.showItemName = Inventory.inventoryToggled = Profile.iStatusOn = Conversation.theresAConvoOn = true;
		// 0.1 s plus 67.8 s is the same 67.9 s zero point as the Kayleigh test.
		Run(67.8f);
		Assert.False(ItemSelect.showItemName || Inventory.inventoryToggled || Profile.iStatusOn || Conversation.theresAConvoOn);
		Assert.False(status.activeSelf || closer.activeSelf || invCam.enabled || C<GUITexture>("iInvX").enabled);
		Assert.True(C<Camera>("Player").enabled && Is(GameObject.Find("Dragon Axe"), "AxeDeath") && deathCam.enabled && q.setActiveGO.activeSelf);
		Assert.False(Profile.jAlive || Profile.rAlive || Profile.mAlive || rebecca.activeSelf || smoke.activeSelf);
		// The smoke object activates about 2.2 s after the first fire object.
		Run(2.2f);
		Assert.True(smoke.activeSelf);
		Assert.Contains("Rebecca!", Drawn());
		Assert.Empty(Engine.errors);
	}

	// WinStop is sent by the scripts that win the race (crate, keypad, valves).
	[Fact]
	public void WinStopStopsTheCountdown()
	{
		var q = Countdown();
		q.KayleighLoss = true;
		Run(5);
		// Captured 5 s in. After WinStop, the text is unchanged 70 s later and Kayleigh is still
		// alive, despite KayleighLoss being set.
		string left = C<GUIText>(q.countdown).text;
		q.SendMessage("WinStop");
		Assert.False(QuickTimeCountDown.countdownOn || q.countdown.activeSelf || C<GUITexture>(q.gameObject).enabled);
		Assert.True(C<GUITexture>("iGUI").enabled);
		Run(70);
		Assert.True(Profile.kAlive);
		Assert.Equal(left, C<GUIText>(q.countdown).text);
		Assert.Empty(Engine.errors);
	}
}
