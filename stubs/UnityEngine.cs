// Stand-in for UnityEngine: the part of Unity's API that the scripts call, doing plainly what Unity does
// (objects, messages, coroutines, frames, transforms, box physics, GUI, touches, audio, PlayerPrefs).
// Nothing is drawn: what GUI draws is kept for the Player's "show". Engine is the frame loop the Player drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero = new Vector2(0, 0);

		public static float Distance (Vector2 a, Vector2 b) {
			return Vector3.Distance(new Vector3(a.x, a.y, 0), new Vector3(b.x, b.y, 0));
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero = new Vector3(0, 0, 0);

		public static Vector3 forward = new Vector3(0, 0, 1);

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 operator * (Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }

		public static float Distance (Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public override string ToString () {
			return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
		}
	}

	public struct Vector4 {
		public float x, y, z, w;

		public Vector4 (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
	}

	public struct Quaternion {
		public static Quaternion identity = new Quaternion();
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red = new Color(1, 0, 0, 1);

		public static Color white = new Color(1, 1, 1, 1);

		public static implicit operator Color (Vector4 v) { return new Color(v.x, v.y, v.z, v.w); }

		public static bool operator == (Color c, Color d) { return c.r == d.r && c.g == d.g && c.b == d.b && c.a == d.a; }

		public static bool operator != (Color c, Color d) { return !(c == d); }

		public override string ToString () {
			// Prints red, green and blue to two places and leaves out alpha, unlike Unity, which
			// prints all four components as RGBA.
			return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", r, g, b);
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains (Vector2 p) {
			return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
		}

		public override string ToString () {
			return string.Format("[{0:0} {1:0} {2:0} {3:0}]", x, y, width, height);
		}
	}

	public static class Mathf {
		public static float Round (float f) { return (float)Math.Round(f); }
	}

	public static class Random {
		/// <summary>
		/// Seeded with 1, so every run draws the same sequence, while Unity seeds its generator
		/// differently on each start.
		/// </summary>
		static System.Random next = new System.Random(1);

		public static int Range (int min, int max) { return next.Next(min, max); }

		public static float Range (float min, float max) { return min + (float)next.NextDouble() * (max - min); }
	}

	public static class Time {
		public static float timeScale = 1;

		public static float deltaTime;
	}

	public enum ScreenOrientation { LandscapeLeft }

	public static class Screen {
		public static int width = 800;

		public static int height = 480;

		public static ScreenOrientation orientation;
	}

	public static class Application {
		public static int targetFrameRate;

		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();

		internal static string loading;

		public static void LoadLevel (string name) {
			loading = name;
		}

		public static void OpenURL (string url) {
			Debug.Log("open " + url);
		}
	}

	public static class Resources {
		public static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load (string path) {
			Object o;
			assets.TryGetValue(path, out o);
			return o;
		}

		/// <summary>
		/// The type is ignored, so any asset at the path comes back, where Unity returns only an
		/// asset of that type.
		/// </summary>
		public static Object Load (string path, Type type) { return Load(path); }

		public static void UnloadAsset (Object asset) {
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs () {
			if (prefs == null) {
				prefs = new Dictionary<string, string>();
				if (File.Exists("PlayerPrefs.txt")) {
					foreach (string line in File.ReadAllLines("PlayerPrefs.txt")) {
						prefs[line.Split('\t')[0]] = line.Split('\t')[1];
					}
				}
			}
			return prefs;
		}

		public static bool HasKey (string key) { return Prefs().ContainsKey(key); }

		public static string GetString (string key) { return HasKey(key) ? prefs[key] : ""; }

		public static int GetInt (string key) { return HasKey(key) ? int.Parse(prefs[key]) : 0; }

		public static void SetInt (string key, int value) { SetString(key, value.ToString()); }

		/// <summary>
		/// Every set rewrites the whole file at once, while Unity keeps changes in memory until
		/// Save or quit; ints are kept as text, so GetString on an int key gives its digits and
		/// GetInt on a non-numeric string throws FormatException, where Unity gives the default
		/// instead.
		/// </summary>
		public static void SetString (string key, string value) {
			Prefs()[key] = value;
			File.WriteAllLines("PlayerPrefs.txt", prefs.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public static class SystemInfo {
		public static string deviceUniqueIdentifier = Environment.MachineName;
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine(message);
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch {
		public Vector2 position;

		public TouchPhase phase;

		public int tapCount;
	}

	public static class Input {
		public static List<Touch> touches = new List<Touch>();

		public static string key;

		public static Vector3 mousePosition;

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch (int index) { return touches[index]; }

		public static bool GetKeyDown (string name) { return name == key; }
	}

	public class GUIStyle {
		public int fontSize;
	}

	public class GUISkin : Object {
		public GUIStyle button = new GUIStyle(), label = new GUIStyle(), box = new GUIStyle(), textField = new GUIStyle(), textArea = new GUIStyle();
	}

	public static class GUI {
		public static GUISkin skin;

		public static Color color;

		// what the last OnGUI drew; the tap (top-left coordinates) and the text typed that the next OnGUI takes
		public static List<(string kind, string text, Rect rect)> drawn = new List<(string, string, Rect)>();

		public static Vector2? tap;

		public static string typed;

		public static void Label (Rect rect, string text) { drawn.Add(("label", text, rect)); }

		public static void Label (Rect rect, Texture2D image) { Label(rect, image.name); }

		public static void Box (Rect rect, string text) { drawn.Add(("box", text, rect)); }

		public static bool Button (Rect rect, Texture2D image) { return Button(rect, image.name); }

		public static bool Button (Rect rect, string text) {
			drawn.Add(("button", text, rect));
			if (tap == null || !rect.Contains(tap.Value)) return false;
			tap = null;
			return true;
		}

		public static string TextField (Rect rect, string text) {
			if (typed != null) text = typed;
			typed = null;
			drawn.Add(("field", text, rect));
			return text;
		}
	}

	public static class Social {
		public static LocalUser localUser = new LocalUser();

		public static void ShowAchievementsUI () {
			Debug.Log("achievements UI");
		}
	}

	public class LocalUser {
		public bool authenticated;
	}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class Object {
		public string name;

		internal bool destroyed;

		public static implicit operator bool (Object o) { return o != null; }

		public static bool operator == (Object a, Object b) {
			bool none = (object)a == null || a.destroyed, other = (object)b == null || b.destroyed;
			return none || other ? none && other : (object)a == (object)b;
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }

		/// <summary>
		/// Only a GameObject can be copied here: a component throws InvalidCastException, where
		/// Unity copies its object and returns the clone's component; the rotation is ignored.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = Copy(((GameObject)original).transform, null).gameObject;
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			return copy;
		}

		static Transform Copy (Transform t, Transform parent) {
			GameObject g = new GameObject(t.gameObject.name);
			g.tag = t.gameObject.tag;
			g.layer = t.gameObject.layer;
			g.transform.position = t.position;
			g.transform.eulerAngles = t.eulerAngles;
			g.transform.parent = parent;
			// Components past the transform are shallow copies, so a field pointing into the
			// original hierarchy still points there, while Unity points such references at the
			// matching parts of the clone.
			foreach (Component c in t.gameObject.components.Skip(1)) g.Add(c.Copy());
			foreach (Transform child in t.children) Copy(child, g.transform);
			return g.transform;
		}

		public static void Destroy (Object o) {
			Engine.doomed.Add(o);
		}

		/// <summary>
		/// Takes only a component here, and a GameObject throws InvalidCastException, where Unity
		/// accepts either.
		/// </summary>
		public static void DontDestroyOnLoad (Object o) {
			((Component)o).gameObject.kept = true;
		}
	}

	public class GameObject : Object {
		// the objects of the scene, in the order they were made
		public static List<GameObject> all = new List<GameObject>();

		public string tag = "Untagged";

		public int layer;

		internal bool kept;

		internal List<Component> components = new List<Component>();

		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			all.Add(this);
			transform = (Transform)AddComponent(typeof(Transform));
		}

		public Component AddComponent (Type type) { return Add((Component)Activator.CreateInstance(type)); }

		internal Component Add (Component c) {
			c.gameObject = this;
			components.Add(c);
			Engine.Send(c, "Awake", null);
			return c;
		}

		public Component GetComponent (Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

		public Component GetComponent (string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

		public void SendMessage (string method, object value = null) {
			bool received = false;
			foreach (Component c in components.ToArray()) received |= Engine.Send(c, method, value);
			if (!received) Debug.Log("SendMessage " + method + " has no receiver!");
		}

		public static GameObject FindWithTag (string tag) { return all.FirstOrDefault(g => g.tag == tag); }

		public static GameObject[] FindGameObjectsWithTag (string tag) { return all.Where(g => g.tag == tag).ToArray(); }

		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }

		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }

		public Collider collider { get { return (Collider)GetComponent(typeof(Collider)); } }
	}

	public class Component : Object {
		public GameObject gameObject;

		public bool enabled = true;

		internal virtual Component Copy () { return (Component)MemberwiseClone(); }

		public Transform transform { get { return gameObject.transform; } }

		public Renderer renderer { get { return gameObject.renderer; } }

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }

		public Collider collider { get { return gameObject.collider; } }

		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }

		public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }

		public Component GetComponent (Type type) { return gameObject.GetComponent(type); }

		public void SendMessage (string method, object value = null) { gameObject.SendMessage(method, value); }
	}

	public class Transform : Component {
		Vector3 place;

		Transform up;

		internal List<Transform> children = new List<Transform>();

		public Vector3 eulerAngles;

		// world positions; the children move with their parent
		public Vector3 position {
			get { return place; }
			// Only position is carried to the children; turning a parent through eulerAngles
			// leaves them in place, unlike Unity, where they swing around it.
			set {
				Vector3 move = value - place;
				foreach (Transform t in All()) t.place = t.place + move;
			}
		}

		public Transform parent {
			get { return up; }
			set {
				if (up) up.children.Remove(this);
				up = value;
				if (up) up.children.Add(this);
			}
		}

		internal IEnumerable<Transform> All () {
			return new[] { this }.Concat(children.ToArray().SelectMany(c => c.All()));
		}

		public Transform Find (string path) {
			Transform t = this;
			foreach (string name in path.Split('/')) {
				if (t) t = t.children.FirstOrDefault(c => c.gameObject.name == name);
			}
			return t;
		}

		public void LookAt (Transform target) {
			Vector3 d = target.position - place;
			eulerAngles = new Vector3((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
		}

		// moves along the facing: turned by z, then x, then y, as Unity turns
		public void Translate (Vector3 v) {
			double x = eulerAngles.x * Math.PI / 180, y = eulerAngles.y * Math.PI / 180, z = eulerAngles.z * Math.PI / 180;
			v = new Vector3((float)(v.x * Math.Cos(z) - v.y * Math.Sin(z)), (float)(v.x * Math.Sin(z) + v.y * Math.Cos(z)), v.z);
			v = new Vector3(v.x, (float)(v.y * Math.Cos(x) - v.z * Math.Sin(x)), (float)(v.y * Math.Sin(x) + v.z * Math.Cos(x)));
			position = place + new Vector3((float)(v.x * Math.Cos(y) + v.z * Math.Sin(y)), v.y, (float)(v.z * Math.Cos(y) - v.x * Math.Sin(y)));
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void StartCoroutine (IEnumerator routine) {
			Engine.Resume(this, routine);
		}
	}

	public class Texture2D : Object {
	}

	public class AudioClip : Object {
		public float length = 1;
	}

	public class Material : Object {
		public Color color = Color.white;

		public Material () {
		}

		public Material (Material source) {
			name = source.name;
			color = source.color;
		}
	}

	public class Renderer : Component {
		public Material[] materials = { new Material() };

		public Material material {
			get { return materials[0]; }
			set { materials[0] = value; }
		}

		internal override Component Copy () {
			Renderer r = (Renderer)base.Copy();
			r.materials = materials.Select(m => new Material(m)).ToArray();
			return r;
		}
	}

	public class Collider : Component {
	}

	public class BoxCollider : Collider {
		public Vector3 center;

		public Vector3 size = new Vector3(1, 1, 1);

		internal Vector3 min { get { return transform.position + center - size * 0.5f; } }

		internal Vector3 max { get { return transform.position + center + size * 0.5f; } }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;

		public float mass = 1;

		// one fixed step (0.02 s) of a force
		public void AddForce (float x, float y, float z) {
			velocity = velocity + new Vector3(x, y, z) * (0.02f / mass);
		}
	}

	public class AudioSource : Component {
		public AudioClip clip;

		public float volume = 1;

		public bool loop;

		internal float left;

		public bool isPlaying { get { return left > 0; } }

		public void Play () {
			left = clip.length;
			Debug.Log("sound: " + clip.name);
		}

		public void Stop () {
			left = 0;
		}

		public void PlayOneShot (AudioClip once) {
			Debug.Log("sound: " + once.name);
		}
	}

	public class AnimationState {
		public float speed = 1;
	}

	// nothing is drawn, so clips play and blend unseen
	public class Animation : Component {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		/// <summary>
		/// Empty bodies: no clip runs and nothing moves, whereas Unity animates the object.
		/// </summary>
		public void Play (string name) {
		}

		public void Blend (string name) {
		}

		public void Stop () {
		}

		public AnimationState this[string name] {
			get {
				if (!states.ContainsKey(name)) states[name] = new AnimationState();
				return states[name];
			}
		}
	}

	public class TextMesh : Component {
		public string text = "";
	}

	// Unity's player loop, run by the Player one frame of 1/30 s at a time
	public static class Engine {
		internal static List<Object> doomed = new List<Object>();

		static List<(MonoBehaviour owner, IEnumerator routine, float wait)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		// calls METHOD on a script, starting it as a coroutine when it is one; false when the script has none
		internal static bool Send (Component c, string method, object value) {
			MethodInfo m;
			if (!methods.TryGetValue((c.GetType(), method), out m)) methods[(c.GetType(), method)] = m = c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (!(c is MonoBehaviour) || m == null || !c) return false;
			IEnumerator routine = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
			if (routine != null) Resume((MonoBehaviour)c, routine);
			return true;
		}

		internal static void Resume (MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext()) routines.Add((owner, routine, routine.Current is WaitForSeconds ? ((WaitForSeconds)routine.Current).seconds : 0));
		}

		public static void Broadcast (string method, object value) {
			foreach (Component c in Live<Component>()) Send(c, method, value);
		}

		static T[] Live<T> () {
			return GameObject.all.SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		public static void Frame () {
			// The time is 1/30 s scaled, not the real time that passed, as Unity would measure it.
			Time.deltaTime = Time.timeScale / 30;
			var waiting = routines.ToArray();
			MonoBehaviour[] scripts = Live<MonoBehaviour>();
			foreach (MonoBehaviour s in scripts) {
				// Start reaches disabled scripts too, where Unity holds it until the script is
				// first enabled.
				if (!s.started) Send(s, "Start", null);
				s.started = true;
			}
			Physics(Time.deltaTime);
			foreach (MonoBehaviour s in scripts) {
				if (s.enabled) Send(s, "Update", null);
			}
			foreach (var r in waiting) {
				routines.Remove(r);
				if (!r.owner) continue;
				if (r.wait - Time.deltaTime > 0.0001f) routines.Add((r.owner, r.routine, r.wait - Time.deltaTime));
				else Resume(r.owner, r.routine);
			}
			GUI.drawn.Clear();
			// OnGUI runs once per frame here, while Unity calls it for each GUI event, layout and
			// repaint, often several times a frame.
			foreach (MonoBehaviour s in scripts) {
				if (s.enabled) Send(s, "OnGUI", null);
			}
			GUI.tap = null;
			foreach (AudioSource a in Live<AudioSource>()) {
				if (!a.loop) a.left -= 1 / 30f;
			}
			foreach (Object o in doomed.ToArray()) {
				Component c = o as Component;
				if (c) {
					c.gameObject.components.Remove(c);
					c.destroyed = true;
				}
				else if (o) Remove(((GameObject)o).transform);
			}
			doomed.Clear();
			if (Application.loading != null) {
				foreach (GameObject g in GameObject.all.ToArray()) {
					if (!g.kept && !g.transform.parent) Remove(g.transform);
				}
				Application.levels[Application.loading]();
				Application.loading = null;
			}
		}

		static void Remove (Transform t) {
			t.parent = null;
			foreach (Transform d in t.All()) {
				GameObject.all.Remove(d.gameObject);
				d.gameObject.destroyed = true;
				foreach (Component c in d.gameObject.components) c.destroyed = true;
			}
		}

		// bodies fall and move; a box without a body holds up what comes onto it from above and slows it
		static void Physics (float dt) {
			// Runs once per frame with the frame's time rather than in Unity's fixed 0.02 s steps;
			// only a body landing on a box without a body is stopped, and bodies pass through each
			// other.
			if (dt == 0) return;
			var touching = new HashSet<(Collider, Collider)>();
			BoxCollider[] boxes = Live<BoxCollider>().Where(b => b.enabled).ToArray();
			foreach (Rigidbody body in Live<Rigidbody>()) {
				BoxCollider box = body.GetComponent(typeof(BoxCollider)) as BoxCollider;
				float bottom = box ? box.min.y : 0;
				body.velocity.y -= 9.81f * dt;
				body.transform.position = body.transform.position + body.velocity * dt;
				if (!box || !box.enabled) continue;
				foreach (BoxCollider other in boxes) {
					Vector3 a = box.min, b = box.max, c = other.min, d = other.max;
					if (other == box || a.x > d.x || b.x < c.x || a.z > d.z || b.z < c.z || a.y > d.y + 0.01f || b.y < c.y) continue;
					touching.Add(box.GetHashCode() < other.GetHashCode() ? (box, other) : (other, box));
					if (other.rigidbody || bottom < d.y - 0.01f || a.y >= d.y) continue;
					body.transform.position = body.transform.position + new Vector3(0, d.y - a.y, 0);
					float slow = 0.3f * 9.81f * dt;
					body.velocity = new Vector3(Math.Abs(body.velocity.x) <= slow ? 0 : body.velocity.x - Math.Sign(body.velocity.x) * slow, 0, Math.Abs(body.velocity.z) <= slow ? 0 : body.velocity.z - Math.Sign(body.velocity.z) * slow);
				}
			}
			foreach (var pair in touching) {
				if (contacts.Contains(pair)) continue;
				// The message carries null where Unity passes a Collision.
				foreach (Component c in pair.Item1.gameObject.components.Concat(pair.Item2.gameObject.components).ToArray()) Send(c, "OnCollisionEnter", null);
			}
			contacts = touching;
		}
	}
}
