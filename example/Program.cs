// The engine's part, done by hand: builds the game's first levels as the scripts expect them, runs
// frames until the menu shows, taps "NewGame" and runs on until the opening cutscene is loaded.
using System;
using UnityEngine;

static class Program
{
	static GameObject Make(string name, params Type[] components)
	{
		var go = new GameObject(name);
		foreach (var type in components) typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
		return go;
	}

	static void Cameras()
	{
		var main = Make("Main Camera", typeof(Camera), typeof(FadeInOut), typeof(Animation), typeof(AudioSource), typeof(VolumeFadeOut));
		main.tag = "MainCamera";
		Make("LoadingCamera", typeof(Camera)).GetComponent<Camera>().enabled = false;
		Make("LoadLevel", typeof(LoadingProgress), typeof(GUIText));
	}

	static void Menu()
	{
		Cameras();
		Make("DONTDESTROY", typeof(DontDestroyOnLoad));
		var paper = Make("NewspaperArticle", typeof(NewspaperBlow), typeof(Cloth), typeof(AudioSource));
		paper.GetComponent<Cloth>().coefficients = new ClothSkinningCoefficient[121];
		paper.GetComponent<NewspaperBlow>().cloth = paper.GetComponent<Cloth>();
		paper.GetComponent<NewspaperBlow>().gWind = paper.GetComponent<AudioSource>();
		var d = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			d[i] = new GameObject("d" + (i + 1));
			d[i].SetActive(false);
		}
		var buttons = new GameObject("Buttons");
		GameObject cont = null;
		foreach (var (name, row) in new[] { ("Continue", 0), ("NewGame", 1), ("Exit", 2) }) {
			var button = Make(name, typeof(GUIText), typeof(global::Menu));
			button.transform.parent = buttons.transform;
			button.GetComponent<GUIText>().text = name;
			button.GetComponent<GUIText>().pixelInset = new Rect(540, 400 - row * 100, 200, 60);
			cont ??= button;
			var menu = button.GetComponent<global::Menu>();
			(menu.cont, menu.d1, menu.d2, menu.d3, menu.d4) = (cont, d[0], d[1], d[2], d[3]);
		}
		cont.SetActive(false);
	}

	static void Main()
	{
		Engine.AddLevel("Start", () => Make("Loader", typeof(loadlevel)));
		Engine.AddLevel("Splash", () => {
			Cameras();
			Make("Splash", typeof(SplashFlash));
		});
		Engine.AddLevel("SurvivalIsland_Menu", Menu);
		Engine.AddLevel("OpeningCutscene", () => Make("Main Camera", typeof(Camera)).tag = "MainCamera");
		Application.LoadLevel(0);
		// The loading text is read after each frame, from the last "LoadLevel" object seen: the
		// frame that shows "Loading N%" is also the one that switches the level.
		GUIText loading = null;
		string shown = "";
		void Watch(float seconds)
		{
			for (double end = Time.time + seconds; Time.time < end;) {
				Engine.Step();
				if (GameObject.Find("LoadLevel")) loading = GameObject.Find("LoadLevel").GetComponent<GUIText>();
				string text = loading?.text ?? "";
				if (text != shown && text != "") Console.WriteLine("GUIText: " + text);
				shown = text;
			}
		}
		Watch(12);
		Console.WriteLine($"t={Time.time:F1}s: the menu shows; tapping \"NewGame\"");
		Engine.Tap(new Vector2(640, 330));
		Watch(3);
		Console.WriteLine($"t={Time.time:F1}s: level \"{Application.loadedLevelName}\", DONTDESTROY kept: {(bool)GameObject.Find("DONTDESTROY")}");
	}
}
