// Does the part of Unity's scenes and player: builds main_menu and green_meadows from code (objects,
// components, parents, local poses, blank placeholder art) and turns the typed commands of README.md into
// frames, input and contacts. The tests run the same commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Keeps no state of its own: scenes, objects and input all live in the Engine and Input statics.
/// Start must come before Run, because it registers both scene builders and loads main_menu.
/// </summary>
public static class Host {
	public static void Start() {
		Engine.scenes["main_menu"] = MainMenu;
		Engine.scenes["green_meadows"] = GreenMeadows;
		// Load destroys whatever objects exist and runs the builder at once, so the menu objects
		// exist before the first frame, and their Start messages arrive with that frame.
		Engine.Load("main_menu");
	}

	static void MainMenu() {
		GameObject menu = Engine.Add("main_menu");
		menu.AddComponent<AudioSource>();
		menu.AddComponent<main_menu>();
		Fill(menu);
	}

	static void GreenMeadows() {
		GameObject samaan = Engine.Add("samaan");
		// samaan keeps the default zero position and identity rotation, so these local poses are
		// also world poses until samaan moves.
		GameObject camera = Child("Main Camera", samaan, new Vector3(2.960413f, -3.35012f, 6.129286f), new Vector3(0, 211, 0));
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		gm_Controller controller = camera.AddComponent<gm_Controller>();
		camera.AddComponent<SmoothFollow>();
		camera.AddComponent<SmoothLookAt>();
		controller.samaan = samaan;
		controller.danda = Child("danda", samaan, new Vector3(2.822683f, -2.140943f, 4.26461f), new Vector3(270, 211, 0));
		controller.danda.AddComponent<danda>();
		controller.banda = Child("banda", samaan, new Vector3(3.01892f, -4.211618f, 3.602427f), new Vector3(2.273032e-07f, 294.0619f, 1.551852e-07f));
		// The ball is made with new GameObject rather than Engine.Add, so it stays out of
		// Engine.objects. It gets no frames and no contacts, and Ball() cannot find it; only
		// Instantiate clones, which go through Engine.Add, join the scene.
		GameObject ball = controller.ball_pre = new GameObject("golf ball-03");
		ball.AddComponent<Ball>();
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<Collider>();
		ball.AddComponent<AudioSource>();
		// Each zone is a bare object with a trigger collider and no script, and the enter and hit
		// commands find it by one of these names.
		foreach (string name in new[] { "500", "1000", "2000", "3000", "hole", "water" })
			Engine.Add(name).AddComponent<Collider>().isTrigger = true;
		Engine.Add("Terrain").AddComponent<Collider>();
		// This is the water zone made in the loop above. Its cheent object, like the prefab ball,
		// stays out of Engine.objects.
		GameObject water = Engine.objects.Find(o => o.name == "water");
		water.AddComponent<pani>().cheent = new GameObject("cheent");
		// samaan, banda and the zones carry no scripts, so they need no filling.
		Fill(camera, controller.danda, ball, water);
	}

