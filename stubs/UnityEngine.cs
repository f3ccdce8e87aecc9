// A plain stand-in for the Unity engine's UnityEngine API, written for this project from what src/ and the
// host in example/ call. It is not Unity: it draws nothing, and its physics only rolls bodies and tips
// what they touch. Engine, at the bottom, is the host's side: the running scene, the frame step and
// what the last frame drew and played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {
	public string name { get; set; }
	internal bool destroyed;

	static bool Alive(Object o) { return !(o is null) && !o.destroyed; }
	// A destroyed object compares equal to null and is false, as in Unity.
	public static implicit operator bool(Object o) { return Alive(o); }
	public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || !Alive(a) && !Alive(b); }
	public static bool operator !=(Object a, Object b) { return !(a == b); }

	// Destroys at once; a GameObject goes with its children and components.
	public static void Destroy(Object o) {
		if (o is Component c) {
			c.destroyed = true;
			c.gameObject.components.Remove(c);
			return;
		}
		var g = (GameObject)o;
		g.transform.parent = null;
		Gone(g);
	}

	static void Gone(GameObject g) {
		g.destroyed = true;
		Engine.objects.Remove(g);
		foreach (var c in g.components) c.destroyed = true;
		foreach (var t in g.transform.children) Gone(t.gameObject);
	}

	// Copies the GameObject with its children and components into the running scene; references that
	// point inside the copied hierarchy point to the copies.
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		var map = new Dictionary<Object, Object>();
		var copy = Copy((GameObject)original, null, map);
		foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform))) {
			for (var t = c.GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (var f in t.GetFields(Engine.Any | BindingFlags.DeclaredOnly)) {
					var v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
					if (v is Object[] a) {
						a = (Object[])a.Clone();
						for (var i = 0; i < a.Length; i++) if (!(a[i] is null) && map.TryGetValue(a[i], out n)) a[i] = n;
						f.SetValue(c, a);
					}
				}
			}
		}
		copy.name = original.name + "(Clone)";
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		return copy;
	}

	static GameObject Copy(GameObject o, Transform parent, Dictionary<Object, Object> map) {
		var g = new GameObject { name = o.name, tag = o.tag, active = o.active };
		g.transform.parent = parent;
		g.transform.localPosition = o.transform.localPosition;
		g.transform.localRotation = o.transform.localRotation;
		map[o] = g;
		map[o.transform] = g.transform;
		foreach (var c in o.components.Where(c => !(c is Transform))) {
			var k = c.Copy();
			k.gameObject = g;
			g.components.Add(k);
			map[c] = k;
		}
		foreach (var t in o.transform.children) Copy(t.gameObject, g.transform, map);
		return g;
	}
}

public class GameObject : Object {
	internal readonly List<Component> components = new List<Component>();
	public string tag = "Untagged";
	public bool active = true;
	public readonly Transform transform;

	public GameObject() {
		transform = AddComponent<Transform>();
		Engine.objects.Add(this);
	}

	public GameObject gameObject { get { return this; } }
	public Rigidbody rigidbody { get { return components.OfType<Rigidbody>().FirstOrDefault(); } }
	public Renderer renderer { get { return components.OfType<Renderer>().FirstOrDefault(); } }
	public Animation animation { get { return components.OfType<Animation>().FirstOrDefault(); } }

	public T AddComponent<T>() where T : Component, new() {
		var c = new T { gameObject = this };
		components.Add(c);
		return c;
	}

	public Component GetComponentInChildren(Type type) { return InChildren<Component>().FirstOrDefault(type.IsInstanceOfType); }

