// Stand-in for the Unity engine (UnityEngine): not the engine, a plain host that keeps the scene's
// objects, runs the scripts' Start, Update, coroutines and OnGUI frame by frame, loads the scenes
// and resources that the host program registers, and records what OnGUI draws. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// What the host program drives: its scene table, its resources and the frames.
	/// </summary>
	public static class Engine
	{
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
		public static List<string> labels = new List<string>();
		public static List<(Rect rect, Texture2D texture)> drawn = new List<(Rect, Texture2D)>();

		public static void Reset()
		{
			GameObject.all.Clear();
			scenes.Clear();
			resources.Clear();
			coroutines.Clear();
			Time.time = 0;
			Time.timeScale = 1;
			Application.loadedLevelName = null;
		}

		/// <summary>
		/// A prefab for Resources.Load: it leaves the scene.
		/// </summary>
		public static void AddResource( string path, GameObject prefab )
		{
			GameObject.all.Remove(prefab);
			resources[path] = prefab;
		}

		public static void Frame( float deltaTime )
		{
			GameObject.all.RemoveAll(g => !g);
			Time.time += deltaTime * Time.timeScale;
			foreach (var b in Behaviours().Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (var b in Behaviours()) Call(b, "Update");
			Resume(false);
			labels.Clear();
			drawn.Clear();
			foreach (var b in Behaviours()) Call(b, "OnGUI");
			Resume(true);
		}

		private static List<MonoBehaviour> Behaviours()
		{
			return GameObject.all.Where(g => g && g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		internal static void Call( MonoBehaviour b, string method, params object[] args )
		{
			var m = b.GetType().GetMethod(method, args.Select(a => a.GetType()).ToArray());
			if (!b || !b.enabled || m == null) return;
			try
			{
				if (m.Invoke(b, args) is IEnumerator routine) b.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		private static void Resume( bool endOfFrame )
		{
			foreach (var c in coroutines.ToList())
			{
				var wait = c.routine.Current;
				if (!c.owner) coroutines.Remove(c);
				else if (wait is WaitForEndOfFrame != endOfFrame || (wait is WaitForSeconds w && Time.time < w.end)) continue;
				else if (!c.routine.MoveNext()) coroutines.Remove(c);
			}
		}
	}

	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		internal virtual bool alive { get { return !destroyed; } }

		public static implicit operator bool( Object o ) { return !ReferenceEquals(o, null) && o.alive; }

		public static bool operator ==( Object a, Object b ) { return a ? ReferenceEquals(a, b) : !b; }

		public static bool operator !=( Object a, Object b ) { return !(a == b); }

		public override bool Equals( object o ) { return o is Object other ? this == other : o == null && !this; }

		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy( Object o )
		{
			if (!o) return;
			// Marks it gone at once, so it tests false and Find misses it in the same frame,
			// unlike Unity, which destroys it after the current Update loop.
			o.destroyed = true;
			if (o is GameObject g) foreach (var child in GameObject.all.Where(c => ReferenceEquals(c.transform.parent, g.transform)).ToList()) Destroy(child);
		}

		public static Object Instantiate( Object original )
		{
			// Only a GameObject is accepted and its children are not copied, unlike Unity, which
			// takes any object and clones its whole hierarchy.
			var prefab = (GameObject)original;
			var copy = new GameObject(prefab.name + "(Clone)") { tag = prefab.tag };
			copy.SetActive(prefab.activeSelf);
			copy.components = prefab.components.Select(c => c.CopyTo(copy)).ToList();
			copy.transform = (Transform)copy.components[0];
			return copy;
		}

		public static void DontDestroyOnLoad( Object o )
		{
			((o as Component)?.gameObject ?? (GameObject)o).kept = true;
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool kept;
		public string tag = "Untagged";
		public Transform transform;

		public bool activeSelf { get; private set; } = true;

		public GameObject( string name )
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public void SetActive( bool value ) { activeSelf = value; }

		public bool CompareTag( string value ) { return tag == value; }

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public Component GetComponent( Type type ) { return components.FirstOrDefault(c => c && type.IsInstanceOfType(c)); }

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		private static IEnumerable<GameObject> Active() { return all.Where(g => g && g.activeSelf); }

		public static GameObject Find( string name ) { return Active().FirstOrDefault(g => g.name == name); }

		public static GameObject[] FindGameObjectsWithTag( string tag ) { return Active().Where(g => g.tag == tag).ToArray(); }

		/// <summary>
		/// An unknown tag gives null here, unlike Unity, which throws for a tag that is not
		/// defined.
		/// </summary>
		public static GameObject FindWithTag( string tag ) { return Active().FirstOrDefault(g => g.tag == tag); }
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal override bool alive { get { return !destroyed && gameObject; } }

		public Component GetComponent( Type type ) { return gameObject.GetComponent(type); }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public bool CompareTag( string tag ) { return gameObject.CompareTag(tag); }

		/// <summary>
		/// A copy with the same field values, its arrays and material copied, on another object.
		/// </summary>
		internal Component CopyTo( GameObject owner )
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			for (var t = GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(this) is Array array) f.SetValue(copy, array.Clone());
				}
			}
			if (copy is MonoBehaviour m) m.started = false;
			if (copy is Renderer r && r.material != null) r.material = new Material { color = r.material.color, mainTexture = r.material.mainTexture };
			return copy;
		}
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 eulerAngles;

		public Vector3 position
		{
			// Only the parent's position is added, unlike Unity, where the parent's rotation and
			// scale also apply.
			get { return parent ? parent.position + localPosition : localPosition; }
			set { localPosition = parent ? value - parent.position : value; }
		}

		public Transform root { get { return parent ? parent.root : this; } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine( IEnumerator routine )
		{
			if (routine.MoveNext()) Engine.coroutines.Add((this, routine));
		}

		public static void print( object message ) { Console.WriteLine(message); }
	}

	public class Camera : Behaviour { }

	public class Animation : Behaviour
	{
		/// <summary>
		/// Does nothing here, unlike Unity, which plays the named clip and returns whether it
		/// started.
		/// </summary>
		public void Play( string animation ) { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class Material
	{
		public Color color = new Color(1, 1, 1, 1);
		public Texture2D mainTexture;
	}

	public class Texture2D : Object
	{
		private Color[] pixels;
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;

		public int width { get; private set; }

		public int height { get; private set; }

		public Texture2D( int width, int height, TextureFormat format, bool mipmap )
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixel( int x, int y, Color color ) { pixels[y * width + x] = color; }

		public Color GetPixel( int x, int y ) { return pixels[y * width + x]; }

		/// <summary>
		/// Does nothing, unlike Unity, which uploads the set pixels to the GPU.
		/// </summary>
		public void Apply() { }
	}

	public enum TextureFormat { ARGB32 }

	public enum FilterMode { Point }

	public enum TextureWrapMode { Clamp }

	public struct Vector2
	{
		public float x, y;

		public Vector2( float x, float y ) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color( float r, float g, float b, float a ) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32( byte r, byte g, byte b, byte a ) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static implicit operator Color( Color32 c ) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect( float x, float y, float width, float height ) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class GUIStyle
	{
		public string name;
		public int fontSize;

		/// <summary>
		/// A style given by its name is looked up in the current skin.
		/// </summary>
		public static implicit operator GUIStyle( string name ) { return GUI.skin.customStyles.First(s => s.name == name); }
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
		public GUIStyle[] customStyles = new GUIStyle[0];
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static int depth;
		public static Color color = new Color(1, 1, 1, 1);

		public static void DrawTexture( Rect position, Texture2D image ) { Engine.drawn.Add((position, image)); }

		/// <summary>
		/// Only the text is recorded, and position and style are ignored, unlike Unity, which draws
		/// the label.
		/// </summary>
		public static void Label( Rect position, string text ) { Engine.labels.Add(text); }

		public static void Label( Rect position, string text, GUIStyle style ) { Engine.labels.Add(text); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes here, unlike Unity, where they follow the actual window.
		/// </summary>
		public static int width = 1920;
		public static int height = 1080;
	}

	public static class Time
	{
		public static float timeScale = 1;

		/// <summary>
		/// Game time: it runs at timeScale.
		/// </summary>
		public static float time;
	}

	public class WaitForSeconds
	{
		internal float end;

		public WaitForSeconds( float seconds ) { end = Time.time + seconds; }
	}

	public class WaitForEndOfFrame { }

	public class AsyncOperation { }

	public static class Mathf
	{
		public static float Lerp( float a, float b, float t ) { return a + (b - a) * Math.Clamp(t, 0, 1); }
	}

	public static class Random
	{
		private static System.Random random = new System.Random();

		public static int Range( int min, int max ) { return random.Next(min, max); }
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static string dataPath = Environment.CurrentDirectory;
		public static bool isEditor;
	}

	public static class Resources
	{
		public static Object Load( string path, Type type )
		{
			return Engine.resources.TryGetValue(path, out var o) && type.IsInstanceOfType(o) ? o : null;
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept in memory only, unlike Unity, which stores prefs on disk across runs.
		/// </summary>
		private static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt( string key, int defaultValue ) { return ints.TryGetValue(key, out var v) ? v : defaultValue; }

		public static void SetInt( string key, int value ) { ints[key] = value; }
	}

	public class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// Destroys the scene's objects but those kept, builds the named scene from the host's table,
		/// then tells the kept scripts.
		/// </summary>
		public static void LoadScene( string sceneName )
		{
			// The scene is replaced before this returns, unlike Unity, whose LoadScene completes
			// in the next frame.
			foreach (var g in GameObject.all.Where(g => !g.transform.root.gameObject.kept).ToList()) Object.Destroy(g);
			var kept = GameObject.all.Where(g => g).ToList();
			Application.loadedLevelName = sceneName;
			Engine.scenes[sceneName]();
			// The level number is the scene's position in the host's table, where Unity passes the
			// build index.
			foreach (var b in kept.SelectMany(g => g.components.OfType<MonoBehaviour>())) Engine.Call(b, "OnLevelWasLoaded", Engine.scenes.Keys.ToList().IndexOf(sceneName));
		}
	}
}