	static GameObject Child(string name, GameObject parent, Vector3 localPosition, Vector3 localEulerAngles) {
		GameObject go = Engine.Add(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		go.transform.localEulerAngles = localEulerAngles;
		return go;
	}

	/// <summary>Gives every art or sound field that the scene leaves unset a blank placeholder named after the field.</summary>
	static void Fill(params GameObject[] objects) {
		// The cache is shared across all the objects, so two fields with the same name, on any
		// component, get one and the same placeholder.
		Dictionary<string, object> art = new Dictionary<string, object>();
		foreach (GameObject go in objects)
			foreach (Component c in go.GetComponents(typeof(MonoBehaviour)))
				foreach (FieldInfo f in c.GetType().GetFields())
					if (f.GetValue(c) == null && Array.IndexOf(new[] { typeof(Texture), typeof(GUIStyle), typeof(AudioClip), typeof(Material) }, f.FieldType) >= 0) {
						if (!art.ContainsKey(f.Name))
							art[f.Name] = f.FieldType == typeof(GUIStyle) ? new GUIStyle { name = f.Name }
								: f.FieldType == typeof(Texture) ? new Texture { name = f.Name, width = 256, height = 256 }
								: f.FieldType == typeof(AudioClip) ? new AudioClip { name = f.Name } : new Material { name = f.Name };
						f.SetValue(c, art[f.Name]);
					}
	}

	/// <summary>
	/// Returns the first object in Engine.objects with a live Ball component, or null. The prefab
	/// is not in that list, so until a clone exists this is null and the commands that need a ball
	/// log a message instead.
	/// </summary>
	public static GameObject Ball() { return Engine.objects.Find(o => o.GetComponent<Ball>()); }

	public static void Run(string line) {
		// Empty entries are dropped, so doubled spaces are harmless. A missing argument throws
		// IndexOutOfRangeException and a non-number throws FormatException; Run catches neither.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// A blank line becomes "" and falls through to the unknown-command log.
		switch (w.Length == 0 ? "" : w[0]) {
		case "wait":
			Frames(Number(w[1]));
			break;
		case "tap":
			// The click lasts one frame: Engine.Frame clears it at the end, and a GUI.Button that
			// contains it takes it sooner.
			Input.click = new Vector2(Number(w[1]), Number(w[2]));
			Engine.Frame();
			break;
		case "hold":
			// The pointer stays held for the rounded number of frames, then one more frame runs
			// with it released. For example, "hold 100 200 0.1" gives 5 held frames plus 1.
			Input.held = new Vector2(Number(w[1]), Number(w[2]));
			Frames(Number(w[3]));
			Input.held = null;
			Engine.Frame();
			break;
		case "key":
			Input.key = Enum.Parse<KeyCode>(w[1]);
			Engine.Frame();
			// The key is cleared after the frame, so GetKeyDown is true for exactly one frame.
			Input.key = null;
			break;
		case "swipe":
			Input.touchCount = 1;
			// The touch begins at the centre of the fixed 800 by 1280 screen for one frame, then
			// moves sideways. For example, "swipe 120 0.5" gives 1 Began frame, then 25 Moved
			// frames at (520, 640). touchCount returns to 0, but Input.touch keeps its last value.
			Input.touch = new Touch { position = new Vector2(400, 640), phase = TouchPhase.Began };
			Engine.Frame();
			Input.touch = new Touch { position = new Vector2(400 + Number(w[1]), 640), phase = TouchPhase.Moved };
			Frames(Number(w[2]));
			Input.touchCount = 0;
			break;
		case "tilt":
			// No frame runs, and the tilt stays until the next tilt command.
			Input.acceleration = new Vector3(Number(w[1]), 0, 0);
			break;
		case "enter":
		case "hit":
			// enter sends OnTriggerEnter and hit sends OnCollisionEnter. The target is the first
			// object with exactly that name.
			GameObject other = Engine.objects.Find(o => o.name == w[1]);
			if (!Ball() || !other) { Engine.Log("no ball or no " + w[1] + " here"); break; }
			Engine.Contact(Ball(), other, w[0] == "enter");
			Engine.Frame();
			break;
		case "rest":
			if (!Ball()) { Engine.Log("no ball here"); break; }
			Ball().rigidbody.velocity = Vector3.zero;
			Ball().rigidbody.angularVelocity = Vector3.zero;
			Engine.Frame();
			break;
		case "screen":
			// This lists what the last frame's OnGUI recorded; screen itself runs no frame.
			foreach (Draw d in Engine.draws) Engine.Log(d.ToString());
			if (Ball()) Engine.Log("ball " + Ball().transform.position + " speed " + Ball().rigidbody.velocity.magnitude.ToString("0.00", CultureInfo.InvariantCulture));
			if (Camera.main) Engine.Log("camera " + Camera.main.transform.position + " yaw " + Camera.main.transform.eulerAngles.y.ToString("0.0", CultureInfo.InvariantCulture)
				+ " local yaw " + Camera.main.transform.localEulerAngles.y.ToString("0.0", CultureInfo.InvariantCulture));
			break;
		default:
			Engine.Log("unknown command: " + line);
			break;
		}
	}

	static void Frames(float seconds) {
		// The frame count is seconds / 0.02 rounded to the nearest even on ties, so "wait 2.9"
		// runs 145 frames and "wait 0.01" (a ratio of 0.5) runs none. The loop stops early once
		// the game quits.
		for (int i = (int)Math.Round(seconds / Engine.frameTime); i > 0 && !Engine.quit; i--) Engine.Frame();
	}

	/// <summary>
	/// Parsing uses the invariant culture, so "0.5" is read the same in any locale.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
