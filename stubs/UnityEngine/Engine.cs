// Stand-in for the Unity player: the frame loop, scenes, coroutines, messages found by name, contacts the
// host reports, input the host sets, and the small static services src calls (Time, Screen, Input,
// Application, PlayerPrefs, Debug, Handheld, Random). Nothing is rendered or played; GUI draws, sounds and
// other effects are recorded and logged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>The host's side of the stand-in: it registers scenes, runs frames and reports contacts.</summary>
	public static class Engine {
		public const float frameTime = 0.02f;
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<GameObject> objects = new List<GameObject>();
		public static List<Draw> draws = new List<Draw>();
		public static List<string> log = new List<string>();
		public static bool quit;
		internal static string levelToLoad;
		static List<Routine> routines = new List<Routine>();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static int frame;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wait;
			public int frame;
		}

		public static void Log(string line) { log.Add(line); Console.WriteLine(line); }

		public static GameObject Add(string name) { GameObject go = new GameObject(name); objects.Add(go); return go; }

		public static void Load(string level) {
			foreach (GameObject go in objects.ToArray()) Object.Destroy(go);
			Application.loadedLevelName = level;
			Log("load: " + level);
			scenes[level]();
		}

		public static void Frame() {
			frame++;
			// Each frame advances a fixed 0.02 s scaled by timeScale, unlike Unity, whose
			// deltaTime is the measured frame time.
			Time.deltaTime = frameTime * Time.timeScale;
			for (List<MonoBehaviour> fresh; (fresh = Behaviours(false)).Count > 0; )
				foreach (MonoBehaviour b in fresh) { b.started = true; Send(b, "Start"); }
			foreach (MonoBehaviour b in Behaviours(true)) Send(b, "Update");
			foreach (Routine r in routines.ToArray()) {
				if (!r.owner) routines.Remove(r);
				else if (r.frame != frame && (r.wait -= Time.deltaTime) < 1e-4f) Step(r);
			}
			if (Time.deltaTime > 0)
				foreach (GameObject go in objects.FindAll(o => o.activeInHierarchy && o.rigidbody)) go.rigidbody.Step(Time.deltaTime);
			foreach (MonoBehaviour b in Behaviours(true)) Send(b, "LateUpdate");
			draws.Clear();
			foreach (MonoBehaviour b in Behaviours(true)) Send(b, "OnGUI");
			Input.click = null;
			if (levelToLoad != null) { string level = levelToLoad; levelToLoad = null; Load(level); }
		}

		/// <summary>A contact between two objects, sent to the scripts of both, each given the other's collider.</summary>
		public static void Contact(GameObject a, GameObject b, bool trigger) {
			Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
			string message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
			foreach (MonoBehaviour m in a.GetComponents(typeof(MonoBehaviour))) Send(m, message, trigger ? (object)cb : new Collision(cb));
			foreach (MonoBehaviour m in b.GetComponents(typeof(MonoBehaviour))) Send(m, message, trigger ? (object)ca : new Collision(ca));
		}

		static List<MonoBehaviour> Behaviours(bool started) {
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.started == started).ToList();
		}

		internal static void Send(MonoBehaviour b, string message, params object[] args) {
			if (!b || !b.gameObject.activeInHierarchy) return;
			(Type, string) key = (b.GetType(), message);
			if (!messages.TryGetValue(key, out MethodInfo method))
				messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(b, args);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r) {
			r.frame = frame;
			if (!r.body.MoveNext()) routines.Remove(r);
			else r.wait = r.body.Current is WaitForSeconds w ? w.seconds : 0;
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Screen {
		/// <summary>
		/// The size is fixed at 800 by 1280, unlike Unity, where width and height report the
		/// current screen or window size.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 1280; } }
	}

	public enum KeyCode { Escape }
	public enum TouchPhase { Began, Moved }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>What the host sets: keys down this frame, touches, the accelerometer, and a click or a held pointer in screen points.</summary>
	public static class Input {
		public static Vector3 acceleration;
		public static int touchCount;
		public static Touch touch;
		public static KeyCode? key;
		public static Vector2? click, held;
		/// <summary>
		/// The index is ignored and the one touch the host set is returned, unlike Unity, which
		/// gives the touch at that index.
		/// </summary>
		public static Touch GetTouch(int index) { return touch; }
		public static bool GetKeyDown(KeyCode k) { return key == k; }
	}

	public static class Application {
		public static string loadedLevelName;
		public static void LoadLevel(string name) { Engine.levelToLoad = name; }
		/// <summary>
		/// This only logs the link, whereas Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Engine.Log("open url: " + url); }
		public static void Quit() { Engine.Log("quit"); Engine.quit = true; }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) { return ints.TryGetValue(key, out int v) ? v : 0; }
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public static class Debug {
		public static void Log(object message) { Engine.Log(Convert.ToString(message, System.Globalization.CultureInfo.InvariantCulture)); }
	}

	public static class Handheld {
		public static void Vibrate() { Engine.Log("vibrate"); }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
		/// <summary>
		/// Here max is never returned, because NextDouble stays below 1, unlike Unity's float
		/// Range, which includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}
}
