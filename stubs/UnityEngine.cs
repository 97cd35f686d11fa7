// Stand-in for the Unity engine, which these machines lack: only the members that the game's scripts,
// the other stand-ins and the host in example/ call. Engine is the player's loop, which the host drives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
}
public struct Color { public float r, g, b, a; }
public struct Ray { public Vector3 origin; }
public struct RaycastHit { public Collider collider; }
public struct Touch { public Vector3 position; public TouchPhase phase; }
public enum TouchPhase { Began, Ended }
public enum KeyCode { Escape }
public static class Mathf { public const float Infinity = float.PositiveInfinity; }
public static class SleepTimeout { public const int NeverSleep = -1; }
public static class Screen { public static int sleepTimeout; public static bool fullScreen; }
/// <summary>
/// Only Menu Items maps to a layer here, 8. Any other name gives -1, as Unity gives for an
/// undefined name.
/// </summary>
public static class LayerMask { public static int NameToLayer(string layerName) => layerName == "Menu Items" ? 8 : -1; }

public static class Time {
	public static float timeScale = 1;
	internal static float now;
	/// <summary>
	/// deltaTime is a fixed 0.02 seconds times timeScale, where Unity measures each frame's real
	/// time.
	/// </summary>
	public static float deltaTime => Engine.frame * timeScale;
}

// Input lasts one frame: the host sets it, Engine.Frame clears it.
public static class Input {
	public static Vector3 mousePosition;
	public static bool fire1;
	public static KeyCode? key;
	public static Touch[] touches = new Touch[0];
	public static bool GetKeyDown(KeyCode k) => key == k;
	public static bool GetButtonDown(string buttonName) => buttonName == "Fire1" && fire1;
	public static int touchCount => touches.Length;
	public static Touch GetTouch(int i) => touches[i];
}

// Ints kept in a file in the working directory, written at each change and read at each call.
public static class PlayerPrefs {
	static string file = "PlayerPrefs.txt";
	static Dictionary<string, int> Read() => File.Exists(file)
		? File.ReadAllLines(file).Select(l => l.Split(' ')).ToDictionary(w => w[0], w => int.Parse(w[1]))
		: new Dictionary<string, int>();
	public static bool HasKey(string key) => Read().ContainsKey(key);
	public static int GetInt(string key) => Read().TryGetValue(key, out int v) ? v : 0;
	public static void SetInt(string key, int value) { var values = Read(); values[key] = value; Save(values); }
	public static void DeleteAll() => Save(new Dictionary<string, int>());
	static void Save(Dictionary<string, int> values) => File.WriteAllLines(file, values.Select(p => p.Key + " " + p.Value));
}

public static class Application {
	public static string loadedLevelName;
	public static void LoadLevel(string name) => Engine.levelToLoad = name;
	public static void Quit() => Engine.quit = true;
	/// <summary>
	/// Prints the address instead of opening it.
	/// </summary>
	public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
}

public class Object {
	public virtual string name { get; set; }
	public static Object Instantiate(Object original) => ((GameObject)original).Copy(null, "(Clone)");
	/// <summary>
	/// Only a GameObject can be destroyed here; a component fails the cast, while Unity destroys
	/// components too.
	/// </summary>
	public static void Destroy(Object obj) { if (obj != null) Engine.destroyed.Add((GameObject)obj); }
}

public class AudioClip : Object { }

public class GameObject : Object {
	internal static List<GameObject> all = new List<GameObject>();
	internal List<Component> components = new List<Component>();
	internal bool active = true;
	public Transform transform;
	public string tag = "Untagged";
	public int layer;

	public GameObject(string name, params Type[] types) {
		this.name = name;
		transform = new Transform { gameObject = this };
		all.Add(this);
		foreach (Type t in types) AddComponent(t);
	}
	public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
	public void SetActive(bool value) { active = value; }
	public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
	public Component AddComponent(Type type) {
		var c = (Component)Activator.CreateInstance(type);
		c.gameObject = this;
		components.Add(c);
		return c;
	}
	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	public T[] GetComponents<T>() => components.OfType<T>().ToArray();

	internal GameObject Copy(Transform parent, string suffix) {
		var copy = new GameObject(name + suffix) { tag = tag, layer = layer, active = active };
		copy.transform.localPosition = transform.localPosition;
		copy.transform.localEulerAngles = transform.localEulerAngles;
		copy.transform.parent = parent;
		foreach (Component c in components) copy.components.Add(c.Clone(copy));
		foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform, "");
		return copy;
	}
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public override string name => gameObject.name;
	public string tag => gameObject.tag;
	public Collider collider => GetComponent<Collider>();
	public T GetComponent<T>() => gameObject.GetComponent<T>();
	internal Component Clone(GameObject owner) {
		var c = (Component)MemberwiseClone();
		c.gameObject = owner;
		if (c is MonoBehaviour m) m.state = 0;
		return c;
	}
}

public class Transform : Component {
	Transform parentTransform;
	internal List<Transform> children = new List<Transform>();
	public Vector3 localPosition, localEulerAngles;
	public Transform parent {
		get => parentTransform;
		set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
	}
	public Vector3 position {
		get => parent == null ? localPosition : parent.position + localPosition;
		// Parent rotation and scale are ignored here: world position is just the sum of local
		// positions, while Unity applies both.
		set => localPosition = parent == null ? value : value - parent.position;
	}
	public int childCount => children.Count;
	public Transform GetChild(int index) => children[index];
	/// <summary>
	/// Angles are added component by component, while Unity composes the rotation.
	/// </summary>
	public void Rotate(Vector3 eulerAngles) => localEulerAngles = localEulerAngles + eulerAngles;
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour {
	internal int state; // 0 new, 1 awoken, 2 started
	public static void print(object message) => Console.Error.WriteLine(message);
	public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.now + time));
	internal void Send(string method, params object[] args) =>
		GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
}

