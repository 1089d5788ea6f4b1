// A plain stand-in for the Unity engine: the members the scripts call, and the few Play needs to drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// Stands in for the Unity engine: Application.Frame advances time and input, then runs Start,
/// Update, due coroutines, component ticks and trigger checks in that order, and LoadLevel rebuilds
/// GameObject.all from a scene registered in Application.scenes.
/// </summary>
public struct Vector3
{
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
	public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
	public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
}

public struct Quaternion { }
public struct Ray { public Vector3 origin, direction; }
public struct RaycastHit { public Vector3 point; }
public class WaitForEndOfFrame { }
public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }

public static class Mathf { public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value)); }

public static class Random
{
	static System.Random random = new();
	// max left out, also where min > max
	public static int Range(int min, int max) => min <= max ? random.Next(min, max) : max + 1 + random.Next(min - max);
}

public static class Time { public static float deltaTime, timeScale = 1; }

public static class Input
{
	public static Vector3 mousePosition;
	static bool pressed, down;
	public static void Click() => pressed = true;
	public static bool GetMouseButtonDown(int button) => down && button == 0;
	internal static void Frame() { down = pressed; pressed = false; }
}

public static class Physics
{
	// it hits the floor plane y = 0 only
	public static bool Raycast(Ray ray, out RaycastHit hit)
	{
		hit = new RaycastHit { point = ray.origin + ray.direction * (-ray.origin.y / ray.direction.y) };
		return ray.direction.y < 0 && ray.origin.y >= 0;
	}
}

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

public static class Application
{
	// the scenes in the build; Play fills it
	public static Dictionary<string, Action> scenes = new();
	public static string loadedLevelName;
	public static bool quit;
	static float now;
	static List<(MonoBehaviour owner, IEnumerator routine, float due)> jobs = new();
	static HashSet<object> woken = new(), started = new(), contacts = new();

	public static void Quit() => quit = true;

	public static void LoadLevel(string name)
	{
		GameObject.all.Clear();
		jobs.Clear();
		scenes[name]();
		loadedLevelName = name;
		GameObject.all.ToList().ForEach(Wake);
	}

	internal static void Wake(GameObject g)
	{
		if (g.activeInHierarchy)
			foreach (var m in g.components.OfType<MonoBehaviour>().Where(woken.Add))
				m.Call("Awake");
	}

	static GameObject[] Active() => GameObject.all.Where(g => g.activeInHierarchy).ToArray();

