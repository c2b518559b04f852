// Stand-in for the Unity engine, which can't run here: only the members that src/, the start and the tests call,
// with the frame loop and scene loading the engine does. Nothing is drawn; what a player would see is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		static List<AsyncOperation> loads = new List<AsyncOperation>();
		static double time;
		// The start builds scene i here, as the editor's saved scene would be loaded.
		public static Action<int> BuildScene = i => {};
		public static bool quit;

		// Runs the given seconds of game in frames of 1/30 s.
		public static void Run (float seconds) {
			for (int i = 0; i < Math.Round(seconds * 30); i++) Frame();
		}

		public static void Frame () {
			// Every frame lasts exactly 1/30 s times timeScale, unlike Unity, where deltaTime is
			// the measured length of the last frame.
			Time.deltaTime = Time.timeScale / 30f;
			time += Time.deltaTime;
			foreach (var b in Behaviours().Where(b => !b.started)) {
				b.started = true;
				Call(b, "Start");
			}
			foreach (var b in Behaviours()) Call(b, "Update");
			foreach (var op in loads.ToArray()) {
				// An async load gains 0.3 a frame, reaching 0.3, 0.6 and 0.9, and the scene is
				// built on the fourth frame; Unity's progress has no fixed steps.
				if (op.progress < 0.9f) {
					op.progress = Math.Min(op.progress + 0.3f, 0.9f);
				} else {
					loads.Remove(op);
					Load(op.scene);
					op.isDone = true;
				}
			}
			foreach (var r in routines.ToArray()) {
				// A routine that yielded null earlier in this same frame has until equal to now,
				// so it steps again at once, where Unity resumes it on a later frame.
				if (routines.Contains(r) && time >= r.until) Step(r);
			}
		}

		static List<MonoBehaviour> Behaviours () {
			// Only each object's own flag counts, so a child of a hidden parent still gets Start
			// and Update, unlike Unity, where a hidden parent deactivates its children.
			return scene.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
		}

		internal static void Call (object target, string method) {
			target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(target, null);
		}

		internal static void Step (Routine r) {
			if (!r.body.MoveNext()) {
				routines.Remove(r);
			} else {
				r.until = time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
			}
		}

		internal static void Load (int level) {
			// The old scene gets OnDisable but no OnDestroy, and the new one is built at once,
			// where Unity's LoadScene finishes on the next frame.
			foreach (var b in Behaviours()) Call(b, "OnDisable");
			scene.Clear();
			routines.Clear();
			Application.loadedLevel = level;
			Console.WriteLine("scene " + level + " loaded");
			BuildScene(level);
		}

		internal static AsyncOperation LoadAsync (int level) {
			var op = new AsyncOperation { scene = level };
			loads.Add(op);
			return op;
		}
	}

	class Routine {
		public MonoBehaviour owner;
		public IEnumerator body;
		public double until;
	}

	public class Object {
		public string name;
		public override string ToString () { return name; }
		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType (Type type) {
			return Engine.scene.Where(g => g.activeSelf).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool isActive = true;
		public Transform transform;

		public GameObject (string name, params Type[] components) {
			this.name = name;
			transform = (Transform)Add(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
			Engine.scene.Add(this);
		}
		public bool activeSelf { get { return isActive; } }
		public T AddComponent<T> () where T : Component, new() { return (T)Add(new T()); }
		Component Add (Component component) {
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			if (isActive && component is MonoBehaviour) Engine.Call(component, "OnEnable");
			return component;
		}
		public T GetComponent<T> () { return components.OfType<T>().FirstOrDefault(); }
		public void SetActive (bool value) {
			if (value == isActive) return;
			isActive = value;
			Console.WriteLine(name + (value ? " shown" : " hidden"));
			foreach (var b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, value ? "OnEnable" : "OnDisable");
		}
		public static GameObject Find (string name) {
			return Engine.scene.FirstOrDefault(g => g.isActive && g.name == name);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component {
		internal bool started;
		// Runs to the first yield at once; the frame loop goes on from there.
		public void StartCoroutine (IEnumerator routine) {
			var r = new Routine { owner = this, body = routine };
			Engine.routines.Add(r);
			Engine.Step(r);
		}
		/// <summary>
		/// Invoke calls run as routines here, so this cancels them too, unlike Unity, where only
		/// CancelInvoke does.
		/// </summary>
		public void StopAllCoroutines () { Engine.routines.RemoveAll(r => r.owner == this); }
		public void Invoke (string method, float time) { StartCoroutine(Later(method, time)); }
		IEnumerator Later (string method, float time) {
			yield return new WaitForSeconds(time);
			Engine.Call(this, method);
		}
	}

	public class Transform : Component {
		List<Transform> children = new List<Transform>();
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;
		/// <summary>
		/// The child joins the new parent's list but is not taken from an old one and keeps no
		/// parent, unlike Unity, which moves it.
		/// </summary>
		public void SetParent (Transform parent) { parent.children.Add(this); }
		public Transform Find (string name) { return children.FirstOrDefault(c => c.name == name); }
		public Transform GetChild (int index) { return children[index]; }
		public void Rotate (Vector3 angles) { eulerAngles = eulerAngles + angles; }
	}

	public class RectTransform : Transform {
		public Vector2 position;
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta;
		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
	}

	public static class RectTransformUtility {
		// A screen-space canvas: the local point is the screen point less the rect's position.
		public static bool ScreenPointToLocalPointInRectangle (RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
			localPoint = new Vector2(screenPoint.x - rect.position.x, screenPoint.y - rect.position.y);
			return true;
		}
	}

	public interface ICanvasRaycastFilter {
		bool IsRaycastLocationValid (Vector2 sp, Camera eventCamera);
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString () { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color Lerp (Color p, Color q, float t) {
			return new Color(p.r + (q.r - p.r) * t, p.g + (q.g - p.g) * t, p.b + (q.b - p.b) * t, p.a + (q.a - p.a) * t);
		}
	}

	public class Texture2D : Object {
		public int width, height;
		public bool isReadable = true;
		Color[] pixels;
		public Texture2D (int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		public void SetPixel (int x, int y, Color color) { pixels[y * width + x] = color; }
		public Color[] GetPixels32 () {
			if (!isReadable) throw new UnityException("Texture '" + name + "' is not readable.");
			return pixels;
		}
		public Color GetPixelBilinear (float u, float v) {
			float x = Math.Clamp(u * width - 0.5f, 0, width - 1), y = Math.Clamp(v * height - 0.5f, 0, height - 1);
			int x0 = (int)x, y0 = (int)y, x1 = Math.Min(x0 + 1, width - 1), y1 = Math.Min(y0 + 1, height - 1);
			var bottom = Color.Lerp(pixels[y0 * width + x0], pixels[y0 * width + x1], x - x0);
			var top = Color.Lerp(pixels[y1 * width + x0], pixels[y1 * width + x1], x - x0);
			return Color.Lerp(bottom, top, y - y0);
		}
	}

	public class Sprite : Object {
		public Texture2D texture;
		public Rect rect;
	}

	public class Camera : Component {}

	public class AudioSource : Component {
		public bool mute;
		public void Play () {
			// A muted source prints nothing, where Unity still plays it, silently.
			if (!mute) Console.WriteLine("sound " + name);
		}
	}

	public class Animator : Component {
		// What the scene sets: the current state's length.
		public float stateLength;
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool (string name, bool value) { bools[name] = value; }
		public bool GetBool (string name) { return bools.TryGetValue(name, out var value) && value; }
		/// <summary>
		/// The layer is ignored and the length is the fixed one the scene set; SetBool never
		/// changes state, unlike Unity's state machine.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layer) { return new AnimatorStateInfo { length = stateLength }; }
	}

	public struct AnimatorStateInfo {
		public float length;
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation {
		public float progress;
		public bool isDone;
		internal int scene;
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
	}

	public static class Mathf {
		public static float Clamp01 (float value) { return Math.Clamp(value, 0, 1); }
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static bool HasKey (string key) { return ints.ContainsKey(key); }
		public static int GetInt (string key) { return ints.TryGetValue(key, out var value) ? value : 0; }
		public static void SetInt (string key, int value) { ints[key] = value; }
		public static void DeleteAll () { ints.Clear(); }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine(message); }
		public static void LogError (object message) { Console.WriteLine("error: " + message); }
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }
		public static void OpenURL (string url) { Console.WriteLine("open " + url); }
		public static void Quit () {
			Console.WriteLine("quit");
			Engine.quit = true;
		}
		public static void LoadLevel (int index) { Engine.Load(index); }
	}

	public class UnityException : Exception {
		public UnityException (string message) : base(message) {}
	}

	public abstract class PropertyAttribute : Attribute {}

	public class HeaderAttribute : PropertyAttribute {
		public HeaderAttribute (string header) {}
	}

	public class RequireComponent : Attribute {
		public RequireComponent (Type type) {}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene (int sceneBuildIndex) { Engine.Load(sceneBuildIndex); }
		public static AsyncOperation LoadSceneAsync (int sceneBuildIndex) { return Engine.LoadAsync(sceneBuildIndex); }
	}
}

namespace UnityEngine.UI {
	public class Image : Component {
		float fill;
		public Sprite sprite;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public class Slider : Component {
		public float value;
	}

	public class Text : Component {}
}
