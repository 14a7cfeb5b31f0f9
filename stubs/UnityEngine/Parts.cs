// Stand-in for Unity 4's physics, rendering, audio, input and scene loading, with only the members
// that the game's scripts, the start and the tests call. Nothing is drawn and no sound is made: the
// speaker prints the name of the clip that plays.
using System;
using System.Linq;

namespace UnityEngine {
	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction * (1 / direction.magnitude);
		}
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public class Collider : Component {
	}

	// The unit cube of its transform.
	public class BoxCollider : Collider {
	}

	public static class Physics {
		// The nearest box hit within distance, among active scene objects.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			foreach(GameObject o in Host.objects.Where(o => o.Live)){
				BoxCollider box = o.GetComponent<BoxCollider>();
				if(box == null){
					continue;
				}
				Quaternion inverse = Quaternion.Inverse(o.transform.rotation);
				Vector3 scale = o.transform.lossyScale;
				float[] p = Axes((inverse * (ray.origin - o.transform.position)).Over(scale)), d = Axes((inverse * ray.direction).Over(scale));
				float near = 0, far = distance;
				for(int i = 0; i < 3; i++){
					if(d[i] == 0){
						far = Math.Abs(p[i]) > 0.5f ? -1 : far;
					}else{
						float t1 = (-0.5f - p[i]) / d[i], t2 = (0.5f - p[i]) / d[i];
						near = Math.Max(near, Math.Min(t1, t2));
						far = Math.Min(far, Math.Max(t1, t2));
					}
				}
				if(near <= far){
					distance = near;
					hitInfo.collider = box;
				}
			}
			return (object)hitInfo.collider != null;
		}

		static float[] Axes(Vector3 v) {
			return new[] { v.x, v.y, v.z };
		}
	}

	public class Material : Object {
		public Color color = new Color(1, 1, 1, 1);
	}

	// Each renderer has a material of its own.
	public class Renderer : Component {
		Material own;

		public Material material { get { return own ?? (own = new Material()); } }
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public AudioClip clip;

		public void Play() {
			Console.WriteLine("sound: " + clip.name);
		}
	}

	// Reads the keys that the host holds: left, right, up, down, Fire1, Fire2.
	public static class Input {
		public static float GetAxisRaw(string axisName) {
			bool horizontal = axisName == "Horizontal";
			return (Host.keys.Contains(horizontal ? "right" : "up") ? 1 : 0) - (Host.keys.Contains(horizontal ? "left" : "down") ? 1 : 0);
		}

		public static bool GetButton(string buttonName) {
			return Host.keys.Contains(buttonName);
		}

		public static bool anyKeyDown { get { return Host.keys.Any(k => !Host.before.Contains(k)); } }
	}

	public static class Application {
		// Takes effect at the end of the frame.
		public static void LoadLevel(int index) {
			Host.load = index;
		}
	}
}