	static MonoBehaviour[] Behaviours() => Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.enabled).ToArray();

	// runs a coroutine to its next yield; an Invoke has no owner, so goes on while that is inactive
	internal static void Step(MonoBehaviour owner, IEnumerator routine)
	{
		if (routine.MoveNext())
			jobs.Add((owner, routine, now + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
	}

	public static void Frame(float seconds)
	{
		Time.deltaTime = seconds * Time.timeScale;
		now += Time.deltaTime;
		Input.Frame();
		var ready = jobs.Where(j => now >= j.due).ToArray();
		foreach (var m in Behaviours().Where(started.Add))
			m.Call("Start");
		foreach (var m in Behaviours())
			m.Call("Update");
		jobs.RemoveAll(j => j.owner?.gameObject.activeInHierarchy == false);
		foreach (var j in ready.Where(jobs.Remove))
			Step(j.owner, j.routine);
		foreach (var c in Active().SelectMany(g => g.components))
			c.Tick(Time.deltaTime);
		var colliders = Active().Select(g => g.components.OfType<Collider>().FirstOrDefault(c => c.enabled)).Where(c => c != null).ToArray();
		HashSet<object> touching = new();
		foreach (var a in colliders)
			foreach (var b in colliders.SkipWhile(c => c != a).Skip(1))
				if ((a.transform.position - b.transform.position).magnitude < a.radius + b.radius && touching.Add((a, b)) && !contacts.Contains((a, b)))
				{
					// Only OnTriggerEnter is sent, after Update and coroutines, unlike Unity,
					// which also sends OnTriggerStay and OnTriggerExit from its physics step
					// before Update.
					a.gameObject.Send("OnTriggerEnter", b);
					b.gameObject.Send("OnTriggerEnter", a);
				}
		contacts = touching;
	}
}

public class Object
{
	public string name;

	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
	{
		// Only a GameObject can be cloned and the rotation is ignored, unlike Unity, which clones
		// any Object and applies the rotation.
		var o = (GameObject)original;
		var g = new GameObject(o.name, o.components.Skip(1).Select(c => (Component)c.MemberwiseClone()).ToArray()) { tag = o.tag };
		g.transform.position = position;
		g.SetActive(o.activeInHierarchy);
		return g;
	}
}

public class GameObject : Object
{
	// the scene's objects; LoadLevel wakes them once all are made
	public static List<GameObject> all = new();
	public List<Component> components = new();
	public readonly Transform transform = new Transform();
	public string tag = "Untagged";

	public GameObject(string name, params Component[] components)
	{
		this.name = name;
		this.components.AddRange(components.Prepend(transform));
		this.components.ForEach(c => c.gameObject = this);
		all.Add(this);
	}

	public GameObject gameObject => this;
	public bool activeInHierarchy { get; private set; } = true;

	public void SetActive(bool value)
	{
		activeInHierarchy = value;
		Application.Wake(this);
	}

	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

	/// <summary>
	/// An undefined tag just gives an empty array here, unlike Unity, which throws.
	/// </summary>
	public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

	internal void Send(string method, params object[] args) => components.OfType<MonoBehaviour>().ToList().ForEach(m => m.Call(method, args));
}

public class Component : Object
{
	public GameObject gameObject;
	public bool enabled = true;
	public Transform transform => gameObject.transform;
	public T GetComponent<T>() => gameObject.GetComponent<T>();
	internal virtual void Tick(float seconds) { }
}

// no parents; of rotation only forward is kept
public class Transform : Component
{
	public Vector3 position, forward = new Vector3(0, 0, 1);
	public Vector3 localPosition => position;
	public Quaternion localRotation => default;
	public void LookAt(Vector3 target) => forward = (target - position) * (1 / (target - position).magnitude);
}

public class MonoBehaviour : Component
{
	// no child objects here: the object's own
	public T GetComponentInChildren<T>() => GetComponent<T>();
	int cancels;
	public void Invoke(string method, float delay) => Application.Step(null, Later(method, delay, cancels));
	public void CancelInvoke() => cancels++;
	public void StartCoroutine(string method) => StartCoroutine((IEnumerator)Call(method));
	public void StartCoroutine(IEnumerator routine) => Application.Step(this, routine);

	IEnumerator Later(string method, float delay, int cancelsThen)
	{
		yield return new WaitForSeconds(delay);
		if (cancelsThen == cancels)
			Call(method);
	}

	// as in Unity, an exception is logged and the game goes on
	internal object Call(string method, params object[] args)
	{
		try { return GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args); }
		catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException.Message); return null; }
	}
}

public class Rigidbody : Component
{
	public Vector3 velocity;
	public bool freezeRotation;
	// Unity's default force mode over one fixed step of 0.02 s, mass 1
	public void AddForce(Vector3 force) => velocity += force * 0.02f;
	public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
	// rotation is not modelled
	public void AddTorque(float x, float y, float z) { }
	/// <summary>
	/// No gravity is applied, unlike a Unity Rigidbody, which uses gravity by default.
	/// </summary>
	internal override void Tick(float seconds) => transform.position += velocity * seconds;
}

// a trigger sphere of the radius
public class Collider : Component { public float radius = 0.5f; }
public class CapsuleCollider : Collider { public float height = 2; }
public class BoxCollider : Collider { }
public class Canvas : Component { }

// there is no sound device
public class AudioSource : Component { public void Play() { } }

public class Camera : Component
{
	public static Camera main;
	/// <summary>
	/// main is the last Camera made, unlike Unity, where it is the first enabled camera tagged
	/// MainCamera.
	/// </summary>
	public Camera() => main = this;
	/// <summary>
	/// The ray starts at the camera shifted by the screen point and runs along forward, unlike
	/// Unity, which projects the pixel through the camera's view.
	/// </summary>
	public Ray ScreenPointToRay(Vector3 point) => new Ray { origin = transform.position + new Vector3(point.x, point.y, 0), direction = transform.forward };
}

// its own state: "Base.Idle", or a triggered clip for length seconds
public class Animator : Component
{
	public float length = 1;
	string state = "Base.Idle";
	float left;

	public Animator GetCurrentAnimatorStateInfo(int layer) => this;
	public bool IsName(string name) => name == state;

	public void SetTrigger(string name)
	{
		state = "Base." + name;
		left = length;
	}

	internal override void Tick(float seconds) => state = (left -= seconds) > 0 ? state : "Base.Idle";
}
