// Stand-in for the engine's player loop, plus the host's side of it (UnityEngine.Engine, which the
// engine itself does not have): levels, frames, coroutines, invokes, destroys, messages and input,
// as the game's scripts expect the engine to run them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public struct Drawing
		{
			public string kind, text;
			public Rect position;
			public Texture image;
			public Color color, contentColor;
			public int depth, fontSize;
		}

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float rate;
		}

		public static float frameTime = 1 / 30f;
		/// <summary>The file that PlayerPrefs are kept in.</summary>
		public static string prefsPath = System.IO.Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
		/// <summary>What GUI drew in the last frame.</summary>
		public static readonly List<Drawing> drawn = new List<Drawing>();
		public static bool quit;
		public static readonly List<string> openedURLs = new List<string>();
		/// <summary>Every error the engine would show in its console: exceptions and messages with no receiver.</summary>
		public static readonly List<string> errors = new List<string>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<(Object target, double due)> destroys = new List<(Object, double)>();
		static readonly List<(string name, Action build)> levels = new List<(string, Action)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
		internal static double time, unscaledTime;
		internal static float deltaTime, timeScale = 1;
		internal static int frameCount;
		internal static bool inFrame;
		internal static string pendingLevel;
		internal static AsyncOperation pendingAsync;
		internal static string loadedLevelName = "";
		internal static Action afterWakes, afterStarts;
		internal static Touch[] touches = new Touch[0];
		internal static KeyCode? keyHeld, keyUp;

		public static void AddLevel(string name, Action build) => levels.Add((name, build));
		internal static string LevelName(int index) => index < levels.Count ? levels[index].name : index.ToString();

		public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

		public static void Reset()
		{
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); levels.Clear(); overlaps.Clear();
			drawn.Clear(); openedURLs.Clear(); errors.Clear();
			time = unscaledTime = deltaTime = 0;
			timeScale = 1;
			frameCount = 0;
			frameTime = 1 / 30f;
			quit = inFrame = false;
			pendingLevel = null;
			pendingAsync = null;
			loadedLevelName = "";
			afterWakes = afterStarts = null;
			touches = new Touch[0];
			keyHeld = keyUp = null;
			Screen.width = 1280;
			Screen.height = 720;
			PlayerPrefs.Forget();
			LevelSerializer.Forget();
		}

		public static void Run(float seconds)
		{
			for (double end = unscaledTime + seconds - 1e-6; unscaledTime < end;) Step();
		}

		public static void Step()
		{
			inFrame = true;
			frameCount++;
			deltaTime = frameTime * timeScale;
			time += deltaTime;
			unscaledTime += frameTime;
			foreach (var go in Scene()) go.live = true;
			// Objects made outside a frame, as by a level's build, get Awake only here at the next
			// Step, whereas Unity wakes them as the scene loads or the object is made.
			foreach (var go in Scene())
				foreach (var mb in Behaviours(go))
					if (!mb.awoken && go.activeInHierarchy) Wake(mb);
			var woken = afterWakes;
			afterWakes = null;
			woken?.Invoke();
			foreach (var go in Scene())
				foreach (var mb in Behaviours(go))
					if (mb.awoken && !mb.started && mb.enabled && go.activeInHierarchy && !mb.destroyed) {
						mb.started = true;
						Call(mb, "Start");
					}
			var after = afterStarts;
			afterStarts = null;
			after?.Invoke();
			// FixedUpdate runs once per Step, whereas Unity runs it on its own fixed timestep,
			// zero or more times a frame.
			EachLive("FixedUpdate");
			EachLive("Update");
			foreach (var co in coroutines.ToList()) {
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) { Stop(co); continue; }
				if (co.done || co.frame >= frameCount || time < co.resumeAt - 1e-7) continue;
				Advance(co);
			}
			foreach (var inv in invokes.ToList()) {
				if (time < inv.due - 1e-7 || !inv.owner || !inv.owner.gameObject.activeInHierarchy || !invokes.Contains(inv)) continue;
				if (inv.rate < 0) invokes.Remove(inv);
				else inv.due += inv.rate;
				Call(inv.owner, inv.method);
			}
			// Only enabled BoxColliders are checked, only OnTriggerEnter is sent and no Rigidbody
			// is needed, whereas Unity also sends stay and exit messages and needs a Rigidbody in
			// the pair.
			CheckTriggers();
			drawn.Clear();
			// OnGUI runs once per Step, whereas Unity calls it for each GUI event, several times a
			// frame.
			EachLive("OnGUI", GUI.BeginCall);
			foreach (var d in destroys.ToList())
				if (time >= d.due - 1e-7) {
					destroys.Remove(d);
					DestroyNow(d.target);
				}
			// An async load ends in the first Step that allows activation, with none of Unity's
			// loading time.
			if (pendingAsync != null && pendingAsync.allowSceneActivation) pendingLevel = pendingAsync.levelName;
			if (pendingLevel != null) SwitchLevel();
			inFrame = false;
		}

		static void SwitchLevel()
		{
			string name = pendingLevel;
			pendingLevel = null;
			if (pendingAsync != null) pendingAsync.isDone = true;
			pendingAsync = null;
			foreach (var go in Scene().Where(o => o.transform.parent == null && !o.keep)) DestroyNow(go);
			destroys.RemoveAll(d => !d.target);
			overlaps.Clear();
			loadedLevelName = name;
			Debug.Log("Level loaded: " + name);
			// An unknown name still clears the scene and becomes the loaded name, with nothing
			// built, whereas Unity logs an error and keeps the current level.
			levels.FirstOrDefault(l => l.name == name).build?.Invoke();
			LevelSerializer.LevelBuilt();
		}

		internal static List<GameObject> Scene() => objects.Where(o => o.inScene).ToList();
		static List<MonoBehaviour> Behaviours(GameObject go) => go.components.OfType<MonoBehaviour>().ToList();

		static void EachLive(string method, Action before = null)
		{
			foreach (var go in Scene())
				foreach (var mb in Behaviours(go))
					if (mb.started && mb.enabled && go.activeInHierarchy && !mb.destroyed) {
						before?.Invoke();
						Call(mb, method);
					}
		}

		internal static void Wake(MonoBehaviour mb)
		{
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			foreach (var mb in Behaviours(go)) {
				if (active && !mb.awoken) Wake(mb);
				else if (mb.awoken && mb.enabled) Call(mb, active ? "OnEnable" : "OnDisable");
			}
			if (!active) foreach (var co in coroutines.Where(c => c.owner.gameObject == go).ToList()) Stop(co);
		}

		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			MethodInfo m = null;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}

		internal static bool Call(MonoBehaviour mb, string name, object value = null)
		{
			var m = Method(mb.GetType(), name);
			if (m == null) return false;
			object result;
			try {
				result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null);
			} catch (TargetInvocationException e) {
				Error(e.InnerException);
				return true;
			} catch (ArgumentException e) {
				Error(e);
				return true;
			}
			if (result is IEnumerator routine) StartCoroutine(mb, routine);
			return true;
		}

		internal static void Error(Exception e)
		{
			string where = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
			Error(e.GetType().Name + ": " + e.Message + " " + where);
		}

		internal static void Error(string message)
		{
			errors.Add(message);
			Console.WriteLine("Error: " + message);
		}

		internal static void Send(GameObject go, string name, object value, bool requireReceiver)
		{
			if (!go.activeInHierarchy) return;
			bool received = false;
			foreach (var mb in Behaviours(go))
				if (!mb.destroyed) received |= Call(mb, name, value);
			if (!received && requireReceiver) Error("SendMessage " + name + " has no receiver on " + go.name);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			if (!owner.gameObject.activeInHierarchy) {
				Error("Coroutine couldn't be started because " + owner.name + " is inactive");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				Error(e);
				more = false;
			}
			if (!more) { Stop(co); return; }
			object y = co.routine.Current;
			co.frame = frameCount;
			// Only WaitForSeconds delays here; any other yield, even a Coroutine, resumes next
			// frame, whereas Unity waits for a yielded Coroutine to finish.
			co.resumeAt = y is WaitForSeconds w ? time + w.seconds : time;
		}

		static void Stop(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		internal static void ScheduleDestroy(Object target, float t) => destroys.Add((target, time + t));

		internal static void DestroyNow(Object target)
		{
			if (!target) return;
			if (target is GameObject go) {
				go.transform.parent?.children.Remove(go.transform);
				foreach (var t in go.transform.Descendants().ToList()) {
					t.gameObject.destroyed = true;
					foreach (var c in t.gameObject.components) c.destroyed = true;
					objects.Remove(t.gameObject);
				}
			} else if (target is Component c && !(c is Transform)) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			} else target.destroyed = true;
			coroutines.RemoveAll(co => !co.owner);
			invokes.RemoveAll(i => !i.owner);
		}

		static bool Serialized(FieldInfo f) => !f.IsStatic && f.IsPublic && !f.IsNotSerialized;

		internal static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					if (Serialized(f)) yield return f;
		}

		// Public fields start as the inspector leaves them: strings empty, arrays empty.
		internal static void InitSerialized(MonoBehaviour mb)
		{
			foreach (var f in Fields(mb.GetType())) {
				if (f.FieldType == typeof(string) && f.GetValue(mb) == null) f.SetValue(mb, "");
				else if (f.FieldType.IsArray && f.GetValue(mb) == null) f.SetValue(mb, Array.CreateInstance(f.FieldType.GetElementType(), 0));
			}
		}

		static bool Copyable(Type t) => t.IsValueType || t == typeof(string) || t.IsArray || typeof(Object).IsAssignableFrom(t)
			|| (t.IsDefined(typeof(SerializableAttribute)) && t.Assembly != typeof(object).Assembly);

		internal static Object Copy(Object original, (Vector3, Quaternion)? pose)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (!source) throw new ArgumentException("Instantiate needs a GameObject or a Component");
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			if (pose is (Vector3 p, Quaternion r)) {
				copy.transform.position = p;
				copy.transform.rotation = r;
			}
			foreach (var mb in map.Values.OfType<MonoBehaviour>())
				foreach (var f in Fields(mb.GetType()))
					if (f.GetValue(mb) is Object o && !ReferenceEquals(o, null) && map.TryGetValue(o, out var mapped)) f.SetValue(mb, mapped);
			// Outside a frame the copy waits for the next Step to wake, whereas Unity calls Awake
			// inside Instantiate.
			if (inFrame)
				foreach (var t in copy.transform.Descendants()) {
					t.gameObject.live = true;
					if (t.gameObject.activeInHierarchy) foreach (var mb in Behaviours(t.gameObject)) Wake(mb);
				}
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, activeFlag = source.activeFlag };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			if (parent) {
				parent.children.Add(copy.transform);
				copy.transform.SetParentRaw(parent);
			}
			foreach (var c in source.components.Skip(1)) {
				Component made;
				if (c is MonoBehaviour) {
					made = (Component)Activator.CreateInstance(c.GetType(), true);
					// Only public fields are copied, and arrays and serializable class values stay
					// shared with the original, whereas Unity also copies SerializeField private
					// fields and gives the clone its own copies.
					foreach (var f in Fields(c.GetType()))
						if (Copyable(f.FieldType)) f.SetValue(made, f.GetValue(c));
					((Behaviour)made).enabled = ((Behaviour)c).enabled;
				} else made = c.Clone();
				copy.Attach(made);
				map[c] = made;
			}
			foreach (var child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CheckTriggers()
		{
			var all = Scene().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>()).Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && all[i].Overlaps(all[j])) now.Add((all[i], all[j]));
			foreach (var (a, b) in now.Where(p => !overlaps.Contains(p)).ToList()) {
				if (a) Send(a.gameObject, "OnTriggerEnter", b, false);
				if (b) Send(b.gameObject, "OnTriggerEnter", a, false);
			}
			overlaps.Clear();
			overlaps.UnionWith(now);
		}

		public static void Tap(Vector2 point)
		{
			Touch(TouchPhase.Began, point, Vector2.zero);
			Touch(TouchPhase.Ended, point, Vector2.zero);
		}

		public static void Drag(Vector2 from, Vector2 delta, int frames)
		{
			Touch(TouchPhase.Began, from, Vector2.zero);
			for (int i = 0; i < frames; i++) {
				from += delta;
				Touch(TouchPhase.Moved, from, delta);
			}
			Touch(TouchPhase.Ended, from, Vector2.zero);
		}

		public static void Hold(Vector2 point, float seconds)
		{
			Touch(TouchPhase.Began, point, Vector2.zero);
			for (double end = unscaledTime + seconds - 1e-6; unscaledTime < end;) Touch(TouchPhase.Stationary, point, Vector2.zero);
			Touch(TouchPhase.Ended, point, Vector2.zero);
		}

		public static void Press(KeyCode key)
		{
			keyHeld = key;
			Step();
			keyHeld = null;
			keyUp = key;
			Step();
			keyUp = null;
		}

		static void Touch(TouchPhase phase, Vector2 position, Vector2 delta)
		{
			touches = new[] { new Touch { phase = phase, position = position, deltaPosition = delta } };
			Step();
			touches = new Touch[0];
		}
	}
}
