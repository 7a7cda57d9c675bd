// Stand-in for the engine's PlayerPrefs and for the save plug-in LevelSerializer (with its
// [DoNotSerialize] attribute): prefs kept in one JSON file, and saves that capture the current
// level's objects and restore them after the level is loaded again.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string[]> values;
		static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

		static Dictionary<string, string[]> Values => values ??= File.Exists(Engine.prefsPath)
			? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(Engine.prefsPath))
			: new Dictionary<string, string[]>();

		static string Get(string key, string type) => Values.TryGetValue(key, out var v) && v[0] == type ? v[1] : null;

		public static int GetInt(string key, int defaultValue) => Get(key, "int") is string v ? int.Parse(v, invariant) : defaultValue;
		public static float GetFloat(string key, float defaultValue) => Get(key, "float") is string v ? float.Parse(v, invariant) : defaultValue;
		/// <summary>
		/// A missing key gives null here, whereas Unity's GetString returns a default string.
		/// </summary>
		internal static string GetString(string key) => Get(key, "string");
		public static void SetInt(string key, int value) => Values[key] = new[] { "int", value.ToString(invariant) };
		public static void SetFloat(string key, float value) => Values[key] = new[] { "float", value.ToString("R", invariant) };
		internal static void SetString(string key, string value) => Values[key] = new[] { "string", value };

		public static void Save() => File.WriteAllText(Engine.prefsPath, JsonSerializer.Serialize(Values));

		// The next use reads the file again, as a restarted game would.
		internal static void Forget() => values = null;
	}
}

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class)]
public sealed class DoNotSerialize : Attribute { }

/// <summary>A dictionary whose indexer makes an empty value for a new key.</summary>
public class Lookup<TKey, TValue> : Dictionary<TKey, TValue> where TValue : new()
{
	public new TValue this[TKey key]
	{
		get
		{
			if (!TryGetValue(key, out var value)) base[key] = value = new TValue();
			return value;
		}
		set => base[key] = value;
	}
}

public static class LevelSerializer
{
	public class SaveEntry
	{
		public string Name;
		public string Data;
	}

	class ComponentState
	{
		public string type;
		public bool enabled;
		public Dictionary<string, string> fields = new Dictionary<string, string>();
	}

	class ObjectState
	{
		public string path;
		public bool active;
		public float[] position, rotation, scale;
		public List<ComponentState> components = new List<ComponentState>();
	}

	class Snapshot
	{
		public string level;
		public List<ObjectState> objects = new List<ObjectState>();
	}

	const string prefsKey = "_Save_Game_Data_";
	static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
	static readonly CultureInfo invariant = CultureInfo.InvariantCulture;
	static Lookup<string, List<SaveEntry>> savedGames;
	static Snapshot pending;

	public static string PlayerName = "";
	public static bool IsDeserializing;

	public static Lookup<string, List<SaveEntry>> SavedGames => savedGames ??= PlayerPrefs.GetString(prefsKey) is string json
		? JsonSerializer.Deserialize<Lookup<string, List<SaveEntry>>>(json, options)
		: new Lookup<string, List<SaveEntry>>();

	public static void SaveGame(string name)
	{
		var data = JsonSerializer.Serialize(Capture(), options);
		SavedGames[PlayerName].Insert(0, new SaveEntry { Name = name, Data = data });
		SaveDataToPlayerPrefs();
	}

	public static void SaveDataToPlayerPrefs()
	{
		PlayerPrefs.SetString(prefsKey, JsonSerializer.Serialize(SavedGames, options));
		PlayerPrefs.Save();
	}

	public static void LoadSavedLevel(string data)
	{
		pending = JsonSerializer.Deserialize<Snapshot>(data, options);
		Application.LoadLevel(pending.level);
	}

	internal static void Forget()
	{
		savedGames = null;
		pending = null;
		IsDeserializing = false;
	}

	static IEnumerable<GameObject> LevelObjects() => Engine.Scene().Where(o => !o.transform.root.gameObject.keep);

