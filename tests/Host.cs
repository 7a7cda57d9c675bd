using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What every test starts from: an empty stand-in engine, PlayerPrefs in the test's own temporary
/// folder and the game's statics as they were when the game was loaded. Builds level objects the
/// way the scripts expect them.
/// </summary>
public abstract class GameTest : IDisposable
{
	static readonly List<(FieldInfo field, object value)> statics = typeof(Menu).Assembly.GetTypes()
		.Where(t => !t.ContainsGenericParameters)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly)
		.Select(f => (f, f.GetValue(null))).ToList();

	protected readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	public static readonly Vector2 center = new Vector2(640, 360);

	protected GameTest()
	{
		Directory.CreateDirectory(folder);
		Engine.Reset();
		Engine.prefsPath = Path.Combine(folder, "PlayerPrefs.json");
		LevelSerializer.PlayerName = "";
		foreach (var (field, value) in statics) field.SetValue(null, value);
	}

	public void Dispose() => Directory.Delete(folder, true);

	/// <summary>Restarts the program: the scene, levels and caches go; PlayerPrefs' file stays.</summary>
	protected void Restart()
	{
		string prefs = Engine.prefsPath;
		Engine.Reset();
		Engine.prefsPath = prefs;
		foreach (var (field, value) in statics) field.SetValue(null, value);
	}

	public static GameObject Make(string name, params Type[] components)
	{
		var go = new GameObject(name);
		foreach (var type in components) typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
		return go;
	}

	/// <summary>An on-screen texture (or text, given GUIText) covering the rectangle.</summary>
	public static GameObject Gui(string name, Rect rect, Type type = null)
	{
		var go = Make(name, type ?? typeof(GUITexture));
		((GUIElement)go.GetComponent(typeof(GUIElement))).pixelInset = rect;
		return go;
	}

	/// <summary>Taps the middle of an on-screen element.</summary>
	public static void Tap(GameObject gui)
	{
		Rect r = ((GUIElement)gui.GetComponent(typeof(GUIElement))).pixelInset;
		Engine.Tap(new Vector2(r.x + r.width / 2, r.y + r.height / 2));
	}

	/// <summary>Taps the middle of the screen, where the main camera looks.</summary>
	public static void TapCenter() => Engine.Tap(center);

	/// <summary>An object with a box collider straight ahead of a camera at the origin looking along +z.</summary>
	public static GameObject Ahead(string name, float distance, params Type[] components)
	{
		var go = Make(name, components.Prepend(typeof(BoxCollider)).ToArray());
		go.transform.position = new Vector3(0, 0, distance);
		return go;
	}

	/// <summary>
	/// The player camera ("Player", tagged MainCamera) with CameraMatch and a FadeInOut that starts
	/// clear, and the HUD textures that CameraMatch and the other scripts find by name.
	/// </summary>
	public static GameObject Player()
	{
		var player = Make("Player", typeof(Camera), typeof(CameraMatch), typeof(AudioSource), typeof(FadeInOut), typeof(Animation));
		player.tag = "MainCamera";
		player.GetComponent<FadeInOut>().dontFadeOnStart = true;
		string[] hud = { "iMenu", "iGUI", "iGUIx", "iProfile", "iCompass", "iInvX", "iSkipDialog" };
		for (int i = 0; i < hud.Length; i++) Gui(hud[i], new Rect(i * 100, 620, 80, 80));
		GameObject.Find("iGUI").AddComponent<AudioSource>();
		return player;
	}

	/// <summary>The texts that GUI drew in the last frame.</summary>
	public static List<string> Drawn() => Engine.drawn.Where(d => d.text != null).Select(d => d.text).ToList();

	public static void Run(float seconds) => Engine.Run(seconds);
}