	internal IEnumerable<T> InChildren<T>() {
		return components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.InChildren<T>()));
	}

	public void SendMessage(string method) { Send(method, new object[0]); }

	public void SendMessageUpwards(string method, object value, SendMessageOptions options) {
		for (var t = transform; t; t = t.parent) t.gameObject.Send(method, new[] { value });
	}

	void Send(string method, object[] args) {
		foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.GetType().GetMethod(method, Engine.Any)?.Invoke(b, args);
	}

	// A name, or a "root/child" path, among the active objects of the running scene.
	public static GameObject Find(string path) {
		var names = path.Split('/');
		var g = Engine.objects.FirstOrDefault(o => o.active && o.name == names[0]);
		foreach (var n in names.Skip(1)) g = g?.transform.children.Select(t => t.gameObject).FirstOrDefault(o => o.active && o.name == n);
		return g;
	}
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform { get { return gameObject.transform; } }
	public string tag { get { return gameObject.tag; } }
	public AudioSource audio { get { return gameObject.components.OfType<AudioSource>().FirstOrDefault(); } }

	public Component GetComponent(string type) { return gameObject.components.FirstOrDefault(c => c.GetType().Name == type); }

	internal virtual Component Copy() { return (Component)MemberwiseClone(); }
}

public class Transform : Component {
	public Vector3 localPosition;
	public Quaternion localRotation = Quaternion.identity;
	internal readonly List<Transform> children = new List<Transform>();
	Transform p;

	public Transform parent {
		get { return p; }
		set {
			p?.children.Remove(this);
			p = value;
			p?.children.Add(this);
		}
	}

	public Vector3 position {
		get { return p ? p.position + p.rotation * localPosition : localPosition; }
		set { localPosition = p ? Quaternion.Inverse(p.rotation) * (value - p.position) : value; }
	}

	public Quaternion rotation {
		get { return p ? p.rotation * localRotation : localRotation; }
		set { localRotation = p ? Quaternion.Inverse(p.rotation) * value.normalized : value.normalized; }
	}

	public Vector3 eulerAngles { set { rotation = Quaternion.Euler(value); } }
	public Vector3 up { get { return rotation * Vector3.up; } }
	public Transform Find(string name) { return children.FirstOrDefault(t => t.gameObject.name == name); }

	public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }
	public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(new Vector3(x, y, z)); }

	// Turns local +z at the target; up is taken as the world's up, the only one that the scripts pass.
	public void LookAt(Vector3 target, Vector3 worldUp) {
		var f = target - position;
		rotation = Quaternion.Euler(new Vector3(-MathF.Asin(f.y / f.magnitude), MathF.Atan2(f.x, f.z), 0) * (180 / MathF.PI));
	}
}

public class MonoBehaviour : Component {
	public void StartCoroutine(IEnumerator routine) { Engine.Run(this, routine); }
	public void StartCoroutine_Auto(IEnumerator routine) { Engine.Run(this, routine); }
}

public class WaitForSeconds {
	internal readonly float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class Rigidbody : Component {
	public float mass = 1;
	public Vector3 velocity;
	internal bool tipped;

	public void AddForce(float x, float y, float z) { velocity += new Vector3(x, y, z) * (Engine.step / mass); }
	public void Sleep() { velocity = new Vector3(); }
}

// A box of the given size around its transform's position.
public class Collider : Component {
	public Vector3 size;
}

public struct Ray {
	public Vector3 origin, direction;
	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
}

public struct RaycastHit {
	public Collider collider;
}

public static class Physics {
	public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity) {
		hit = new RaycastHit();
		foreach (var c in Engine.objects.Where(g => g.active).SelectMany(g => g.components.OfType<Collider>())) {
			float near = 0, far = maxDistance;
			for (var i = 0; i < 3; i++) {
				float lo = (c.transform.position[i] - c.size[i] / 2 - ray.origin[i]) / ray.direction[i];
				float hi = (c.transform.position[i] + c.size[i] / 2 - ray.origin[i]) / ray.direction[i];
				near = Math.Max(near, Math.Min(lo, hi));
				far = Math.Min(far, Math.Max(lo, hi));
			}
			if (near <= far) {
				maxDistance = near;
				hit.collider = c;
			}
		}
		return hit.collider;
	}

