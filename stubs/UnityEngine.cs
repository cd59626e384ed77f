// Stand-in for the parts of the Unity engine that the scripts in src/ call: objects and components,
// the player loop, transforms and their math, PlayerPrefs and the few components the scripts use.
// The engine itself (scenes, rendering, physics, sound) is not rebuilt; the host drives it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {
	/// <summary>
	/// Object has no == overload here, so a destroyed object or component does not compare equal to
	/// null. In Unity it does.
	/// </summary>
	public class Object {
		/// <summary>Copies a prefab with its children and components; fields that point inside the original point to the copy's parts.</summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<object, object> map = new();
			GameObject copy = Copy(original, null, map);
			foreach (Component c in map.Values.OfType<Component>())
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					object v = f.GetValue(c);
					if (v is Object[] a) {
						a = (Object[])a.Clone();
						for (int i = 0; i < a.Length; i++) if (a[i] != null && map.TryGetValue(a[i], out object m)) a[i] = (Object)m;
						f.SetValue(c, a);
					} else if (v != null && map.TryGetValue(v, out object m)) f.SetValue(c, m);
				}
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
		static GameObject Copy(GameObject g, Transform parent, Dictionary<object, object> map)
		{
			var c = new GameObject(g.name) { tag = g.tag, activeSelf = g.activeSelf };
			map[g] = c;
			map[g.transform] = c.transform;
			if (parent != null) c.transform.parent = parent;
			c.transform.localPosition = g.transform.localPosition;
			c.transform.localRotation = g.transform.localRotation;
			foreach (Component k in g.components.Skip(1)) {
				var n = (Component)k.MemberwiseClone();
				n.gameObject = c;
				c.components.Add(n);
				map[k] = n;
			}
			foreach (Transform t in g.transform.kids) Copy(t.gameObject, c.transform, map);
			return c;
		}
		/// <summary>
		/// Removal happens at once in this stub. Unity's Destroy waits until the end of the current
		/// frame. Destroying a component here also sends it no OnDestroy.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is Component c) { c.gameObject.components.Remove(c); return; }
			var g = (GameObject)o;
			(g.transform.parent?.kids ?? Application.roots).Remove(g.transform);
			Gone(g);
		}
		static void Gone(GameObject g)
		{
			g.destroyed = true;
			foreach (Behaviour b in g.components.OfType<Behaviour>().Where(b => b.awoken)) b.Send("OnDestroy");
			foreach (Transform t in g.transform.kids) Gone(t.gameObject);
		}
		public static T[] FindObjectsOfType<T>() => Application.Shown().SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public class GameObject : Object {
		public string name, tag = "Untagged";
		public bool activeSelf = true;
		internal bool destroyed;
		public readonly Transform transform;
		internal List<Component> components = new();
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Application.roots.Add(transform);
		}
		public void SetActive(bool value) { activeSelf = value; }
		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
		/// <summary>This object's component or its children's, shown or hidden.</summary>
		public T GetComponentInChildren<T>() where T : class => GetComponent<T>() ?? transform.kids.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public static GameObject Find(string name) => Application.Shown().FirstOrDefault(g => g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => Application.Shown().FirstOrDefault(g => g.tag == tag);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
		internal bool awoken, started;
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
		/// <summary>Calls a message such as Update by name, public or not, as the engine does.</summary>
		internal void Send(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
	}

	public class MonoBehaviour : Behaviour {
		public void Invoke(string method, float time) { Application.pending.Add((this, method, Time.time + time)); }
		public void CancelInvoke(string method) { Application.pending.RemoveAll(p => p.b == this && p.method == method); }
	}

	public static class Time {
		public static float deltaTime, time;
	}

	public static class Application {
		internal static List<Transform> roots = new();
		internal static List<(MonoBehaviour b, string method, float due)> pending = new();
		public static Action<string> sceneLoader;

		internal static IEnumerable<GameObject> Shown() => roots.ToList().SelectMany(Shown);
		static IEnumerable<GameObject> Shown(Transform t) => t.gameObject.activeSelf ? t.kids.ToList().SelectMany(Shown).Prepend(t.gameObject) : Enumerable.Empty<GameObject>();

		/// <summary>One frame of the player loop: Awake, Start, Update, then the Invokes that are due.</summary>
		public static void Frame(float deltaTime)
		{
			// Only Awake, Start, Update, due Invokes, OnDestroy and OnApplicationQuit are ever
			// sent. Unlike Unity, there is no OnEnable, OnDisable, FixedUpdate or LateUpdate, and
			// changing SetActive or enabled sends nothing.
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Behaviour[] all = Object.FindObjectsOfType<Behaviour>();
			foreach (Behaviour b in all.Where(b => !b.awoken)) { b.awoken = true; b.Send("Awake"); }
			foreach (Behaviour b in all.Where(b => !b.started && b.isActiveAndEnabled)) { b.started = true; b.Send("Start"); }
			foreach (Behaviour b in all.Where(b => b.isActiveAndEnabled)) b.Send("Update");
			while (pending.Where(p => p.due <= Time.time).OrderBy(p => p.due).FirstOrDefault() is { b: not null } first) {
				pending.Remove(first);
				if (!first.b.gameObject.destroyed) first.b.Send(first.method);
			}
		}
		/// <summary>Leaves the current scene, whose scripts get OnDestroy, and has the host build the named one.</summary>
		public static void LoadLevel(string name)
		{
			Console.WriteLine("LoadLevel: " + name);
			// The old scene is destroyed and the new one built within this call. Unity finishes a
			// LoadLevel in the next frame.
			foreach (Transform t in roots.ToList()) Object.Destroy(t.gameObject);
			sceneLoader?.Invoke(name);
		}
		public static void Quit()
		{
			foreach (Behaviour b in Object.FindObjectsOfType<Behaviour>()) b.Send("OnApplicationQuit");
		}
		/// <summary>No browser here: prints the address.</summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public class Transform : Component {
		Transform p;
		internal List<Transform> kids = new();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 position {
			get => p == null ? localPosition : p.position + (Vector3)N.Vector3.Transform(localPosition, p.rotation);
			set => localPosition = p == null ? value : N.Vector3.Transform(value - p.position, N.Quaternion.Inverse(p.rotation));
		}
		public Quaternion rotation {
			get => p == null ? localRotation : p.rotation * localRotation;
			set => localRotation = p == null ? value : N.Quaternion.Inverse(p.rotation) * (N.Quaternion)value;
		}
		public Transform parent {
			get => p;
			set {
				Vector3 v = position;
				Quaternion q = rotation;
				(p?.kids ?? Application.roots).Remove(this);
				p = value;
				(p?.kids ?? Application.roots).Add(this);
				position = v;
				rotation = q;
			}
		}
		public Vector3 forward => N.Vector3.Transform(N.Vector3.UnitZ, rotation);
		public Transform GetChild(int index) => kids[index];
		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static implicit operator N.Vector3(Vector3 v) => new(v.x, v.y, v.z);
		public static implicit operator Vector3(N.Vector3 v) => new(v.X, v.Y, v.Z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => (N.Vector3)a + (N.Vector3)b;
		public static Vector3 operator -(Vector3 a, Vector3 b) => (N.Vector3)a - (N.Vector3)b;
		public static Vector3 operator *(Vector3 a, float d) => (N.Vector3)a * d;
		public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a, b);
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float d = Distance(current, target);
			return d <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / d);
		}
	}

	/// <summary>Unity's axes: y up, z forward; Euler angles in degrees, applied z, then x, then y.</summary>
	public struct Quaternion {
		public float x, y, z, w;
		const float deg = MathF.PI / 180f;
		public static Quaternion identity => N.Quaternion.Identity;
		public static implicit operator N.Quaternion(Quaternion q) => new(q.x, q.y, q.z, q.w);
		public static implicit operator Quaternion(N.Quaternion q) => new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W };
		public static Quaternion operator *(Quaternion a, Quaternion b) => (N.Quaternion)a * (N.Quaternion)b;
		public static Quaternion Euler(float x, float y, float z) => N.Quaternion.CreateFromYawPitchRoll(y * deg, x * deg, z * deg);
		public static Quaternion LookRotation(Vector3 forward) => forward.x == 0 && forward.y == 0 && forward.z == 0 ? identity
			: Euler(MathF.Atan2(-forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z)) / deg, MathF.Atan2(forward.x, forward.z) / deg, 0);
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => N.Quaternion.Slerp(a, b, Math.Clamp(t, 0, 1));
		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
		{
			float angle = MathF.Acos(MathF.Min(MathF.Abs(N.Quaternion.Dot(from, to)), 1)) * 2 / deg;
			return angle <= maxDegreesDelta ? to : N.Quaternion.Slerp(from, to, maxDegreesDelta / angle);
		}
	}

	/// <summary>Keys and values kept in a plain text file (PLAYERPREFS names it; by default one beside the program), read again when it changes.</summary>
	public static class PlayerPrefs {
		public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
		static Dictionary<string, string> keys;
		static DateTime stamp;
		static Dictionary<string, string> Keys {
			get {
				DateTime written = File.GetLastWriteTimeUtc(path);
				if (keys == null || stamp != written) {
					stamp = written;
					keys = File.Exists(path) ? File.ReadLines(path).Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]) : new();
				}
				return keys;
			}
		}
		static void Set(string key, string value)
		{
			Keys[key] = value;
			File.WriteAllLines(path, keys.Select(p => p.Key + "=" + p.Value));
		}
		public static int GetInt(string key) => Keys.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;
		public static float GetFloat(string key) => Keys.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0;
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void DeleteAll() { Keys.Clear(); File.Delete(path); }
	}

	public static class Random {
		static readonly System.Random random = new();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public class Animator : Behaviour {
		public string state;
		float time;
		readonly Dictionary<string, (string next, float after)> transitions = new();
		/// <summary>Has a state move on to the next one after some seconds, as a controller's transition would.</summary>
		public void SetTransition(string from, string next, float after) { transitions[from] = (next, after); }
		public void Play(string stateName) { state = stateName; time = 0; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { name = state };
		void Update()
		{
			time += Time.deltaTime;
			if (state != null && transitions.TryGetValue(state, out var t) && time >= t.after) Play(t.next);
		}
	}
	public struct AnimatorStateInfo {
		internal string name;
		public bool IsName(string stateName) => name == stateName;
	}

	public class AudioClip : Object { }
	public class AudioSource : Behaviour {
		public AudioClip clip;
		bool playing;
		public bool isPlaying => playing && enabled;
		/// <summary>
		/// Playback never ends on its own here, as no clip has a length: isPlaying stays true while
		/// the source is enabled. In Unity, a clip that does not loop stops at its end.
		/// </summary>
		public void Play() { playing = enabled; }
	}

	public enum ForceMode { Impulse }
	/// <summary>No physics simulation: only the flags and the velocity an impulse gives.</summary>
	public class Rigidbody : Component {
		public bool useGravity = true, freezeRotation;
		public Vector3 velocity;
		public void AddForce(float x, float y, float z, ForceMode mode) { velocity += new Vector3(x, y, z); }
	}
	public class CapsuleCollider : Component {
		public bool enabled = true;
	}
	public class ParticleSystem : Component {
		public int particleCount;
		/// <summary>
		/// Emit only adds to the count, which never falls here. In Unity, particles die after their
		/// lifetime.
		/// </summary>
		public void Emit(int count) { particleCount += count; }
	}
}
