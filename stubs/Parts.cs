// Stand-in for the engine's rendering, sound, animation, cloth, particle and UI parts (UnityEngine
// Renderer, Material, Texture, Light, Animation, Animator, AudioSource, ParticleEmitter, Cloth,
// TextMesh, GUITexture, GUIText, UnityEngine.UI Toggle and Slider): nothing is drawn, played or
// simulated; each keeps the state the scripts set, for the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		/// <summary>
		/// The size is dropped, so this stub's texture has no width or height to read, unlike
		/// Unity's.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector3> vectors = new Dictionary<string, Vector3>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			offsets = new Dictionary<string, Vector2>(source.offsets);
			vectors = new Dictionary<string, Vector3>(source.vectors);
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
		public Vector2 GetTextureOffset(string propertyName) => offsets.TryGetValue(propertyName, out var v) ? v : Vector2.zero;
		public void SetVector(string propertyName, Vector3 vector) => vectors[propertyName] = vector;
		public Vector3 GetVector(string propertyName) => vectors.TryGetValue(propertyName, out var v) ? v : Vector3.zero;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial = new Material();
		bool own;

		// Reading gives this renderer its own copy of the material, as in the engine.
		public Material material
		{
			get
			{
				if (!own && sharedMaterial) sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
				own = true;
				return sharedMaterial;
			}
			set { sharedMaterial = value; own = false; }
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public class AnimationClip : Object { }

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool isPlaying;
		/// <summary>The clip that last played.</summary>
		public string playing;

		/// <summary>
		/// With no clip this still plays an empty name and returns true, whereas Unity returns
		/// false when there is no default clip.
		/// </summary>
		public bool Play() => Play(clip ? clip.name : "");
		public bool Play(string animation)
		{
			playing = animation;
			return isPlaying = true;
		}
		public void Stop() => isPlaying = false;
		public bool IsPlaying(string name) => isPlaying && playing == name;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying;
		/// <summary>The clip of the last PlayOneShot.</summary>
		public AudioClip lastOneShot;

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
		/// <summary>The seconds that Simulate has advanced in all.</summary>
		public float simulated;
		public void Simulate(float deltaTime) => simulated += deltaTime;
	}

	public struct ClothSkinningCoefficient
	{
		public float maxDistance;
	}

	public class Cloth : Component
	{
		ClothSkinningCoefficient[] stored = new ClothSkinningCoefficient[0];
		public ClothSkinningCoefficient[] coefficients
		{
			get => (ClothSkinningCoefficient[])stored.Clone();
			set => stored = (ClothSkinningCoefficient[])value.Clone();
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUIElement : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		/// <summary>The element's rectangle in screen pixels, set by the host.</summary>
		public Rect pixelInset;
		/// <summary>
		/// Only pixelInset is tested, with the transform's position ignored; Unity places the inset
		/// relative to the element's position in the viewport, so the same point can hit
		/// differently.
		/// </summary>
		public bool HitTest(Vector3 screenPosition) => pixelInset.Contains(screenPosition);
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
	}

	public class GUIText : GUIElement
	{
		public string text = "";
	}

	public class GUIStyle
	{
		public int fontSize;
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
		public GUIStyle box = new GUIStyle();
	}

	public static class GUI
	{
		static readonly GUISkin defaultSkin = new GUISkin();
		static GUISkin current = defaultSkin;

		public static GUISkin skin { get => current; set => current = value ? value : defaultSkin; }
		public static Color color = Color.white;
		public static Color contentColor = Color.white;
		public static int depth;

		// Each OnGUI call starts from the default state.
		internal static void BeginCall()
		{
			current = defaultSkin;
			color = contentColor = Color.white;
			depth = 0;
		}

		static void Record(string kind, Rect position, string text, Texture image, GUIStyle style) => Engine.drawn.Add(new Engine.Drawing {
			kind = kind, position = position, text = text, image = image, color = color, contentColor = contentColor, depth = depth, fontSize = style.fontSize });

		public static void Label(Rect position, string text) => Record("Label", position, text, null, skin.label);
		public static void Box(Rect position, string text) => Record("Box", position, text, null, skin.box);
		public static void DrawTexture(Rect position, Texture image) => Record("DrawTexture", position, null, image, skin.box);
	}
}

namespace UnityEngine.UI
{
	public class Toggle : MonoBehaviour
	{
		public bool isOn;
	}

	public class Slider : MonoBehaviour
	{
		public float value;
	}
}
