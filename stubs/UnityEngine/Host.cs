// Stand-in for the Unity player's side of the engine, and the only members that are not Unity's: the
// list of scenes, one frame step, quit, making a prefab and the held keys.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		// Builders of the scenes that Application.LoadLevel loads, by index.
		public static readonly List<Action> scenes = new List<Action>();
		public static HashSet<string> keys = new HashSet<string>();
		internal static HashSet<string> before = new HashSet<string>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<float, Object>> doomed = new List<KeyValuePair<float, Object>>();
		internal static float time;
		internal static int load = -1;

		// An asset outside the scene: it never runs, and only the copies that Instantiate makes are in the scene.
		public static GameObject MakePrefab(string name) {
			return new GameObject(name) { asset = true };
		}

		// One frame: Start once, then FixedUpdate and Update on every behaviour of the active scene
		// objects; then destruction that is due and a level load.
		public static void Step() {
			List<GameObject> live = objects.Where(o => o.Live).ToList();
			foreach(MonoBehaviour b in Behaviours(live).Where(b => !b.started).ToList()){
				b.started = true;
				Send(b, "Start");
			}
			List<MonoBehaviour> running = Behaviours(live).Where(b => b.started).ToList();
			Send(running, "FixedUpdate");
			Send(running, "Update");
			time += Time.deltaTime;
			foreach(KeyValuePair<float, Object> due in doomed.Where(d => d.Key <= time + 0.001f).ToList()){
				doomed.Remove(due);
				Remove(due.Value);
			}
			if(load >= 0){
				int index = load;
				load = -1;
				foreach(GameObject o in objects.Where(o => o.transform.parent == null && !o.asset && !o.kept).ToList()){
					Remove(o);
				}
				scenes[index]();
			}
			before = new HashSet<string>(keys);
		}

		// Destroys everything, so OnDisable runs.
		public static void Quit() {
			foreach(GameObject o in objects.Where(o => o.transform.parent == null).ToList()){
				Remove(o);
			}
			doomed.Clear();
			load = -1;
		}

		internal static GameObject Spawn(GameObject copy) {
			copy.name += "(Clone)";
			Send(copy.Tree(), "Awake");
			return copy;
		}

		static IEnumerable<MonoBehaviour> Behaviours(IEnumerable<GameObject> list) {
			return list.SelectMany(o => o.components.OfType<MonoBehaviour>());
		}

		internal static void Send(IEnumerable<GameObject> tree, string message) {
			Send(Behaviours(tree.Where(o => o.Live)).ToList(), message);
		}

		static void Send(List<MonoBehaviour> list, string message) {
			foreach(MonoBehaviour b in list.Where(b => b.gameObject.Live)){
				Send(b, message);
			}
		}

		// Calls a message by name, private or public, as Unity does.
		internal static void Send(Component c, string message) {
			MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		static void Remove(Object obj) {
			if((object)obj == null || obj.destroyed){
				return;
			}
			GameObject g = obj as GameObject;
			if(g == null){
				Component c = (Component)obj;
				if(c is MonoBehaviour && c.gameObject.Live){
					Send(c, "OnDisable");
				}
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			Send(g.Tree(), "OnDisable");
			g.transform.Attach(null);
			foreach(GameObject o in g.Tree().ToList()){
				o.destroyed = true;
				o.components.ForEach(c => c.destroyed = true);
				objects.Remove(o);
			}
		}
	}
}
