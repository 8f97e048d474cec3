// The start, in place of Unity's player on the phone: registers the Resources and the scene "scene"
// (names and boxes, no art), loads it, runs frames of 1/30 s and takes typed commands for the touch screen.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Player {
	public static void Main () {
		Run(Console.In);
	}

	public static void Run (TextReader input) {
		Assets();
		GameObject.all.Clear();
		Application.levels["scene"] = Scene;
		Application.LoadLevel("scene");
		Frames(2);
		for (string line; (line = input.ReadLine()) != null; ) {
			try {
				Command(line.Trim());
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
				Console.WriteLine("? " + line);
			}
		}
		Engine.Broadcast("OnApplicationQuit", null);
	}

	static void Command (string line) {
		string verb = line.Split(' ')[0], rest = line.Substring(verb.Length).Trim();
		Func<int, float> n = i => float.Parse(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries)[i], CultureInfo.InvariantCulture);
		if (verb == "show") Show();
		else if (verb == "press") {
			var b = GUI.drawn.FirstOrDefault(d => d.kind == "button" && d.text.StartsWith(rest));
			if (b.text == null) Console.WriteLine("no button " + rest);
			else Tap(b.rect.x + b.rect.width / 2, Screen.height - b.rect.y - b.rect.height / 2);
		}
		else if (verb == "tap") Tap(n(0), n(1));
		else if (verb == "swipe") {
			for (int i = 0; i <= 6; i++) Touch(i == 0 ? TouchPhase.Began : i < 6 ? TouchPhase.Moved : TouchPhase.Ended, n(0) + (n(2) - n(0)) * i / 6, n(1) + (n(3) - n(1)) * i / 6);
			Frames(1);
		}
		else if (verb == "taps2") {
			for (int i = 1; i <= n(0) * 2; i++) {
				Input.touches.Add(new Touch { phase = TouchPhase.Stationary });
				Input.touches.Add(new Touch { position = new Vector2(400, 240), phase = i % 2 == 1 ? TouchPhase.Began : TouchPhase.Ended, tapCount = (i + 1) / 2 });
				Frames(1);
			}
		}
		else if (verb == "type") {
			GUI.typed = rest;
			Frames(1);
		}
		else if (verb == "key") {
			Input.key = rest;
			Frames(1);
		}
		else if (verb == "wait") Frames((int)Math.Round(n(0) * 30));
		else if (verb == "away") {
			// Pause and resume go out back to back with no frame between, so the app is away for
			// no game time, whereas on a phone the player stays paused for as long as the user is
			// away.
			Engine.Broadcast("OnApplicationPause", true);
			Engine.Broadcast("OnApplicationPause", false);
			Frames(1);
		}
		else if (verb != "") Console.WriteLine("? " + line);
	}

	/// <summary>
	/// Each frame counts as a fixed 1/30 s of game time, whatever real time passes, and a queued
	/// touch or key lasts only one frame, unlike a device, which reports a held finger again on
	/// every frame it stays down.
	/// </summary>
	static void Frames (int count) {
		for (; count > 0; count--) {
			Engine.Frame();
			Input.touches.Clear();
			Input.key = null;
		}
	}

	// one frame with the first finger at (x, y) from the bottom left
	static void Touch (TouchPhase phase, float x, float y) {
		Input.touches.Add(new Touch { position = new Vector2(x, y), phase = phase });
		Input.mousePosition = new Vector3(x, y, 0);
		Frames(1);
	}

	// a tap: the GUI takes it as the finger lifts
	static void Tap (float x, float y) {
		Touch(TouchPhase.Began, x, y);
		GUI.tap = new Vector2(x, Screen.height - y);
		Touch(TouchPhase.Ended, x, y);
		Frames(1);
	}

	static void Show () {
		foreach (var d in GUI.drawn) Console.WriteLine(d.kind + " " + d.text.Replace('\n', ' ') + " " + d.rect);
		foreach (GameObject g in GameObject.all) {
			TextMesh text = g.GetComponent(typeof(TextMesh)) as TextMesh;
			if (g.renderer && !g.renderer.enabled) continue;
			if (text) Console.WriteLine("text " + text.text.Replace('\n', ' '));
			else if (g.renderer) Console.WriteLine(g.name + " " + g.transform.position + " " + g.renderer.material.name + " " + g.renderer.material.color);
		}
	}

	static GameObject Make (string name, Vector3 position, params Type[] parts) {
		GameObject g = new GameObject(name);
		g.transform.position = position;
		foreach (Type t in parts) Fill(g.AddComponent(t));
		return g;
	}

	// what the editor gives a script: each empty asset field a texture, clip, material or skin named after it, or the prefab of its name
	static void Fill (Component c) {
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
			if (!typeof(Object).IsAssignableFrom(f.FieldType) || typeof(Component).IsAssignableFrom(f.FieldType) || f.GetValue(c) != null) continue;
			Object asset = f.FieldType == typeof(GameObject) ? Resources.Load(f.Name) : (Object)Activator.CreateInstance(f.FieldType);
			if (f.FieldType != typeof(GameObject)) asset.name = f.Name;
			f.SetValue(c, asset);
		}
	}

	static GameObject Prefab (string path, params Type[] parts) {
		GameObject g = Make(path.Split('/').Last(), Vector3.zero, parts);
		Resources.assets[path] = g;
		return g;
	}

	// the objects along PATH under g, made where missing; the last at POSITION with PARTS
	static GameObject Child (GameObject g, string path, Vector3 position, params Type[] parts) {
		Transform t = g.transform;
		foreach (string name in path.Split('/')) {
			Transform c = t.Find(name);
			if (!c) (c = Make(name, position).transform).parent = t;
			t = c;
		}
		foreach (Type p in parts) Fill(t.gameObject.AddComponent(p));
		return t.gameObject;
	}

	static void Box (GameObject g, float y, float width, float height, float depth) {
		BoxCollider box = (BoxCollider)g.AddComponent(typeof(BoxCollider));
		box.center = new Vector3(0, y, 0);
		box.size = new Vector3(width, height, depth);
	}

	static void Assets () {
		foreach (string track in new[] { "saloon2", "saloon3" }) Resources.assets["Music/" + track] = new AudioClip { name = track, length = 60 };
		Resources.assets["googleplay"] = new Texture2D { name = "googleplay" };
		Prefab("GooglePlayPlugin", typeof(GooglePlayPlugin), typeof(DontDestroy));
		Prefab("AdMobPlugin", typeof(AdMobPlugin), typeof(DontDestroy));
		foreach (string plugin in new[] { "IABListener", "IABManager", "skilzManager" }) Prefab(plugin, typeof(DontDestroy));
		((tutorialText)Prefab("tut1", typeof(TextMesh), typeof(tutorialText)).GetComponent(typeof(tutorialText))).ID = 0.5f;
		GameObject tut2 = Prefab("tut2", typeof(TextMesh), typeof(tutorialText));
		((tutorialText)tut2.GetComponent(typeof(tutorialText))).ID = 1.5f;
		((TextMesh)tut2.GetComponent(typeof(TextMesh))).text = "Now swipe across the bar to slide the bottle to the customer";
		Child(Prefab("balloon", typeof(Hat), typeof(Rigidbody)), "balloon", Vector3.zero, typeof(Renderer));
		foreach (string kind in new[] { "BlueBottle", "BrownBottle", "GreenBottle" }) {
			GameObject bottle = Prefab("Prefabs/" + kind, typeof(Bottle), typeof(Rigidbody), typeof(AudioSource), typeof(Renderer));
			bottle.renderer.material.name = kind;
			Box(bottle, 0.25f, 0.2f, 0.5f, 0.2f);
		}
		// each hat, and the child that Hat.Start colours or turns
		foreach (string kind in "CowboyHat/cowboyhat PilotHat flethat/flethat StrawHat TopHat Sunglasses/Sunglasses Sombrero/sombrero helemet horns spacehelmet".Split(' ')) {
			string[] names = kind.Split('/');
			GameObject hat = Prefab("Hats/" + names[0], typeof(Hat));
			Box(hat, 0, 0.6f, 0.3f, 0.6f);
			GameObject look = names.Length > 1 ? Child(hat, names[1], Vector3.zero) : hat;
			((Renderer)look.AddComponent(typeof(Renderer))).materials = new[] { new Material { name = names[0] }, new Material(), new Material() };
		}
		GameObject man = Prefab("Prefabs/StickMan", typeof(StickMan), typeof(Rigidbody), typeof(AudioSource), typeof(Animation));
		man.tag = "Player";
		Box(man, 2, 1, 4, 1);
		Child(man, "Stick", new Vector3(0, 2, 0), typeof(Renderer)).renderer.material.color = new Color(0, 0, 0, 1);
		Child(man, "emoticon", new Vector3(0, 4.5f, 0), typeof(emoticon), typeof(Renderer));
		Child(man, "pelvis/spine_01/Spine_0/Chest/neck_base/head/hat", new Vector3(0, 3.9f, 0));
		Child(man, "pelvis/spine_01/Spine_0/Chest/DLT_upper_arm_R/upper_arm_R/forearm_R/hand_R/Beer", new Vector3(0.6f, 2.2f, 0));
	}

	// the scene "scene": the camera with the game's scripts, the stools along the bar, the bar, floor, door, piano and score
	static void Scene () {
		Make("Main Camera", new Vector3(0, 1, -10), typeof(LevelManager), typeof(Achievements), typeof(AudioSource)).tag = "MainCamera";
		for (int i = 0; i < 8; i++) Make("Stool", new Vector3(-4.2f + 1.2f * i, -2, 0), typeof(Stool)).tag = "stool";
		Box(Make("Bar", new Vector3(0, -1.35f, 0)), 0, 15.4f, 1, 1);
		Box(Make("Floor", new Vector3(0, -3.5f, 6)), 0, 14, 1, 16);
		GameObject door = Make("Door", new Vector3(0, -3, 12.5f), typeof(Door), typeof(AudioSource));
		door.tag = "door";
		Box(door, 2, 6, 4, 0.6f);
		Make("Piano", new Vector3(-6, -3, 8), typeof(Piano), typeof(AudioSource));
		Make("Score", new Vector3(0, 3, 0), typeof(TextMesh), typeof(Renderer), typeof(score), typeof(showhide));
	}
}
