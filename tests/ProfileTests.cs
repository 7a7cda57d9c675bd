/*
 * Tests the profile button, the lists kept for each character, the death checks and the compass.
 * Level builds a level for ProfileTests and OverlayTests: player and HUD, an InventoryCamera whose
 * GetItem points at a DontDestroy prefab, and a Profile on iProfile for the given character with a
 * hidden status panel of five icons. Inv reads GetItem's private myInventory by reflection; Death
 * makes a CheckForDeath with one public flag set; Compass and Point build the marker prefab and
 * the travel points it goes on.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ProfileTests : GameTest
{
	/// <summary>A level as the game holds it: player and HUD, "InventoryCamera", the profile button and its status panel.</summary>
	public static Profile Level(string who)
	{
		Player();
		var prefab = Engine.Prefab("DD");
		prefab.AddComponent<DontDestroyOnLoad>();
		var get = Make("InventoryCamera", typeof(GetItem)).GetComponent<GetItem>();
		get.dontDestroy = prefab;
		get.iMenu = GameObject.Find("iMenu").GetComponent<GUITexture>();
		get.iInv = GameObject.Find("iGUI").GetComponent<GUITexture>();
		var p = GameObject.Find("iProfile").AddComponent<Profile>();
		p.currentProfile = who;
		p.iStatus = Make("iStatus", typeof(Status));
		var st = p.iStatus.GetComponent<Status>();
		// Icons start disabled, so the status test sees only those the Profile turns on.
		GameObject Icon(string n) { var g = Gui(n, new Rect(0, 0, 1, 1)); g.GetComponent<GUITexture>().enabled = false; return g; }
		(st.m, st.k, st.j, st.r, st.l) = (Icon("xm"), Icon("xk"), Icon("xj"), Icon("xr"), Icon("xl"));
		p.iStatus.SetActive(false);
		return p;
	}

	static void Item(string name, float distance)
	{
		var go = Ahead(name, distance, typeof(ObjectDescription));
		go.tag = "Item";
		go.GetComponent<ObjectDescription>().objectDescription = "A " + name;
	}

	static string[] Inv() => ((ArrayList)typeof(GetItem).GetField("myInventory", BindingFlags.NonPublic | BindingFlags.Instance)
		.GetValue(GameObject.Find("InventoryCamera").GetComponent<GetItem>())).Cast<string>().ToArray();

	static GameObject Death(string name, string flag, bool credits = false)
	{
		var go = Make(name, credits ? new[] { typeof(CheckForDeath), typeof(GUIText) } : new[] { typeof(CheckForDeath) });
		// flag names a public bool field of CheckForDeath, such as thisIsR.
		typeof(CheckForDeath).GetField(flag).SetValue(go.GetComponent<CheckForDeath>(), true);
		return go;
	}

	static Compass1 Compass()
	{
		var c = GameObject.Find("iCompass").AddComponent<Compass1>();
		c.travelPoint = Engine.Prefab("Marker");
		c.travelPoint.tag = "TravelPointHighlight";
		return c;
	}

	static Transform Point(float z, float scale = 1)
	{
		var go = Make("TP" + z);
		go.tag = "TravelPoint";
		go.transform.position = new Vector3(0, 0, z);
		go.transform.localScale = Vector3.one * scale;
		return go.transform;
	}

	static GameObject[] Markers() => GameObject.FindGameObjectsWithTag("TravelPointHighlight");

	[Fact]
	public void InventoryFollowsEachCharacterAcrossLevels()
	{
		// Beach and Camp play as m, Cave as r; Camp must bring back m's list while r's list stays
		// on the kept object.
		Engine.AddLevel("Beach", () => { Level("m"); Item("Key", 2); Item("Map", 3); });
		Engine.AddLevel("Cave", () => { Level("r"); Item("Rope", 2); });
		Engine.AddLevel("Camp", () => Level("m"));
		Application.LoadLevel("Beach");
		Run(1.1f);
		var dd = GameObject.Find("DONTDESTROY");
		// NewGame on the kept object seeds r with MakeUpKit, which appears once Cave loads.
		dd.SendMessage("NewGame");
		// Two centre taps 0.3 s apart pick up Key at 2 and then Map at 3.
		TapCenter();
		Run(0.3f);
		TapCenter();
		Assert.Equal(new[] { "Key", "Map" }, Inv());
		Run(3.5f);
		Application.LoadLevel("Cave");
		// The list is read back after about 1 s in a level: still empty at 0.9 s, MakeUpKit at 1.1
		// s.
		Run(0.9f);
		Assert.Same(dd, GameObject.Find("DONTDESTROY"));
		Assert.Empty(Inv());
		Run(0.2f);
		Assert.Equal(new[] { "MakeUpKit" }, Inv());
		TapCenter();
		Run(3.5f);
		Application.LoadLevel("Camp");
		Run(1.2f);
		Assert.Equal(new[] { "Key", "Map" }, Inv());
		Assert.Equal("MakeUpKit,Rope,", dd.GetComponent<DontDestroyOnLoad>().invRebecca);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void OtherCharacterKeepsTheCurrentListAndSavesToNoOne()
	{
		// For j the list comes from stringInv and the pickup is added there, while invMyles and
		// invRebecca are left as they were.
		Level("j");
		var inv = ((GameObject)typeof(GetItem).GetField("dontDestroy").GetValue(GameObject.Find("InventoryCamera").GetComponent<GetItem>()))
			.GetComponent<DontDestroyOnLoad>();
		(inv.stringInv, inv.invMyles) = ("Rope,", "Rope,");
		Item("Key", 2);
		Run(1.1f);
		Assert.Equal(new[] { "Rope" }, Inv());
		TapCenter();
		var dd = GameObject.Find("DONTDESTROY").GetComponent<DontDestroyOnLoad>();
		Assert.Equal(("Rope,Key,", "Rope,", ""), (dd.stringInv, dd.invMyles, dd.invRebecca));
	}

	[Fact]
	public void ProfileTapShowsTheDeadAndDeathChecksHideTheirIcons()
	{
		(Profile.rAlive, Profile.kAlive) = (false, false);
		// With r and k dead, the r profile shows rImg and the female inventory icon, hides
		// Rebecca's icon and reports k's death in the credit.
		var p = Level("r");
		(p.rImg, p.invFemale) = (new Texture2D(1, 1), new Texture2D(1, 1));
		var rIcon = Death("RebeccaIcon", "thisIsR");
		var mIcon = Death("MylesIcon", "thisIsM");
		var credits = Death("CreditsK", "thisIsCreditsK", true);
		Run(0.1f);
		Assert.Same(p.rImg, p.GetComponent<GUITexture>().texture);
		Assert.Same(p.invFemale, GameObject.Find("iGUI").GetComponent<GUITexture>().texture);
		Assert.False(rIcon.activeSelf);
		Assert.True(mIcon.activeSelf);
		Assert.Equal("You and 63% of others let Kayleigh die.", credits.GetComponent<GUIText>().text);
		Tap(p.gameObject);
		Assert.True(p.iStatus.activeSelf && Profile.iStatusOn && InvXGUI.iGUIxShowing);
		Assert.False(GameObject.Find("iMenu").GetComponent<GUITexture>().enabled);
		var st = p.iStatus.GetComponent<Status>();
		// Only k and r, the two set dead, are shown on the status panel.
		Assert.Equal(new[] { false, true, false, true, false }, new[] { st.m, st.k, st.j, st.r, st.l }.Select(i => i.GetComponent<GUITexture>().enabled));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DeathChecksReadWhoLivedAndRerunAfterRestore()
	{
		Profile.rAlive = false;
		var corpse = Death("JasonCorpse", "thisIsJCorpse");
		var jIcon = Death("JasonIcon", "thisIsJ");
		var credJ = Death("CreditsJ", "thisIsCreditsJ", true);
		var credR = Death("CreditsR", "thisIsCreditsR", true);
		var credK = Death("CreditsK", "thisIsCreditsK", true);
		// With only r dead, the corpse is hidden, the J icon shown, and each credit text reads
		// saved or died with its own percentage.
		Engine.Step();
		Assert.False(corpse.activeSelf);
		Assert.True(jIcon.activeSelf);
		Assert.Equal("You and 30% of others saved Jason's life.", credJ.GetComponent<GUIText>().text);
		Assert.Equal("You and 42% of others let Rebecca die.", credR.GetComponent<GUIText>().text);
		Assert.Equal("You and 37% of others saved Kayleigh's life.", credK.GetComponent<GUIText>().text);
		Profile.jAlive = false;
		// OnDeserialized reruns the check, so after jAlive goes false the icon hides and the
		// credit changes to 70%.
		jIcon.SendMessage("OnDeserialized");
		credJ.SendMessage("OnDeserialized");
		Assert.False(jIcon.activeSelf);
		Assert.Equal("You and 70% of others let Jason die.", credJ.GetComponent<GUIText>().text);
	}

	[Fact]
	public void CompassTapTogglesMarkersOnTravelPointsInRange()
	{
		Player();
		var c = Compass();
		// Points at 2 and 31 get no marker, those at 10 and 29 do; each marker is a child at its
		// point's position with scale one, even on the point scaled 2.
		var pts = new[] { Point(2), Point(10, 2), Point(29), Point(31) };
		Run(0.1f);
		Tap(c.gameObject);
		var marks = Markers();
		Assert.Equal(new[] { pts[1], pts[2] }, marks.Select(m => m.transform.parent));
		Assert.True(marks.All(m => m.transform.localScale == Vector3.one && m.transform.position == m.transform.parent.position));
		Tap(c.gameObject);
		Assert.Empty(Markers());
		Assert.False(c.tpIsOn);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void FocusMoveRestoresOnlyMarkersThatWereOn()
	{
		Player();
		var c = Compass();
		Point(10);
		Run(0.1f);
		Tap(c.gameObject);
		// TurnOffCheck removes the markers; TurnOnCheck brings them back only if the compass was
		// on, and calling it twice still gives one marker.
		c.SendMessage("TurnOffCheck");
		Engine.Step();
		Assert.Empty(Markers());
		c.SendMessage("TurnOnCheck");
		c.SendMessage("TurnOnCheck");
		Assert.Single(Markers());
		// With the compass off, Off then On leaves no marker.
		Tap(c.gameObject);
		c.SendMessage("TurnOffCheck");
		c.SendMessage("TurnOnCheck");
		Engine.Step();
		Assert.Empty(Markers());
	}

	[Fact]
	public void HudTapsIgnoredWhileFadingInTutorialOrHidden()
	{
		var p = Level("m");
		var c = Compass();
		Point(10);
		var player = GameObject.Find("Player");
		// Fading on start blocks the first taps, the tutorial and GUIOff block later ones, and
		// after GUIOn both buttons respond.
		player.GetComponent<FadeInOut>().dontFadeOnStart = false;
		void TapBoth() { Tap(c.gameObject); Tap(p.gameObject); }
		Run(0.1f);
		TapBoth();
		Run(2.1f);
		Tutorial.TutorialIsOn = true;
		TapBoth();
		Tutorial.TutorialIsOn = false;
		player.SendMessage("GUIOff");
		TapBoth();
		Assert.False(Profile.iStatusOn);
		Assert.Empty(Markers());
		player.SendMessage("GUIOn");
		TapBoth();
		Assert.True(Profile.iStatusOn);
		Assert.Single(Markers());
	}
}
