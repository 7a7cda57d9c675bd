using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu level and a game level ("Island") with the pause menu on the iMenu texture.</summary>
public abstract class LevelTest : GameTest
{
	/// <summary>
	/// A 200 by 60 GUIText at x 540 under the parent, so Tap hits its middle at (640, y + 30).
	/// </summary>
	protected static GameObject Text(string name, float y, GameObject parent)
	{
		var g = Gui(name, new Rect(540, y, 200, 60), typeof(GUIText));
		g.transform.parent = parent.transform;
		return g;
	}

	static void MenuLevel()
	{
		Make("Main Camera", typeof(Camera), typeof(FadeInOut), typeof(Animation), typeof(AudioSource), typeof(VolumeFadeOut)).tag = "MainCamera";
		Make("LoadingCamera", typeof(Camera)).GetComponent<Camera>().enabled = false;
		Make("LoadLevel", typeof(LoadingProgress), typeof(GUIText));
		Make("DONTDESTROY", typeof(DontDestroyOnLoad));
		var paper = Make("NewspaperArticle", typeof(NewspaperBlow), typeof(Cloth), typeof(AudioSource)).GetComponent<NewspaperBlow>();
		(paper.cloth, paper.gWind) = (paper.GetComponent<Cloth>(), paper.GetComponent<AudioSource>());
		// 121 entries, so the last index, 120, exists for the maxDistance check in the new-game
		// test.
		paper.cloth.coefficients = new ClothSkinningCoefficient[121];
		var d = Enumerable.Range(1, 4).Select(i => new GameObject("d" + i)).ToArray();
		var buttons = new GameObject("Buttons");
		// cont is the first button made, Continue; every Menu gets it and the same four dialog
		// objects.
		GameObject cont = null;
		foreach (var (name, y) in new[] { ("Continue", 400), ("NewGame", 300), ("Exit", 200) }) {
			var m = Text(name, y, buttons).AddComponent<Menu>();
			cont ??= m.gameObject;
			(m.cont, m.d1, m.d2, m.d3, m.d4) = (cont, d[0], d[1], d[2], d[3]);
		}
		// The dialog objects and Continue start inactive, so Find returns null for them until
		// something shows them.
		foreach (var o in d.Append(cont)) o.SetActive(false);
	}

	static void Island(Action more)
	{
		Player().AddComponent<TouchLook>();
		var menu = new GameObject("PauseMenu");
		var tm = GameObject.Find("iMenu").AddComponent<ToggleMenu>();
		tm.gameObject.AddComponent<AudioSource>();
		(tm.menu, tm.save, tm.resume, tm.exit) = (menu, T("Save", 400), T("Resume", 300), T("Exit", 200));
		GUIText T(string name, float y) => Text(name, y, menu).GetComponent<GUIText>();
		// Two labels: the test reads "LookSensitivity (1)" on opening and "LookSensitivity" after
		// a change.
		T("LookSensitivity", 0);
		T("LookSensitivity (1)", 0);
		foreach (var n in new[] { "Toggle", "Toggle (1)" }) Make(n, typeof(Toggle)).transform.parent = menu.transform;
		Make("Slider", typeof(Slider)).transform.parent = menu.transform;
		// Hidden until iMenu or Escape pauses the game.
		menu.SetActive(false);
		more?.Invoke();
	}

	/// <summary>Lists the levels and loads the first one given.</summary>
	protected static void Load(string level, Action island = null)
	{
		Engine.AddLevel("SurvivalIsland_Menu", MenuLevel);
		Engine.AddLevel("Island", () => Island(island));
		Engine.AddLevel("OpeningCutscene", () => Make("Cut", typeof(Camera)).tag = "MainCamera");
		// Two frames run after the load before the tests look at the level.
		Application.LoadLevel(level);
		Engine.Step();
		Engine.Step();
	}

	protected static void Tap(string name) => Tap(GameObject.Find(name));
	protected static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	/// <summary>
	/// Sums the saves held under every key of SavedGames.
	/// </summary>
	protected static int Saves => LevelSerializer.SavedGames.Values.Sum(l => l.Count);

	/// <summary>Pauses and taps Save, then runs on past the short hold on movement.</summary>
	protected static void SaveFromPause()
	{
		Tap("iMenu");
		Tap("Save");
		// 0.4 s outlasts the 0.3 s block on movement after resuming that the pause test checks.
		Run(0.4f);
	}
}

