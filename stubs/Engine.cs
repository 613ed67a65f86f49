// Stand-in for the Unity engine's player loop and screen: Awake, Start, Update and coroutines run
// frame by frame at a fixed 60 frames a second of game time, and a plain renderer prints a line for
// each active object that shows something.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine {

	public static class Engine {
		public const int FPS = 60;
		public static List<GameObject> objects = new List<GameObject>();
		public static List<GameObject> doomed = new List<GameObject>();
		public static int frame;
		public static bool quit;
		public static List<string> captures = new List<string>();
		static List<Routine> routines = new List<Routine>();

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public int wake;
		}

		public static float time {
			get { return (float)frame / FPS; }
		}

		/// <summary>
		/// Empties the scene and forgets unsaved preferences, before a scene is loaded.
		/// </summary>
		public static void Reset() {
			objects.Clear();
			doomed.Clear();
			routines.Clear();
			captures.Clear();
			Resources.prefabs.Clear();
			PlayerPrefs.Reload();
			Input.touch = false;
			Input.keys.Clear();
			frame = 0;
			quit = false;
		}

		public static void Frame() {
			foreach (MonoBehaviour b in Behaviours()) {
				if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			}
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.awoken && !b.started) { b.started = true; Call(b, "Start"); }
			}
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.started) Call(b, "Update");
			}
			foreach (Routine r in routines.ToArray()) {
				if (!objects.Contains(r.owner.gameObject)) routines.Remove(r);
				else if (r.wake <= frame) Step(r);
			}
			foreach (GameObject o in doomed) {
				o.transform.parent = null;
				Remove(o);
			}
			doomed.Clear();
			foreach (string filename in captures) {
				Directory.CreateDirectory(Application.persistentDataPath);
				File.WriteAllText(Path.Combine(Application.persistentDataPath, filename), Render());
			}
			captures.Clear();
			Input.touch = false;
			Input.keys.Clear();
			frame++;
		}

		static List<MonoBehaviour> Behaviours() {
			var list = new List<MonoBehaviour>();
			foreach (GameObject o in objects.ToArray()) {
				if (!o.activeInHierarchy) continue;
				foreach (Component c in o.components) {
					if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
				}
			}
			return list;
		}

		static void Call(MonoBehaviour b, string method) {
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
			if (m != null) m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		/// <summary>
		/// Runs at once up to the first yield: null waits a frame, WaitForSeconds its game time.
		/// </summary>
		public static void StartCoroutine(MonoBehaviour owner, IEnumerator steps) {
			Routine r = new Routine { owner = owner, steps = steps };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r) {
			if (!r.steps.MoveNext()) {
				routines.Remove(r);
				return;
			}
			WaitForSeconds w = r.steps.Current as WaitForSeconds;
			r.wake = frame + (w == null ? 1 : System.Math.Max(1, (int)System.Math.Ceiling(w.seconds * FPS - 0.001)));
		}

		/// <summary>
		/// Takes an object and its children out of the scene.
		/// </summary>
		public static void Remove(GameObject o) {
			objects.Remove(o);
			foreach (Transform child in o.transform) Remove(child.gameObject);
		}

		public static string Render() {
			var s = new StringBuilder();
			foreach (GameObject o in objects) {
				if (!o.activeInHierarchy) continue;
				string shown = null;
				foreach (Component c in o.components) {
					string d = c.Describe();
					if (d != null) shown += " " + d;
				}
				string name = o.transform.parent == null ? o.name : o.transform.parent.gameObject.name + "/" + o.name;
				if (shown != null) s.AppendLine(name + " " + o.transform.position + shown);
			}
			return s.ToString();
		}
	}
}