	// Moves each body by its velocity; a moving body that touches a resting one tips it over once.
	internal static void Step() {
		var bodies = Engine.objects.Where(g => g.active).Select(g => g.rigidbody).Where(b => b).ToList();
		foreach (var b in bodies.Where(b => b.velocity.magnitude > 0)) {
			b.transform.position += b.velocity * Engine.step;
			foreach (var r in bodies.Where(r => r.velocity.magnitude == 0 && !r.tipped && Touch(b, r))) {
				r.transform.Rotate(90, 0, 0);
				r.tipped = true;
			}
		}
	}

	static bool Touch(Rigidbody a, Rigidbody b) {
		return a.gameObject.InChildren<Collider>().Any(x => b.gameObject.InChildren<Collider>().Any(y => {
			var d = x.transform.position - y.transform.position;
			var s = (x.size + y.size) * 0.5f;
			return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
		}));
	}
}

public class Camera : Component {
	public float fieldOfView = 60;

	public static Camera main {
		get { return Engine.objects.Where(g => g.active && g.tag == "MainCamera").SelectMany(g => g.components.OfType<Camera>()).FirstOrDefault(); }
	}

	// Perspective from the camera's transform; x and y in pixels from the screen's bottom left.
	public Ray ScreenPointToRay(Vector3 p) {
		var t = MathF.Tan(fieldOfView * MathF.PI / 360);
		var local = new Vector3((2 * p.x / Screen.width - 1) * t * Screen.width / Screen.height, (2 * p.y / Screen.height - 1) * t, 1);
		return new Ray(transform.position, (transform.rotation * local).normalized);
	}

	// The inverse of ScreenPointToRay; z is the depth in front of the camera.
	public Vector3 WorldToScreenPoint(Vector3 position) {
		var t = MathF.Tan(fieldOfView * MathF.PI / 360);
		var l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
		return new Vector3((l.x / l.z / t * Screen.height / Screen.width + 1) * Screen.width / 2, (l.y / l.z / t + 1) * Screen.height / 2, l.z);
	}
}

public class Texture : Object {}
public class Texture2D : Texture {}

public class Material : Object {
	public Texture mainTexture;
}

public class Renderer : Component {
	public Material material = new Material();

	internal override Component Copy() {
		var r = (Renderer)base.Copy();
		r.material = new Material { mainTexture = material.mainTexture };
		return r;
	}
}

public class SkinnedMeshRenderer : Renderer {
	public Transform[] bones;
}

public enum WrapMode { Once = 1 }

public class AnimationState {
	public string name;
	public float normalizedTime;
	public int layer;
	public WrapMode wrapMode;
	public bool enabled;
}

// Clips are known by name; a state is made the first time a clip is named.
public class Animation : Component, IEnumerable {
	Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

	public AnimationState this[string clip] {
		get {
			if (!states.TryGetValue(clip, out var s)) states[clip] = s = new AnimationState { name = clip };
			return s;
		}
	}

	public bool isPlaying { get { return states.Values.Any(s => s.enabled); } }

	public void Play(string clip) {
		Stop();
		this[clip].enabled = true;
	}

	public void CrossFade(string clip) { Play(clip); }
	public void Blend(string clip, float targetWeight, float fadeLength) { this[clip].enabled = true; }
	public void Stop() { foreach (var s in states.Values) s.enabled = false; }
	public IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }

	internal override Component Copy() {
		var a = (Animation)base.Copy();
		a.states = new Dictionary<string, AnimationState>();
		return a;
	}
}

public class AudioClip : Object {
	public float length;
}

public class AudioSource : Component {
	public AudioClip clip;
	float playedAt = float.NegativeInfinity;

	public bool isPlaying { get { return clip && Time.time - playedAt < clip.length; } }

	public void Play() {
		playedAt = Time.time;
		Engine.sounds.Add(clip.name);
	}

	public void PlayOneShot(AudioClip clip) { Engine.sounds.Add(clip.name); }
}

public static class Resources {
	// A Texture named after the file of that path, with any extension, under Resources/ beside the program.
	public static Object Load(string path, Type type) {
		var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
		var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
		return file == null ? null : new Texture2D { name = Path.GetFileNameWithoutExtension(file) };
	}
}

public class GUIStyle {}