public class MenuTests : LevelTest
{
	[Fact]
	public void NewGameBlowsThePaperAwayAndLoadsTheOpeningCutscene()
	{
		Load("SurvivalIsland_Menu");
		// With no save, Continue stays inactive.
		Assert.Null(GameObject.Find("Continue"));
		var button = Get<GUIText>("NewGame");
		var cam = GameObject.Find("Main Camera");
		var paper = GameObject.Find("NewspaperArticle");
		var loading = Get<GUIText>("LoadLevel");
		Tap("NewGame");
		// The tapped button dims to alpha 0.33 until the cutscene is loaded, when it reads 1
		// again.
		Assert.Equal(0.33f, button.color.a);
		Assert.True(cam.GetComponent<Animation>().isPlaying);
		Assert.True(paper.GetComponent<AudioSource>().isPlaying);
		// Blowing the paper away sets the last cloth coefficient's maxDistance to 20.
		Assert.Equal(20, paper.GetComponent<Cloth>().coefficients[120].maxDistance);
		Run(1.5f);
		Assert.True(VolumeFadeOut.fadeOutMusic);
		Assert.True(cam.GetComponent<AudioSource>().volume < 1);
		// A new game seeds Rebecca's list with "MakeUpKit,".
		Assert.Equal("MakeUpKit,", Get<DontDestroyOnLoad>("DONTDESTROY").invRebecca);
		Run(1.1f);
		// 2.6 s after the tap the cutscene is the loaded level and the loading text reads 90%.
		Assert.Equal("OpeningCutscene", Application.loadedLevelName);
		Assert.Equal("Loading 90%", loading.text);
		Assert.Equal(1, button.color.a);
		Assert.NotNull(GameObject.Find("DONTDESTROY"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void NewGameWithASaveAsksFirstAndDeletingItLastsARestart()
	{
		Load("Island");
		// A save made on the island makes Continue appear and makes NewGame show d1 to d4 instead
		// of starting the camera animation.
		SaveFromPause();
		Application.LoadLevel("SurvivalIsland_Menu");
		Engine.Step();
		Engine.Step();
		Assert.NotNull(GameObject.Find("Continue"));
		var menu = Get<Menu>("NewGame");
		Tap("NewGame");
		Run(1.5f);
		Assert.All(new[] { "d1", "d2", "d3", "d4" }, d => Assert.NotNull(GameObject.Find(d)));
		Assert.False(GameObject.Find("Main Camera").GetComponent<Animation>().isPlaying);
		// While the question shows, the buttons behind it do nothing.
		Tap("Exit");
		Assert.False(Engine.quit);
		// GetMeOut hides the question; a second NewGame tap and DeleteMySave then empty the saves,
		// and the cutscene loads 1.1 s later.
		menu.GetMeOut();
		Assert.All(new[] { "d1", "d2", "d3", "d4" }, d => Assert.Null(GameObject.Find(d)));
		Tap("NewGame");
		menu.DeleteMySave();
		Assert.Empty(LevelSerializer.SavedGames);
		Run(1.1f);
		Assert.Equal("OpeningCutscene", Application.loadedLevelName);
		// Restart resets the statics but keeps the PlayerPrefs file, so Continue still being
		// hidden shows the deletion was stored.
		Restart();
		Load("SurvivalIsland_Menu");
		Assert.Null(GameObject.Find("Continue"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ExitAndBackQuit()
	{
		Load("SurvivalIsland_Menu");
		Tap("Exit");
		Assert.True(Engine.quit);
		Restart();
		// ExitWithBack does not quit on a plain frame, only when Escape is pressed.
		Make("Back", typeof(ExitWithBack));
		Engine.Step();
		Assert.False(Engine.quit);
		Engine.Press(KeyCode.Escape);
		Assert.True(Engine.quit);
	}

	[Fact]
	public void OptionsDeleteTheSaveOnTheSixthTapAndReturn()
	{
		Load("Island");
		SaveFromPause();
		GameObject main = null, block = null;
		// The options level has the main camera and a blocker, both disabled, delete and return
		// targets 5 units ahead (Return at x 2), and the ConvertJS button.
		Engine.AddLevel("Options", () => {
			main = Make("Main Camera", typeof(Camera));
			main.GetComponent<Camera>().enabled = false;
			block = Make("Blocker", typeof(BoxCollider));
			block.transform.position = new Vector3(0, 0, -5);
			block.GetComponent<BoxCollider>().enabled = false;
			Make("DONTDESTROY", typeof(DontDestroyOnLoad));
			var o = Make("Options", typeof(Camera), typeof(OptionsMenu)).GetComponent<OptionsMenu>();
			(o.cam, o.optBlock, o.buttonClick) = (main, block, Make("Click", typeof(AudioSource)));
			Ahead("DeleteSavedGame", 5);
			Ahead("Return", 5).transform.position = new Vector3(2, 0, 5);
			Make("OptionsButton", typeof(ConvertJS));
		});
		CollectableCoins.coinTotal = 4;
		LoadingProgress.loadIsStarting = CameraMatch.miscStopTouches = true;
		Application.LoadLevel("Options");
		Engine.Step();
		Engine.Step();
		// Loading the options level resets the coin total and both touch flags, and seeds
		// Rebecca's list.
		Assert.Equal(0, CollectableCoins.coinTotal);
		Assert.False(LoadingProgress.loadIsStarting || CameraMatch.miscStopTouches);
		Assert.Equal("MakeUpKit,", Get<DontDestroyOnLoad>("DONTDESTROY").invRebecca);
		// Before OpenOptions a centre tap on Delete does nothing, not even a click.
		TapCenter();
		Assert.False(Get<AudioSource>("Click").isPlaying);
		Get<ConvertJS>("OptionsButton").OpenOptions();
		// Five taps leave one to go with the save still there; the sixth deletes it and the
		// confirmation is the only text drawn.
		for (int i = 1; i <= 5; i++) TapCenter();
		Assert.True(Get<AudioSource>("Click").isPlaying);
		Assert.Contains("Tap 'Delete' 1 more times to delete forever.", Drawn());
		Assert.Equal(1, Saves);
		TapCenter();
		Assert.Equal(new[] { "Saved Game has been deleted!" }, Drawn());
		// Taps Return, to the right of centre.
		Engine.Tap(new Vector2(890, 360));
		// Return turns the main camera and blocker back on at once; the options flags clear 0.1 s
		// later.
		Assert.True(main.GetComponent<Camera>().enabled && block.GetComponent<Collider>().enabled);
		Assert.True(ConvertJS.optionsMenuIsOn);
		Run(0.1f);
		Assert.False(ConvertJS.optionsMenuIsOn || OptionsMenu.optionsAreOn);
		// Nothing on the options object answers SaveGame (see report): that is the only error.
		Assert.All(Engine.errors, e => Assert.StartsWith("SendMessage SaveGame has no receiver", e));
		Restart();
		// The deletion lasts across a restart.
		Assert.Equal(0, Saves);
	}

	[Fact]
	public void PauseMenuShowsAndStoresTheLookSettings()
	{
		// Stored before the load so the pause menu shows them on opening.
		PlayerPrefs.SetFloat("LookSens", 0.8f);
		PlayerPrefs.SetInt("InvertX", 0);
		PlayerPrefs.SetInt("InvertY", 1);
		Load("Island");
		var look = Get<TouchLook>("Player");
		var tm = Get<ToggleMenu>("iMenu");
		Tap("iMenu");
		Assert.True(ToggleMenu.paused);
		// Pausing sets timeScale to 0.00001 rather than 0.
		Assert.Equal(0.00001f, Time.timeScale);
		Assert.False(Get<GUITexture>("iGUI").enabled || tm.GetComponent<GUITexture>().enabled);
		Assert.Equal("Look Sensitivity: 0.80", Get<GUIText>("LookSensitivity (1)").text);
		Assert.False(Get<Toggle>("Toggle").isOn);
		Assert.True(Get<Toggle>("Toggle (1)").isOn);
		Assert.Equal(0.8f, Get<Slider>("Slider").value);
		tm.InvertX(true);
		tm.InvertY(false);
		tm.LookSens(0.3f);
		Assert.Equal("Look Sensitivity: 0.30", Get<GUIText>("LookSensitivity").text);
		// After LookSens(0.3) sensitivityX reads 16 while paused and 6 after resuming.
		Assert.Equal(16, look.sensitivityX, 3);
		Tap("Resume");
		Assert.False(ToggleMenu.paused || GameObject.Find("PauseMenu"));
		Assert.Equal(1, Time.timeScale);
		Assert.True(Get<GUITexture>("iGUI").enabled);
		Assert.Equal(6, look.sensitivityX, 3);
		Assert.True(look.invertX && !look.invertY);
		// Movement stays blocked for less than 0.3 s after resuming.
		Assert.False(ToggleMenu.moveIsOk);
		Run(0.3f);
		Assert.True(ToggleMenu.moveIsOk);
		// Escape opens and closes the pause menu.
		Engine.Press(KeyCode.Escape);
		Assert.True(ToggleMenu.paused && GameObject.Find("PauseMenu"));
		Engine.Press(KeyCode.Escape);
		Assert.False(ToggleMenu.paused || GameObject.Find("PauseMenu"));
		Assert.Empty(Engine.errors);
	}
}
