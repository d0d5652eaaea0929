// Unity's part: builds the scenes, runs frames and passes on the touches, clicks and triggers
// typed to it, one command a line on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using MadLevelManager;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds one scene at a time as a flat list of objects, plus the input queued for the next frames
/// command. All other engine state lives in UnityEngine's statics, which the host resets and
/// drives.
/// </summary>
public class Host {
	/// <summary>
	/// Set only while a level scene is built, and null otherwise. The rpm, enter, exit and show
	/// commands, and the tests, reach the car through it.
	/// </summary>
	public CarMovement car;
	List<GameObject> scene = new List<GameObject>();
	SwipeRotation swipe;
	Menu menu;
	/// <summary>
	/// Queued by touch commands. Every frame of the next frames command sees all of them, and then
	/// they are cleared.
	/// </summary>
	List<Touch> touches = new List<Touch>();
	Vector2? click;
	int frame;

	/// <summary>
	/// Resets what an earlier host may have left in the statics (a pending load, a quit request,
	/// the rating answers) before Load("Menu"), whose Start calls run during construction.
	/// </summary>
	public Host() {
		Screen.width = 1280;
		Screen.height = 720;
		MadLevel.levels = new List<string> { "1", "2", "3", "4" };
		PlayerPrefs.Reload();
		UniRate.Instance = new UniRate();
		Time.timeScale = 1;
		Application.quitRequested = false;
		Application.levelToLoad = null;
		Load("Menu");
	}

