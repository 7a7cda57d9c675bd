/*
 * Checks that a level saved from the pause menu comes back through Continue. Props builds named
 * objects under one root, with the components that mend a restored level. The first test changes
 * them after a save, exits through the menu, which saves again over the same slot, and then
 * continues from the menu. It checks each change and each mending component's effect. Static
 * values such as the coin total are kept out of the save, and the second test shows that a save
 * outlasts Restart.
 */
using UnityEngine;
using Xunit;

public class SaveTests : LevelTest
{
	/// <summary>
	/// Compared by identity after the restore, so FixLight must assign this very instance.
	/// </summary>
	static readonly Material green = new Material { name = "Green" };

	/// <summary>The island's props, all under "Props", with the scripts that mend a restored level.</summary>
	static void Props()
	{
		var root = new GameObject("Props");
		// Every prop is parented under root so that P can find it by name among root's children.
		void Add(string name, params System.Type[] types) => Make(name, types).transform.parent = root.transform;
		Add("Crate");
		Add("Gate");
		Add("Coin");
		Add("Lamp", typeof(Light), typeof(BoxCollider));
		Add("Valve", typeof(Renderer), typeof(FixLight));
		Add("Kayleigh", typeof(Animator), typeof(FixKayleighDead), typeof(LayDown));
		Add("Zodiac_Triangles");
		Add("BlackLight", typeof(Light), typeof(FixBlackLights));
		Add("Parked", typeof(ActiveToStartThenDisable));
		Add("Shown", typeof(ActiveToStartThenDisable));
		Add("Hidden", typeof(ActiveToStartThenDisable));
		Add("CoinText", typeof(TextMesh));
		Add("CollectableCoinIcon", typeof(CollectableCoins));
		Add("Opening", typeof(LevelStartCutscene));
		Add("boombox", typeof(AudioSource));
		P("Valve").GetComponent<FixLight>().greenMat = green;
		P("Parked").GetComponent<ActiveToStartThenDisable>().hasChildren = true;
		P("Hidden").GetComponent<ActiveToStartThenDisable>().disableAfterLoad = true;
		P("Opening").GetComponent<LevelStartCutscene>().nightTime = true;
		Get<FadeInOut>("Player").dontFadeOnStart = false;
	}

	/// <summary>
	/// The null-conditional gives null when no such child exists, as with the destroyed coin.
	/// </summary>
	static GameObject P(string name) => GameObject.Find("Props").transform.FindChild(name)?.gameObject;

	static void Continue()
	{
		Tap("Continue");
		// Gives the level load time to finish before the name is checked.
		Run(1.5f);
		Assert.Equal("Island", Application.loadedLevelName);
	}

	[Fact]
	public void ContinueRebuildsTheLevelThatThePauseMenuSaved()
	{
		Load("Island", Props);
		Assert.True(Get<AudioSource>("boombox").isPlaying);
		// Right after loading, ActiveToStartThenDisable has hidden Shown and parked Parked at x
		// -300.
		Assert.False(P("Shown").activeSelf);
		Assert.Equal(-300, P("Parked").transform.position.x);
		Run(2.1f);
		P("Crate").transform.position = new Vector3(9, 9, 9);
		SaveFromPause();
		// Saves counts save slots written, so the Exit save later leaves it at 1.
		Assert.Equal(1, Saves);
		// The story goes on, then Exit saves again over the slot.
		Profile.kAlive = false;
		CollectableCoins.coinTotal = 3;
		P("Crate").transform.position = new Vector3(1, 2, 3);
		P("Gate").SetActive(false);
		Object.Destroy(P("Coin"));
		P("Lamp").GetComponent<Light>().enabled = false;
		P("Lamp").GetComponent<Collider>().enabled = false;
		P("Valve").GetComponent<FixLight>().sbGreen = true;
		P("Parked").transform.position = new Vector3(5, 0, 0);
		P("Shown").SetActive(true);
		P("Hidden").SetActive(true);
		Tap("iMenu");
		Tap("Exit");
		// Touches are blocked while the exit transition runs.
		Assert.True(CameraMatch.miscStopTouches);
		Run(0.9f);
		// After 0.9 seconds the level is still loaded; the menu is in place by 1.1 seconds.
		Assert.Equal("Island", Application.loadedLevelName);
		Run(0.2f);
		Assert.Equal("SurvivalIsland_Menu", Application.loadedLevelName);
		Assert.Equal(1, Saves);
		// Changed after the save, so it is the value the restored display must show.
		CollectableCoins.coinTotal = 4;
		Continue();

		Assert.Equal(new Vector3(1, 2, 3), P("Crate").transform.position);
		Assert.False(P("Gate").activeSelf);
		Assert.Null(P("Coin"));
		Assert.False(P("Lamp").GetComponent<Light>().enabled || P("Lamp").GetComponent<Collider>().enabled);
		// sbGreen was saved, so FixLight gives the valve the green material again.
		Assert.Same(green, P("Valve").GetComponent<Renderer>().sharedMaterial);
		// kAlive was false at save time, so the restored character is set dead and lying down.
		Assert.True(P("Kayleigh").GetComponent<Animator>().GetBool("SavedDead"));
		Assert.True(P("Kayleigh").GetComponent<Animator>().GetBool("LayingDown"));
		Assert.Equal(Color.blue, P("BlackLight").GetComponent<Light>().color);
		Assert.Equal(new Vector3(5, 0, 0), P("Parked").transform.position);
		Assert.True(P("Shown").activeSelf);
		// disableAfterLoad turns Hidden off again although it was saved active.
		Assert.False(P("Hidden").activeSelf);
		// The coin count is static: the save does not hold it, the display shows the current one.
		Assert.Equal("4/10", P("CoinText").GetComponent<TextMesh>().text);
		// The boombox played on the first load but not after a restore.
		Assert.False(Get<AudioSource>("boombox").isPlaying);
		Assert.False(LevelSerializer.IsDeserializing);
		Assert.Empty(Engine.errors);
		// No fade or blocked touches are left over: the pause menu answers at once.
		Engine.Step();
		Assert.DoesNotContain(Engine.drawn, d => d.kind == "DrawTexture");
		Tap("iMenu");
		Assert.True(ToggleMenu.paused);
	}

	[Fact]
	public void ASaveLastsARestart()
	{
		Load("Island", Props);
		Run(2.1f);
		P("Crate").transform.position = new Vector3(1, 2, 3);
		SaveFromPause();
		Restart();
		// Restart clears the running state, yet the menu still offers Continue.
		Load("SurvivalIsland_Menu", Props);
		Assert.NotNull(GameObject.Find("Continue"));
		Continue();
		Assert.Equal(new Vector3(1, 2, 3), P("Crate").transform.position);
		Assert.Empty(Engine.errors);
	}
}
