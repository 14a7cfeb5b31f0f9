// Stand-in for Unity 4's engine: objects, components, game objects and the transform hierarchy,
// with only the members that the game's scripts, the start and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		// Unity's overloaded ==: a destroyed object equals null.
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return base.Equals(other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Only a GameObject can be copied in this stub; Unity also takes a component, copying its
		/// game object and returning the matching component.
		/// </summary>
		public static Object Instantiate(Object original) {
			return Host.Spawn(((GameObject)original).Copy());
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = ((GameObject)original).Copy();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return Host.Spawn(copy);
		}
		public static void Destroy(Object obj, float t = 0) {
			Host.doomed.Add(new KeyValuePair<float, Object>(Host.time + t, obj));
		}
		/// <summary>
		/// A component here fails the cast, while Unity keeps its game object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) {
			((GameObject)target).kept = true;
		}
		public static T[] FindObjectsOfType<T>() where T : Component {
			return Host.objects.Where(o => o.Live).SelectMany(o => o.components.OfType<T>()).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		internal bool active = true, asset, kept;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Host.objects.Add(this);
		}

		public Transform transform { get; private set; }
		public bool activeSelf { get { return active; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		// In the scene (its root is no prefab) and active down from its root.
		internal bool Live {
			get {
				Transform t = transform;
				while(t.gameObject.active && t.parent != null){
					t = t.parent;
				}
				return t.gameObject.active && !t.gameObject.asset && !destroyed;
			}
		}

		internal IEnumerable<GameObject> Tree() {
			return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
		}

		/// <summary>
		/// Turning an object on sends nothing here; Unity sends OnEnable.
		/// </summary>
		public void SetActive(bool value) {
			if(active && !value && Live){
				Host.Send(Tree(), "OnDisable");
			}
			active = value;
		}

		public static GameObject Find(string name) {
			return Host.objects.FirstOrDefault(o => o.Live && o.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Host.objects.Where(o => o.Live && o.tag == tag).ToArray();
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Only Awake is sent here, not OnEnable as in Unity.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			if(Live){
				Host.Send(component, "Awake");
			}
			return component;
		}

		// The copy that Instantiate makes: children, and each component given the original's public fields.
		internal GameObject Copy() {
			// Only public fields are copied and references stay on the originals; Unity copies
			// serialized fields, private ones included, and points references inside the copied
			// hierarchy at the copies.
			GameObject copy = new GameObject(name) { tag = tag, active = active };
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach(Component c in components){
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = copy;
				foreach(FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)){
					f.SetValue(n, f.GetValue(c));
				}
				copy.components.Add(n);
			}
			foreach(Transform child in transform.children){
				child.gameObject.Copy().transform.Attach(copy.transform);
			}
			return copy;
		}
	}

	public class Transform : Component, IEnumerable {
		Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		// Setting the parent keeps the world position and rotation.
		public Transform parent {
			get { return parentT; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				Attach(value);
				position = p;
				rotation = r;
			}
		}

		internal void Attach(Transform value) {
			parentT?.children.Remove(this);
			parentT = value;
			value?.children.Add(this);
		}

		public int childCount { get { return children.Count; } }

		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}

		public Vector3 lossyScale {
			get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition); }
			set { localPosition = parent == null ? value : (Quaternion.Inverse(parent.rotation) * (value - parent.position)).Over(parent.lossyScale); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}
	}
}