public class Camera : Behaviour {
	public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = transform.position + position };
}

// Colliders are boxes around the object's position, seen along z.
public abstract class Collider : Behaviour {
	internal abstract Vector3 half { get; }
	internal bool Touches(Vector3 point, Vector3 size) {
		Vector3 p = transform.position, h = half + size;
		return Math.Abs(point.x - p.x) <= h.x && Math.Abs(point.y - p.y) <= h.y;
	}
}
public class BoxCollider : Collider {
	public Vector3 size = new Vector3(1, 1, 1);
	internal override Vector3 half => size * 0.5f;
}
public class SphereCollider : Collider {
	public float radius = 0.5f;
	internal override Vector3 half => new Vector3(radius, radius, radius);
}

public static class Physics {
	/// <summary>
	/// Direction and maxDistance are ignored. The hit is the collider, lowest in z, whose box holds
	/// the ray's origin, while Unity casts along the ray.
	/// </summary>
	public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
		hitInfo = new RaycastHit { collider = Engine.Colliders()
			.Where(c => (layerMask >> c.gameObject.layer & 1) != 0 && c.Touches(ray.origin, new Vector3()))
			.OrderBy(c => c.transform.position.z).FirstOrDefault() };
		return hitInfo.collider != null;
	}
}

public class TextMesh : Component { public string text; }
public class Material { public Color color = new Color { r = 1, g = 1, b = 1, a = 1 }; }
public class Renderer : Component { public Material material = new Material(); }

public class AudioSource : Behaviour {
	public AudioClip clip;
	public bool loop, isPlaying;
	public float volume = 1;
	/// <summary>
	/// isPlaying never returns to false here, while in Unity a clip that does not loop stops at its
	/// end.
	/// </summary>
	public void Play() { isPlaying = true; }
}

// A screen file (NAME.prefab, one object a line: name x y layer [Component ...], the root first) gives a
// template that is not in the scene; any other file of that name gives an AudioClip.
public static class Resources {
	public static Object Load(string path) {
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
		if (File.Exists(file)) return new AudioClip { name = path };
		if (!File.Exists(file + ".prefab")) return null;
		int inScene = GameObject.all.Count;
		GameObject root = null;
		foreach (string line in File.ReadAllLines(file + ".prefab")) {
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			Assembly game = typeof(Object).Assembly;
			var g = new GameObject(w[0], w.Skip(4).Select(t => game.GetType("UnityEngine." + t) ?? game.GetType(t)).ToArray());
			g.layer = int.Parse(w[3]);
			g.transform.localPosition = new Vector3(int.Parse(w[1]), int.Parse(w[2]), 0);
			if (root == null) root = g; else g.transform.parent = root.transform;
		}
		GameObject.all.RemoveRange(inScene, GameObject.all.Count - inScene);
		return root;
	}
}

// The player's loop. The host registers a builder for each level and calls Frame.
public static class Engine {
	public const float frame = 0.02f;
	public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
	public static bool quit;
	internal static string levelToLoad;
	internal static List<GameObject> destroyed = new List<GameObject>();
	internal static List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
	static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

	public static List<GameObject> Active() => GameObject.all.Where(g => g.activeInHierarchy).ToList();
	static List<MonoBehaviour> Behaviours() => Active().SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
	internal static IEnumerable<Collider> Colliders() => Active().SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled);

	public static void Frame() {
		Time.now += Time.deltaTime;
		// Awake reaches new behaviours even on inactive objects, while Unity waits until the
		// object is active.
		foreach (var m in Behaviours().Where(m => m.state == 0)) { m.state = 1; m.Send("Awake"); }
		foreach (var m in Behaviours().Where(m => m.state == 1 && m.gameObject.activeInHierarchy)) { m.state = 2; m.Send("Start"); }
		foreach (var m in Behaviours()) if (m.enabled && m.gameObject.activeInHierarchy) m.Send("Update");
		foreach (var i in invokes.Where(i => i.at <= Time.now).ToList()) {
			invokes.Remove(i);
			if (GameObject.all.Contains(i.target.gameObject)) i.target.Send(i.method);
		}
		// A trigger contact starts when two enabled colliders begin to overlap.
		var touching = new HashSet<(Collider, Collider)>();
		var colliders = Colliders().ToList();
		foreach (var a in colliders)
			foreach (var b in colliders)
				if (a.gameObject != b.gameObject && a.Touches(b.transform.position, b.half) && touching.Add((a, b)) && !contacts.Contains((a, b)))
					foreach (var m in a.gameObject.GetComponents<MonoBehaviour>()) m.Send("OnTriggerEnter", b);
		contacts = touching;
		foreach (var g in destroyed) { g.transform.parent = null; Drop(g); }
		destroyed.Clear();
		if (levelToLoad != null) {
			Application.loadedLevelName = levelToLoad;
			levelToLoad = null;
			GameObject.all.Clear();
			invokes.Clear();
			contacts.Clear();
			levels[Application.loadedLevelName]();
		}
		Input.fire1 = false;
		Input.key = null;
		Input.touches = new Touch[0];
	}

	static void Drop(GameObject g) {
		GameObject.all.Remove(g);
		foreach (Transform child in g.transform.children) Drop(child.gameObject);
	}
}

}
