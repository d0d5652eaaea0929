// A plain stand-in of the Unity engine: only the members that the game's scripts call, plus the
// few that the example's host needs to build scenes, run frames and pass on touches and clicks.
// It has no physics, renderer or device: the host sets what those would give.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace UnityEngine {

	public class GameObject {
		public string tag = "Untagged";
		public Transform transform;
		public List<Component> components = new List<Component>();
		public bool activeSelf = true;

		public GameObject() {
			transform = AddComponent<Transform>();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component {
			return (T)components.Find(c => c is T);
		}

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public void SendMessage(string methodName) {
			foreach (Component component in components.ToArray())
				component.Call(methodName, new object[0]);
		}

		// The form without parameters first, then the one that takes the value.
		public void SendMessage(string methodName, object value) {
			foreach (Component component in components.ToArray()) {
				component.Call(methodName, new object[0]);
				component.Call(methodName, new object[] { value });
			}
		}
	}

	public class Component {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return gameObject.GetComponent<Renderer>(); } }

		public void SendMessage(string methodName, object value) {
			gameObject.SendMessage(methodName, value);
		}

		// Each method of that name and arity on this class or a base class, public or not. An
		// exception inside it is logged and the rest goes on, as in Unity.
		internal void Call(string methodName, object[] args) {
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type type = GetType(); type != typeof(Component); type = type.BaseType) {
				foreach (MethodInfo method in type.GetMethods(flags)) {
					ParameterInfo[] parameters = method.GetParameters();
					if (method.Name != methodName || parameters.Length != args.Length)
						continue;
					if (args.Length == 1 && !parameters[0].ParameterType.IsInstanceOfType(args[0]))
						continue;
					try {
						method.Invoke(this, args);
					} catch (TargetInvocationException e) {
						Debug.Log(e.InnerException);
					}
				}
			}
		}
	}

	public class MonoBehaviour : Component {
		// WWW has its answer when constructed, so the coroutine runs to its end at once.
		public void StartCoroutine(string methodName) {
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				IEnumerator routine = (IEnumerator)method.Invoke(this, null);
				while (routine.MoveNext()) { }
			} catch (Exception e) {
				Debug.Log(e);
			}
		}
	}

	// One rotation: nothing is parented, and up is never tilted.
	public class Transform : Component {
		public Vector3 position;
		public Vector3 localEulerAngles;

		public Vector3 eulerAngles {
			get { return localEulerAngles; }
			set { localEulerAngles = value; }
		}

		public Vector3 up { get { return new Vector3(0, 1, 0); } }

		public void Rotate(float xAngle, float yAngle, float zAngle) {
			localEulerAngles = localEulerAngles + new Vector3(xAngle, yAngle, zAngle);
		}
	}

	public class Collider : Component { }

	// rpm is set by the host: there are no physics here.
	public class WheelCollider : Collider {
		public float radius, suspensionDistance, rpm, motorTorque, brakeTorque, steerAngle;
	}

	public class Rigidbody : Component {
		public Vector3 centerOfMass, velocity;
	}

	public class AudioSource : Component {
		public float pitch = 1;
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class GUIText : Component {
		public string text = "";
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Touch {
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct RaycastHit {
		public Vector3 point;
	}

	public enum ScaleMode { StretchToFill }

	public class Texture {
		public string name;
		public int width, height;
	}

	public class Texture2D : Texture { }

	public class Sprite {
		public Texture2D texture;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) {
			return new Sprite { texture = texture };
		}
	}

	public class GUISkin { }

	public static class Mathf {
		public const float PI = (float)Math.PI;

		public static float Round(float f) { return (float)Math.Round(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Clamp(float value, float min, float max) { return Math.Min(Math.Max(value, min), max); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	// Set by the host.
	public static class Screen {
		public static int width, height;
	}

	// This frame's touches, from the host; there is no keyboard here.
	public static class Input {
		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static float GetAxis(string axisName) { return 0; }
		public static bool GetButton(string buttonName) { return false; }
	}

	// The host sets deltaTime to 0.02 x timeScale each frame.
	public static class Time {
		public static float timeScale = 1, deltaTime;
	}

	// Kept in the file that PLAYERPREFS_FILE names (read at first use, written at each change),
	// else in memory.
	public static class PlayerPrefs {
		static SortedDictionary<string, int> values;

		// The host lists them; after Reload, the next use reads the file again, as a new start.
		public static SortedDictionary<string, int> All {
			get {
				if (values == null) {
					values = new SortedDictionary<string, int>(StringComparer.Ordinal);
					string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
					if (file != null && File.Exists(file))
						foreach (string line in File.ReadAllLines(file))
							values[line.Split('\t')[0]] = int.Parse(line.Split('\t')[1]);
				}
				return values;
			}
		}

		public static void Reload() {
			values = null;
		}

		public static bool HasKey(string key) { return All.ContainsKey(key); }

		public static int GetInt(string key) {
			int value;
			All.TryGetValue(key, out value);
			return value;
		}

		public static void SetInt(string key, int value) {
			All[key] = value;
			string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
			if (file != null) {
				List<string> lines = new List<string>();
				foreach (KeyValuePair<string, int> pair in All)
					lines.Add(pair.Key + "\t" + pair.Value);
				File.WriteAllLines(file, lines);
			}
		}
	}

	// LoadLevel and Quit only ask: the host loads the scene, or quits, once the frame or command
	// is over.
	public static class Application {
		public static string loadedLevelName, levelToLoad;
		public static bool quitRequested;

		public static void LoadLevel(string name) {
			Debug.Log("LoadLevel " + name);
			levelToLoad = name;
		}

		public static void OpenURL(string url) {
			Debug.Log("OpenURL " + url);
		}

		public static void Quit() {
			Debug.Log("Quit");
			quitRequested = true;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	// Draws are noted by name in this frame's list; a Button is pressed when the host's click for
	// this frame (origin top left) lies in its Rect.
	public static class GUI {
		public static GUISkin skin;
		public static List<string> drawn = new List<string>();
		public static Vector2? click;

		public static void Box(Rect position, string text) { drawn.Add("box"); }
		public static void Box(Rect position, Texture image) { drawn.Add(image.name); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { drawn.Add(image.name); }

		public static bool Button(Rect position, Texture image) {
			drawn.Add(image.name);
			return click.HasValue && click.Value.x >= position.x && click.Value.x < position.x + position.width
				&& click.Value.y >= position.y && click.Value.y < position.y + position.height;
		}
	}

	// Keeps the angle, which the host shows as the drawn steering wheel's.
	public static class GUIUtility {
		public static float angle;

		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) {
			GUIUtility.angle = angle;
		}
	}

	// The one collider is flat ground at y = 0.
	public static class Physics {
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			Vector3 unit = direction * (1 / direction.magnitude);
			float distance = -origin.y / unit.y;
			hitInfo = new RaycastHit { point = origin + unit * distance };
			return distance >= 0 && distance <= maxDistance;
		}
	}

	// Fetches at once: with WWW_ROOT, from that folder in place of the URL's scheme and host;
	// without it, from the network. A failed fetch is logged, leaves text empty and sets error.
	public class WWW {
		public string text = "", error;
		string url;
		byte[] bytes = new byte[0];

		public WWW(string url) {
			this.url = url;
			string root = Environment.GetEnvironmentVariable("WWW_ROOT");
			try {
				if (root != null)
					bytes = File.ReadAllBytes(Path.Combine(root, new Uri(url).AbsolutePath.TrimStart('/')));
				else
					bytes = new HttpClient().GetByteArrayAsync(url).Result;
				text = Encoding.UTF8.GetString(bytes);
			} catch (Exception e) {
				error = e.Message;
				Debug.Log("WWW " + url + ": " + error);
			}
		}

		// Named by the URL; width and height from the PNG header's big-endian IHDR fields.
		public Texture2D texture {
			get {
				Texture2D image = new Texture2D { name = url };
				if (bytes.Length >= 24) {
					image.width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
					image.height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
				}
				return image;
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Image : MonoBehaviour {
		public Sprite sprite;
	}
}

// Empty: Menu.cs imports the namespace.
namespace UnityEngine.SceneManagement {
	class SceneManager { }
}