	static string Path(Transform t) => t.parent ? Path(t.parent) + "/" + t.name : t.name;

	static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color);

	static float[] Floats(object v) => v.GetType().GetFields().Where(f => !f.IsStatic).Select(f => (float)f.GetValue(v)).ToArray();

	static object Struct(Type t, float[] values)
	{
		object v = Activator.CreateInstance(t);
		var fields = t.GetFields().Where(f => !f.IsStatic).ToArray();
		for (int i = 0; i < fields.Length; i++) fields[i].SetValue(v, values[i]);
		return v;
	}

	static string Encode(object v) => v switch {
		null => null,
		string s => s,
		IConvertible c when !v.GetType().IsEnum => c.ToString(invariant),
		Enum e => e.ToString(),
		_ => string.Join(",", Floats(v).Select(f => f.ToString("R", invariant)))
	};

	static object Decode(Type t, string s) =>
		s == null || t == typeof(string) ? s
		: t.IsEnum ? Enum.Parse(t, s)
		: t.IsPrimitive ? Convert.ChangeType(s, t, invariant)
		: Struct(t, s.Split(',').Select(x => float.Parse(x, invariant)).ToArray());

	static Snapshot Capture()
	{
		var snapshot = new Snapshot { level = Application.loadedLevelName };
		foreach (var go in LevelObjects()) {
			var t = go.transform;
			var state = new ObjectState { path = Path(t), active = go.activeSelf, position = Floats(t.localPosition), rotation = Floats(t.localRotation), scale = Floats(t.localScale) };
			foreach (var c in go.components.Skip(1)) {
				var cs = new ComponentState { type = c.GetType().FullName, enabled = c is Behaviour b ? b.enabled : !(c is Collider col) || col.enabled };
				if (c is MonoBehaviour)
					foreach (var f in Engine.Fields(c.GetType()))
						if (Plain(f.FieldType) && !f.IsDefined(typeof(DoNotSerialize), true)) cs.fields[f.Name] = Encode(f.GetValue(c));
				state.components.Add(cs);
			}
			snapshot.objects.Add(state);
		}
		return snapshot;
	}

	// Called by the engine once a level is built: a pending save is laid over it once the level's
	// objects have woken, as they do while it loads.
	internal static void LevelBuilt()
	{
		if (pending == null) return;
		var snapshot = pending;
		pending = null;
		IsDeserializing = true;
		Engine.afterWakes = () => Restore(snapshot);
		Engine.afterStarts = () => {
			foreach (var go in Engine.Scene().Where(o => o.activeInHierarchy))
				foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
					if (!mb.destroyed) Engine.Call(mb, "OnDeserialized");
			IsDeserializing = false;
		};
	}

	static void Restore(Snapshot snapshot)
	{
		var states = snapshot.objects.GroupBy(o => o.path).ToDictionary(g => g.Key, g => new Queue<ObjectState>(g));
		foreach (var go in LevelObjects().ToList()) {
			if (!go) continue;
			if (!states.TryGetValue(Path(go.transform), out var queue) || queue.Count == 0) {
				Engine.DestroyNow(go);
				continue;
			}
			var state = queue.Dequeue();
			go.SetActive(state.active);
			go.transform.localPosition = (Vector3)Struct(typeof(Vector3), state.position);
			go.transform.localRotation = (Quaternion)Struct(typeof(Quaternion), state.rotation);
			go.transform.localScale = (Vector3)Struct(typeof(Vector3), state.scale);
			var components = go.components.Skip(1).ToList();
			for (int i = 0; i < components.Count && i < state.components.Count; i++) {
				Component c = components[i];
				ComponentState cs = state.components[i];
				if (c.GetType().FullName != cs.type) continue;
				if (c is Behaviour b) b.enabled = cs.enabled;
				if (c is Collider col) col.enabled = cs.enabled;
				foreach (var field in cs.fields) {
					var f = c.GetType().GetField(field.Key);
					if (f != null) f.SetValue(c, Decode(f.FieldType, field.Value));
				}
			}
		}
	}
}
