// Stand-in for the Unity engine's scripting API (namespace UnityEngine), which is not here: only the
// members that src/ and the host call, doing in plain C# the work that the engine would do.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		/// <summary>
		/// Copies a prefab's whole hierarchy; fields that point inside it are pointed at the copies.
		/// </summary>
		public static Object Instantiate(Object original) {
			var map = new Dictionary<Object, Object>();
			GameObject copy = ((GameObject)original).Copy(null, map);
			foreach (Object o in map.Values) {
				for (System.Type t = o.GetType(); t != typeof(Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object v = f.GetValue(o) as Object;
						if (v != null && map.ContainsKey(v)) f.SetValue(o, map[v]);
					}
				}
			}
			return copy;
		}

		/// <summary>
		/// The object leaves the scene at the end of the frame, as in the engine.
		/// </summary>
		public static void Destroy(Object obj) {
			Engine.doomed.Add((GameObject)obj);
		}

		internal Object Clone() {
			return (Object)MemberwiseClone();
		}
	}

	public class GameObject : Object {
		public bool active = true;
		public List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public static GameObject Find(string name) {
			return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			Add(c);
			return c;
		}

		void Add(Component c) {
			c.gameObject = this;
			components.Add(c);
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActiveRecursively(bool state) {
			active = state;
			foreach (Transform child in transform) child.gameObject.SetActiveRecursively(state);
		}

		public Component GetComponent(System.Type type) {
			return components.Find(type.IsInstanceOfType);
		}

		public AudioSource audio {
			get { return (AudioSource)GetComponent(typeof(AudioSource)); }
		}

		/// <summary>
		/// Calls the method on every component that has it, with the value when it takes one.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			bool received = false;
			foreach (Component c in components.ToArray()) {
				MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m == null) continue;
				object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
				m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
				received = true;
			}
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		internal GameObject Copy(Transform parent, Dictionary<Object, Object> map) {
			GameObject o = new GameObject(name);
			o.active = active;
			o.transform.parent = parent;
			o.transform.localPosition = transform.localPosition;
			o.transform.localScale = transform.localScale;
			map[this] = o;
			map[transform] = o.transform;
			foreach (Component c in components) {
				if (c == transform) continue;
				Component d = (Component)c.Clone();
				o.Add(d);
				map[c] = d;
			}
			foreach (Transform child in transform) child.gameObject.Copy(o.transform, map);
			return o;
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public AudioSource audio {
			get { return gameObject.audio; }
		}

		/// <summary>
		/// What the stand-in renderer prints for this component, or null when it shows nothing.
		/// </summary>
		public virtual string Describe() {
			return null;
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken;
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Engine.StartCoroutine(this, routine);
		}

		public void StartCoroutine_Auto(IEnumerator routine) {
			Engine.StartCoroutine(this, routine);
		}
	}

	/// <summary>
	/// Position and scale without rotation; the world values are composed through the parents.
	/// </summary>
	public class Transform : Component, IEnumerable {
		Transform _parent;
		List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent {
			get { return _parent; }
			set {
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Vector3 lossyScale {
			get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
		}

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition); }
			set {
				if (_parent == null) { localPosition = value; return; }
				Vector3 d = value - _parent.position, s = _parent.lossyScale;
				localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}

		public Transform FindChild(string name) {
			return children.Find(c => c.gameObject.name == name);
		}

		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 Scale(Vector3 a, Vector3 b) {
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static float Distance(Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			float d = Distance(current, target);
			if (d <= maxDistanceDelta) return target;
			Vector3 v = target - current;
			float k = maxDistanceDelta / d;
			return current + new Vector3(v.x * k, v.y * k, v.z * k);
		}

		public override string ToString() {
			return "(" + x.ToString("0") + ", " + y.ToString("0") + ")";
		}
	}

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}
	}

	public struct Rect {
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString() {
			return "(" + x.ToString("0.###") + ", " + y.ToString("0.###") + ", " + width.ToString("0.###") + ", " + height.ToString("0.###") + ")";
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	/// <summary>
	/// A screen pixel looks straight into the world at the same x and y.
	/// </summary>
	public class Camera : Component {
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main {
			get {
				GameObject o = Engine.objects.Find(g => g.activeInHierarchy && g.GetComponent(typeof(Camera)) != null);
				return o == null ? null : (Camera)o.GetComponent(typeof(Camera));
			}
		}

		public Ray ScreenPointToRay(Vector3 position) {
			return new Ray(new Vector3(position.x, position.y, -1000), new Vector3(0, 0, 1));
		}

		public override string Describe() {
			return "camera rect " + rect;
		}
	}

	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit {
		public Collider collider;
	}

	/// <summary>
	/// A box centred on its object's world position, as large as its world scale.
	/// </summary>
	public class Collider : Component {
		public override string Describe() {
			Vector3 s = transform.lossyScale;
			return "touch area " + s.x.ToString("0") + "x" + s.y.ToString("0");
		}
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			hitInfo = default(RaycastHit);
			float nearest = float.MaxValue;
			foreach (GameObject o in Engine.objects) {
				Collider c = (Collider)o.GetComponent(typeof(Collider));
				if (c == null || !o.activeInHierarchy) continue;
				Vector3 p = o.transform.position, s = o.transform.lossyScale;
				if (System.Math.Abs(ray.origin.x - p.x) * 2 < System.Math.Abs(s.x) && System.Math.Abs(ray.origin.y - p.y) * 2 < System.Math.Abs(s.y) && p.z < nearest) {
					nearest = p.z;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}
	}

	/// <summary>
	/// The screen's size in pixels, a phone's by default.
	/// </summary>
	public static class Screen {
		public static int width = 480;
		public static int height = 800;
	}

	public static class Debug {
		public static void Log(object message) {
			System.Console.WriteLine(message);
		}
	}

	/// <summary>
	/// Serves the prefabs that the host lays out, and a blank clip for each SpriteStudio asset path.
	/// </summary>
	public static class Resources {
		public static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

		public static void AddPrefab(string path, GameObject prefab) {
			Engine.Remove(prefab);
			prefabs[path] = prefab;
		}

		public static Object Load(string path) {
			if (prefabs.ContainsKey(path)) return prefabs[path];
			if (path.StartsWith("sspj/")) return new SsAnimation(path.Substring(path.LastIndexOf('/') + 1), 30);
			return null;
		}

		public static void UnloadUnusedAssets() {
			// Nothing is held: each load makes its clip anew.
		}
	}

	public enum SystemLanguage {
		English,
		Japanese,
	}

	public enum RuntimePlatform {
		Android,
	}

	public static class Application {
		public static SystemLanguage systemLanguage = (System.Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string persistentDataPath = System.Environment.GetEnvironmentVariable("GIRAFFE_DATA") ?? "save";

		/// <summary>
		/// The phone's browser and store are not rebuilt: the address is printed.
		/// </summary>
		public static void OpenURL(string url) {
			Debug.Log("OpenURL " + url);
		}

		/// <summary>
		/// The screen is written to the file at the end of the frame, as the engine does.
		/// </summary>
		public static void CaptureScreenshot(string filename) {
			Engine.captures.Add(filename);
		}
	}

	public enum KeyCode {
		Escape,
		Menu,
	}

	/// <summary>
	/// Set by the host for one frame.
	/// </summary>
	public static class Input {
		public static bool touch;
		public static Vector3 mousePosition;
		public static List<KeyCode> keys = new List<KeyCode>();

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && touch;
		}

		public static bool GetMouseButton(int button) {
			return button == 0 && touch;
		}

		public static bool GetKeyUp(KeyCode key) {
			return keys.Contains(key);
		}

		public static bool GetKey(KeyCode key) {
			return keys.Contains(key);
		}
	}

	/// <summary>
	/// Kept in a file under persistentDataPath, written by Save.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> prefs;

		static string FilePath {
			get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); }
		}

		static Dictionary<string, string> Prefs {
			get {
				if (prefs == null) {
					prefs = new Dictionary<string, string>();
					if (File.Exists(FilePath)) {
						foreach (string line in File.ReadAllLines(FilePath)) {
							int i = line.IndexOf('=');
							prefs[line.Substring(0, i)] = line.Substring(i + 1);
						}
					}
				}
				return prefs;
			}
		}

		/// <summary>
		/// Forgets what is not saved, so the next read comes from the file.
		/// </summary>
		public static void Reload() {
			prefs = null;
		}

		public static int GetInt(string key) {
			string v;
			return Prefs.TryGetValue(key, out v) ? int.Parse(v) : 0;
		}

		public static string GetString(string key) {
			string v;
			return Prefs.TryGetValue(key, out v) ? v : string.Empty;
		}

		public static void SetInt(string key, int value) {
			Prefs[key] = value.ToString();
		}

		public static void SetString(string key, string value) {
			Prefs[key] = value;
		}

		public static void DeleteKey(string key) {
			Prefs.Remove(key);
		}

		public static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			var lines = new List<string>();
			foreach (KeyValuePair<string, string> p in Prefs) lines.Add(p.Key + "=" + p.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}

	public class AudioClip : Object {
		public float length;
	}

	/// <summary>
	/// No sound is made: a clip counts as playing for its length in game time, or until stopped when looped.
	/// </summary>
	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		float end = -1;

		public bool isPlaying {
			get { return end > Engine.time; }
		}

		public void Play() {
			end = loop ? float.MaxValue : Engine.time + clip.length;
		}

		public void Stop() {
			end = -1;
		}

		public void Pause() {
			Stop();
		}

		public override string Describe() {
			return isPlaying ? "plays " + clip.name + " volume " + volume : null;
		}
	}

	public class TextMesh : Component {
		public string text = string.Empty;

		public override string Describe() {
			return "text \"" + text.Replace("\n", " ") + "\"";
		}
	}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Random {
		public static System.Random generator = new System.Random();

		/// <summary>
		/// The upper bound is exclusive.
		/// </summary>
		public static int Range(int min, int max) {
			return generator.Next(min, max);
		}

		public static float Range(float min, float max) {
			return min + (float)generator.NextDouble() * (max - min);
		}
	}
}