	public static void Main() {
		Host host = new Host();
		string line;
		// Stops at the end of input or once a quit is asked. A failing command, such as one
		// missing its arguments, prints its message and the loop reads on.
		while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
			try {
				host.Run(line);
			} catch (Exception e) {
				Console.WriteLine("error: " + e.Message);
			}
		}
		host.End();
	}

	public void Run(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		switch (w[0]) {
		case "touch":
			// The phase must be a TouchPhase name. The delta is read only when both of its numbers
			// are given, so touch Moved 600 400 10 gets a zero delta.
			touches.Add(new Touch {
				phase = Enum.Parse<TouchPhase>(w[1]),
				position = new Vector2(Number(w[2]), Number(w[3])),
				deltaPosition = w.Length > 5 ? new Vector2(Number(w[4]), Number(w[5])) : new Vector2(0, 0)
			});
			break;
		case "click": click = new Vector2(Number(w[1]), Number(w[2])); break;
		case "rpm":
			WheelCollider[] wheels = { car.wheelFL, car.wheelFR, car.wheelRL, car.wheelRR };
			// Missing values repeat the last one given, since the index is capped at the last
			// word: rpm 100 50 sets 100, 50, 50, 50.
			for (int i = 0; i < 4; i++)
				wheels[i].rpm = Number(w[Math.Min(i + 1, w.Length - 1)]);
			break;
		case "enter":
		case "exit":
			// The trigger object is not added to the scene, so only the car's object gets the
			// message, in both its plain form and its Collider form.
			GameObject trigger = new GameObject { tag = w[1] };
			car.SendMessage(w[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", trigger.AddComponent<Collider>());
			break;
		case "frames":
			// Frames stop early once a quit is asked, yet the status line is still printed, as it
			// is for frames 0.
			for (int i = int.Parse(w[1]); i > 0 && !Application.quitRequested; i--)
				Frame();
			touches.Clear();
			click = null;
			Console.WriteLine(Line());
			break;
		// Calls the public Menu method of that name with no arguments, so it needs the menu scene.
		case "button": typeof(Menu).GetMethod(w[1]).Invoke(menu, null); break;
		case "level": MadLevel.LoadLevelByName(w[1]); break;
		case "rate": UniRate.Instance.ShowPrompt(w[1]); break;
		case "pause": Send("OnApplicationPause", true); break;
		case "resume": Send("OnApplicationPause", false); break;
		case "show": Show(); break;
		case "prefs":
			foreach (KeyValuePair<string, int> pref in PlayerPrefs.All)
				Console.WriteLine(pref.Key + "=" + pref.Value);
			break;
		default: Console.WriteLine("unknown command: " + w[0]); break;
		}
		// A load asked for during the command runs only here, after the whole command, so a level
		// or button command ends in the new scene.
		LoadAsked();
	}

	// OnApplicationQuit, then OnDestroy, to every component.
	public void End() {
		Send("OnApplicationQuit");
		Send("OnDestroy");
	}

	void Frame() {
		frame++;
		Time.deltaTime = 0.02f * Time.timeScale;
		Input.touches = touches.ToArray();
		// Cleared at once, so only the first frame of a frames command sees the click.
		GUI.click = click;
		click = null;
		// Cleared before the messages, so the status line lists only the last frame's draws.
		GUI.drawn.Clear();
		Send("Update");
		Send("OnGUI");
		LoadAsked();
	}

	void LoadAsked() {
		// Cleared before Load, so a LoadLevel called by the new scene's Start stays pending for
		// the next check.
		string name = Application.levelToLoad;
		Application.levelToLoad = null;
		if (name != null)
			Load(name);
	}

	void Load(string name) {
		Send("OnDestroy");
		scene.Clear();
		car = null;
		swipe = null;
		menu = null;
		// Any other name builds no objects, yet it still becomes loadedLevelName, which the status
		// line prints as scene=.
		if (name == "Menu")
			BuildMenu();
		else if (MadLevel.levels.Contains(name))
			BuildLevel();
		Application.loadedLevelName = name;
		Send("Start");
	}

	void BuildMenu() {
		menu = Add().AddComponent<Menu>();
		menu.thisgame = "thisgame";
		menu.adImage = Add().AddComponent<Image>();
		menu.adImageSmall = Add().AddComponent<Image>();
		menu.adImage.gameObject.SetActive(false);
		menu.adImageSmall.gameObject.SetActive(false);
	}

	void BuildLevel() {
		GameObject body = Add();
		car = body.AddComponent<CarMovement>();
		// Rigidbody and AudioSource sit on the car's own object, which is where
		// Component.rigidbody and audio look them up.
		body.AddComponent<Rigidbody>();
		body.AddComponent<AudioSource>();
		car.wheelFL = Wheel(-0.8f, 1.2f);
		car.wheelFR = Wheel(0.8f, 1.2f);
		car.wheelRL = Wheel(-0.8f, -1.2f);
		car.wheelRR = Wheel(0.8f, -1.2f);
		car.wheelFLtrans = Add().transform;
		car.wheelFRtrans = Add().transform;
		car.wheelRLtrans = Add().transform;
		car.wheelRRtrans = Add().transform;
		car.rightStop = Add();
		car.rightStop.AddComponent<Renderer>();
		car.leftStop = Add();
		car.leftStop.AddComponent<Renderer>();
		car.spark = Add();
		car.collisionSound = Add();
		car.timerText = Add().AddComponent<GUIText>();
		// Each public Texture field gets a texture named after the field, so its draws appear
		// under that name in the gui= list.
		foreach (FieldInfo field in typeof(CarMovement).GetFields())
			if (field.FieldType == typeof(Texture))
				field.SetValue(car, new Texture { name = field.Name });
		car.mySkin = new GUISkin();
		car.tutorialSkin = new GUISkin();
		car.maxStar = 12;
		car.midStar = 8;
		car.minStar = 4;
		car.gearRatio = new int[] { 10, 20, 30 };
		swipe = Add().AddComponent<SwipeRotation>();
	}

	WheelCollider Wheel(float x, float z) {
		WheelCollider wheel = Add().AddComponent<WheelCollider>();
		wheel.radius = 0.4f;
		wheel.suspensionDistance = 0.2f;
		wheel.transform.position = new Vector3(x, 0.5f, z);
		return wheel;
	}

	GameObject Add() {
		GameObject gameObject = new GameObject();
		scene.Add(gameObject);
		return gameObject;
	}

	void Send(string message, params object[] value) {
		// A copy is walked, so objects added by a handler don't break the loop; they miss this
		// message.
		foreach (GameObject gameObject in scene.ToArray()) {
			if (value.Length == 0)
				gameObject.SendMessage(message);
			else
				gameObject.SendMessage(message, value[0]);
		}
	}

	/// <summary>
	/// A level scene reports the car, the menu reports its two images, and any other scene only its
	/// name, as in frame 3 scene=Game Finished.
	/// </summary>
	string Line() {
		string line = "frame " + frame + " ";
		if (car != null)
			return line + "level=" + Application.loadedLevelName + " timeScale=" + Text(Time.timeScale) + " timer=" + car.timerText.text
				+ " steer=" + Text(car.wheelFL.steerAngle) + " wheel=" + Text(GUIUtility.angle) + " motor=" + Text(car.wheelRL.motorTorque)
				+ " brake=" + Text(car.wheelRL.brakeTorque) + " camera=" + Text(swipe.transform.eulerAngles.x) + "," + Text(swipe.transform.eulerAngles.y)
				+ " gui=" + string.Join(",", GUI.drawn);
		if (menu != null)
			return line + "scene=Menu adImage=" + Shown(menu.adImage) + " adImageSmall=" + Shown(menu.adImageSmall);
		return line + "scene=" + Application.loadedLevelName;
	}

	static string Shown(Image image) {
		return (image.gameObject.activeSelf ? "on" : "off") + (image.sprite != null ? ":" + image.sprite.texture.name : "");
	}

	void Show() {
		string[] names = { "FL", "FR", "RL", "RR" };
		WheelCollider[] wheels = { car.wheelFL, car.wheelFR, car.wheelRL, car.wheelRR };
		Transform[] meshes = { car.wheelFLtrans, car.wheelFRtrans, car.wheelRLtrans, car.wheelRRtrans };
		for (int i = 0; i < 4; i++)
			Console.WriteLine(names[i] + " steer=" + Text(wheels[i].steerAngle) + " motor=" + Text(wheels[i].motorTorque) + " brake=" + Text(wheels[i].brakeTorque)
				+ " rpm=" + Text(wheels[i].rpm) + " position=" + Text(meshes[i].position) + " angles=" + Text(meshes[i].localEulerAngles));
		Console.WriteLine("stop lights right=" + (car.rightStop.renderer.enabled ? "on" : "off") + " left=" + (car.leftStop.renderer.enabled ? "on" : "off"));
	}

	static string Text(Vector3 v) {
		return Text(v.x) + "," + Text(v.y) + "," + Text(v.z);
	}

	static string Text(float f) {
		// At most two decimals, with trailing zeros dropped and a dot as separator: 12.0 prints
		// 12, and 0.333 prints 0.33.
		return f.ToString("0.##", CultureInfo.InvariantCulture);
	}

	static float Number(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
}