public static class GUI {
	public static void DrawTexture(Rect position, Texture image) { Engine.drawn.Add((image.name, position)); }
	public static void Label(Rect position, string text, GUIStyle style) { Engine.drawn.Add((text, position)); }

	// True on the frame the mouse goes down inside it; GUI y runs down from the top.
	public static bool Button(Rect position, string text, GUIStyle style) {
		Engine.drawn.Add(("button", position));
		var m = Input.mousePosition;
		return Input.buttonDown && m.x >= position.x && m.x < position.x + position.width && Screen.height - m.y >= position.y && Screen.height - m.y < position.y + position.height;
	}
}

public enum KeyCode { Space = 32 }
public enum SendMessageOptions { DontRequireReceiver = 1 }

// Set by the host for each frame; the frame step clears what lasts one frame.
public static class Input {
	public static Vector3 mousePosition;
	public static readonly HashSet<string> keys = new HashSet<string>();
	public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
	public static bool button, buttonDown, buttonUp;

	public static bool GetKey(string name) { return keys.Contains(name); }
	public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	public static bool GetMouseButton(int b) { return b == 0 && button; }
	public static bool GetMouseButtonDown(int b) { return b == 0 && buttonDown; }
	public static bool GetMouseButtonUp(int b) { return b == 0 && buttonUp; }
}

public static class Screen {
	public static int width = 800, height = 350;
	public static bool showCursor = true;
}

public static class Time {
	public static float time { get; internal set; }
}

// The host's side: the running scene, the frame step, and what the last frame drew and played.
public static class Engine {
	public const float step = 0.02f;
	internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	public static readonly List<GameObject> objects = new List<GameObject>();
	public static readonly List<string> sounds = new List<string>();
	public static readonly List<(string what, Rect where)> drawn = new List<(string, Rect)>();
	static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
	static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

	// Takes a host-built object out of the running scene: its scripts don't run and Find doesn't see it.
	public static void Prefab(GameObject g) {
		objects.Remove(g);
		foreach (var t in g.transform.children) Prefab(t.gameObject);
	}

	public static void Reset() {
		objects.Clear();
		sounds.Clear();
		drawn.Clear();
		started.Clear();
		routines.Clear();
		Time.time = 0;
		Input.keys.Clear();
		Input.keysDown.Clear();
		Input.button = Input.buttonDown = Input.buttonUp = false;
	}

	public static void Frame() {
		for (var fresh = Scripts(); fresh.Count > 0; fresh = Scripts()) {
			foreach (var s in fresh) {
				started.Add(s);
				Call(s, "Start");
			}
		}
		Each("FixedUpdate");
		Safely(Physics.Step);
		Each("Update");
		foreach (var r in routines.ToList().Where(r => Time.time >= r.at)) {
			routines.Remove(r);
			if (!r.owner.destroyed) Safely(() => Run(r.owner, r.routine));
		}
		Each("LateUpdate");
		drawn.Clear();
		Each("OnGUI");
		Time.time += step;
		Input.keysDown.Clear();
		Input.buttonDown = Input.buttonUp = false;
	}

	static List<MonoBehaviour> Scripts(bool all = false) {
		return objects.Where(g => g.active).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(s => all || !started.Contains(s)).ToList();
	}

	static void Each(string method) {
		foreach (var s in Scripts(true).Where(s => !s.destroyed)) Call(s, method);
	}

	static void Call(MonoBehaviour s, string method) {
		var m = s.GetType().GetMethod(method, Any, Type.EmptyTypes);
		if (m != null) Safely(() => m.Invoke(s, null));
	}

	// An exception in a script is printed and the frame goes on, as Unity's console does.
	static void Safely(Action a) {
		try {
			a();
		} catch (Exception e) {
			Console.WriteLine(e is TargetInvocationException t ? t.InnerException : e);
		}
	}

	// Runs a coroutine up to its next yield; a WaitForSeconds resumes it once the time has passed.
	internal static void Run(MonoBehaviour owner, IEnumerator routine) {
		if (routine.MoveNext()) routines.Add((owner, routine, Time.time + ((WaitForSeconds)routine.Current).seconds));
	}
}
}
