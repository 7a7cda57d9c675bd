// Stand-in for the engine's runtime services (UnityEngine Input, Touch, Screen, Time, Debug,
// Application, AsyncOperation): fed by the host through UnityEngine.Engine.
using System;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	public static class Input
	{
		public static Touch[] touches => Engine.touches.ToArray();
		public static int touchCount => Engine.touches.Length;
		public static Touch GetTouch(int index) => Engine.touches[index];
		/// <summary>
		/// Only one held key per frame is known here, whereas Unity tracks each key on its own.
		/// </summary>
		public static bool GetKey(KeyCode key) => Engine.keyHeld == key;
		public static bool GetKeyUp(KeyCode key) => Engine.keyUp == key;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 and settable here, whereas Unity reports the real window's size and
		/// gives no setter.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
	}

	public static class Time
	{
		public static float time => (float)Engine.time;
		public static float deltaTime => Engine.deltaTime;
		public static float timeScale { get => Engine.timeScale; set => Engine.timeScale = value; }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public sealed class AsyncOperation
	{
		internal string levelName;
		public bool allowSceneActivation = true;
		public bool isDone;
		// Loading itself takes no time here, so progress holds at 0.9 until activation.
		public float progress => isDone ? 1 : 0.9f;
	}

	public static class Application
	{
		public static string loadedLevelName => Engine.loadedLevelName;

		public static void LoadLevel(int index) => LoadLevel(Engine.LevelName(index));
		public static void LoadLevel(string name) => Engine.pendingLevel = name;

		public static AsyncOperation LoadLevelAsync(string name) => Engine.pendingAsync = new AsyncOperation { levelName = name };

		public static void Quit()
		{
			PlayerPrefs.Save();
			Engine.quit = true;
		}

		public static void OpenURL(string url) => Engine.openedURLs.Add(url);
	}
}
