/*
 * Part of the stand-in for the Unity engine: the engine's own side, which the example and the tests
 * drive in its place. Scenes are registered by name and built in code, frames are run with the
 * seconds given, keys are put down for the next frame, and Show lists what the active objects show.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine {

	public static class Host {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> destroying = new List<GameObject>();
		internal static HashSet<string> down = new HashSet<string>();
		internal static string loading;
		public static bool quit;
		static HashSet<string> next = new HashSet<string>();
		static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
		static List<Routine> routines = new List<Routine>();
		static double time;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public double resumeAt;
		}

		public static void Register(string scene, System.Action build) {
			scenes[scene] = build;
		}

		// An object outside any scene, for Instantiate to copy; its children are made under it.
		public static GameObject Prefab(string name) {
			return new GameObject(name) { prefab = true };
		}

		public static void Press(params string[] keys) {
			next.UnionWith(keys);
		}

		// Drops every object, even those kept across loads, as when the program starts anew.
		public static void Reset() {
			objects.ForEach(g => g.destroyed = true);
			objects.Clear();
			routines.Clear();
			next.Clear();
			loading = null;
			quit = false;
			Time.timeScale = 1;
		}

		// Drops every object but those given to DontDestroyOnLoad, builds the scene and wakes it.
		public static void Load(string scene) {
			objects.Where(g => !Root(g).persistent || !g.InScene).ToList().ForEach(g => g.destroyed = true);
			objects.RemoveAll(g => g.destroyed);
			scenes[scene]();
			Wake(Scene());
		}

		public static void Frame(float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			down = next;
			next = new HashSet<string>();
			foreach (MonoBehaviour b in Behaviours()) {
				if (!b.started && Live(b)) {
					b.started = true;
					b.Call("Start");
				}
			}
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.started && Live(b)) {
					b.Call("Update");
				}
			}
			foreach (Routine r in routines.ToList()) {
				if (r.owner.Dead) {
					routines.Remove(r);
				} else if (time >= r.resumeAt) {
					Step(r);
				}
			}
			foreach (GameObject g in destroying) {
				Tree(g).ForEach(part => part.destroyed = true);
			}
			destroying.Clear();
			objects.RemoveAll(g => g.destroyed);
			if (loading != null) {
				string scene = loading;
				loading = null;
				Load(scene);
			}
		}

		// The active components of a type, in the order their objects were made.
		public static T[] All<T>() {
			return Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		// Each active object under its parent, with its position and scale and what it shows.
		public static string Show() {
			StringBuilder text = new StringBuilder();
			foreach (GameObject g in Scene().Where(g => g.transform.parent == null)) {
				List(g, "", text);
			}
			return text.ToString();
		}

		internal static IEnumerable<GameObject> Scene() {
			return objects.Where(g => g.InScene).ToList();
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps) {
			Routine routine = new Routine { owner = owner, steps = steps };
			routines.Add(routine);
			Step(routine);
		}

		// Copies a prefab and its children into the scene, pointing every reference to a part of
		// the prefab at the same part of the copy.
		internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject root = Clone(original, null, copies);
			root.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component)) {
				foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					field.SetValue(pair.Value, Copied(field.GetValue(pair.Key), copies));
				}
			}
			root.transform.position = position;
			root.transform.rotation = rotation;
			Wake(copies.Values.OfType<GameObject>().ToList());
			return root;
		}

		static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> copies) {
			GameObject copy = new GameObject(original.name) { activeSelf = original.activeSelf };
			copy.transform.SetParent(parent, false);
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			foreach (Component c in original.components.Where(c => !(c is Transform))) {
				copies[c] = copy.AddComponent(c.GetType());
			}
			foreach (Transform child in original.transform.children) {
				Clone(child.gameObject, copy.transform, copies);
			}
			return copy;
		}

		static object Copied(object value, Dictionary<Object, Object> copies) {
			if (value is Object original && copies.TryGetValue(original, out Object copy)) {
				return copy;
			}
			if (value is System.Array array) {
				System.Array copied = (System.Array)array.Clone();
				for (int i = 0; i < copied.Length; i++) {
					copied.SetValue(Copied(copied.GetValue(i), copies), i);
				}
				return copied;
			}
			return value;
		}

		static void Wake(IEnumerable<GameObject> gameObjects) {
			foreach (GameObject g in gameObjects.Where(g => g.activeInHierarchy)) {
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList()) {
					b.awoken = true;
					b.Call("Awake");
				}
			}
		}

		// Runs a coroutine to its next yield; after a WaitForSeconds it waits that much scaled time.
		static void Step(Routine routine) {
			if (!routine.steps.MoveNext()) {
				routines.Remove(routine);
				return;
			}
			routine.resumeAt = time + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
		}

		static List<MonoBehaviour> Behaviours() {
			return Scene().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		static bool Live(MonoBehaviour b) {
			return b.enabled && b.gameObject.activeInHierarchy && !b.Dead;
		}

		static GameObject Root(GameObject g) {
			return g.transform.parent == null ? g : Root(g.transform.parent.gameObject);
		}

		static List<GameObject> Tree(GameObject g) {
			return g.transform.children.SelectMany(c => Tree(c.gameObject)).Append(g).ToList();
		}

		static void List(GameObject g, string indent, StringBuilder text) {
			if (!g.activeSelf) {
				return;
			}
			text.Append(indent + g.name + " at " + g.transform.position + " scale " + g.transform.localScale);
			foreach (Component c in g.components) {
				text.Append(Shown(c));
			}
			text.AppendLine();
			foreach (Transform child in g.transform.children) {
				List(child.gameObject, indent + "  ", text);
			}
		}

		static string Shown(Component c) {
			switch (c) {
				case Text t:
					return " text \"" + t.text?.Replace("\n", "\\n") + "\" " + t.color;
				case TextMesh t:
					return " text \"" + t.text?.Replace("\n", "\\n") + "\"";
				case SpriteRenderer s:
					return " sprite " + (s.sprite?.name ?? "none");
				case Image i when i.enabled:
					return " image " + (i.sprite?.name ?? "none") + " " + i.color;
				case Slider s:
					return System.FormattableString.Invariant($" slider {s.value:0.##}");
				case AudioSource a when a.enabled && a.clip != null:
					return " plays " + a.clip.name;
				default:
					return "";
			}
		}
	}
}
