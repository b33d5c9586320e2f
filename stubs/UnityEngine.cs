/*
 * Stands in for the Unity engine (UnityEngine), which can't be had here. It is not the engine: it
 * holds only the members that the scripts in src/ call, and does for them what the engine does.
 * Sound and drawing are not rebuilt: an AudioSource plays nothing and a sprite is only a name.
 * Host.cs beside it runs the scenes and frames.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		internal virtual bool Dead => false;

		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.Dead;
			bool bNull = b is null || b.Dead;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public override bool Equals(object other) => ReferenceEquals(this, other);

		public override int GetHashCode() => base.GetHashCode();

		public static T Instantiate<T>(T original) where T : Object {
			// This stub can copy only a GameObject: for a component the cast gives null and this
			// line throws. Unity's Instantiate copies any Object.
			Transform from = (original as GameObject).transform;
			return Instantiate(original, from.position, from.rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			return Host.Copy(original as GameObject, position, rotation) as T;
		}

		public static void Destroy(Object obj) {
			// Passing a component here adds null and destroys nothing, whereas Unity's Destroy
			// also removes a single component.
			Host.destroying.Add(obj as GameObject);
		}

		public static void DontDestroyOnLoad(Object target) {
			(target as GameObject).persistent = true;
		}
	}

	public class GameObject : Object {
		public Transform transform;
		internal bool activeSelf = true;
		internal bool destroyed;
		internal bool persistent;
		internal bool prefab;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		internal override bool Dead => destroyed;

		// Part of a loaded scene: not destroyed and not under a prefab.
		internal bool InScene => !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.InScene);

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component {
			return AddComponent(typeof(T)) as T;
		}

		internal Component AddComponent(System.Type type) {
			Component component = (Component)System.Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value) {
			// Only the flag changes here. Unlike Unity, activating an object calls no Awake or
			// OnEnable on its scripts.
			activeSelf = value;
		}

		public static GameObject Find(string name) {
			return Host.Scene().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		internal override bool Dead => gameObject.destroyed;

		public Transform transform => gameObject.transform;

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}
	}

	// Positions are kept as they are given: the stand-in composes no parent transforms.
	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal Transform parent;
		internal List<Transform> children = new List<Transform>();

		public void SetParent(Transform newParent, bool worldPositionStays) {
			parent?.children.Remove(this);
			parent = newParent;
			parent?.children.Add(this);
		}

		public void SetSiblingIndex(int index) {
			parent.children.Remove(this);
			parent.children.Insert(index, this);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Host.StartCoroutine(this, routine);
		}

		// The engine calls a script's Awake, Start and Update by name, private or not.
		internal void Call(string method) {
			MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			info?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

		public override string ToString() => System.FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
	}

	public struct Quaternion {
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString() => System.FormattableString.Invariant($"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})");
	}

	public class Sprite : Object {
	}

	public class AudioClip : Object {
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}

	public class TextMesh : Component {
		public string text;
	}

	// There is no sound device: Play and PlayOneShot play nothing.
	public class AudioSource : Behaviour {
		public AudioClip clip;

		public void Play() {
		}

		public void PlayOneShot(AudioClip clip) {
		}
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime;
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int Range(int min, int max) => random.Next(min, max);
	}

	public enum KeyCode { Escape }

	public static class Input {
		public static bool GetKeyDown(string name) => Host.down.Contains(name);

		public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLowerInvariant());
	}

	public static class Application {
		public static void Quit() {
			Host.quit = true;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			System.Console.WriteLine(message);
		}
	}

	public static class Mathf {
		public static float Clamp(float value, float min, float max) => System.Math.Clamp(value, min, max);

		public static float Max(params float[] values) => values.Max();
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
