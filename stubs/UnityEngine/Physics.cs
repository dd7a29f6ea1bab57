// Stand-in for the Unity engine: plain physics on axis-aligned boxes (colliders, character controller, rays, trigger and collision messages). No rigid-body simulation.
using System.Collections.Generic;

namespace UnityEngine {
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public abstract class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		/// <summary>
		/// Only a Rigidbody on the same object counts here, while Unity also returns one on a
		/// parent object.
		/// </summary>
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }

		/// <summary>Half the size of the box, unscaled.</summary>
		internal abstract Vector3 HalfSize();
		internal virtual Vector3 Center() { return center; }

		/// <summary>The world box, min and max, with the centre at position; rotation is left out.</summary>
		internal bool Bounds(Vector3 position, out Vector3 min, out Vector3 max) {
			Vector3 s = transform.lossyScale, h = HalfSize();
			h = new Vector3(Mathf.Abs(h.x * s.x), Mathf.Abs(h.y * s.y), Mathf.Abs(h.z * s.z));
			Vector3 c = position + transform.rotation * Vector3.Scale(s, Center());
			min = c - h;
			max = c + h;
			return h != Vector3.zero;
		}
		internal bool Bounds(out Vector3 min, out Vector3 max) { return Bounds(transform.position, out min, out max); }
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
		internal override Vector3 HalfSize() { return size / 2; }
	}

	public class CapsuleCollider : Collider {
		public float radius = 0.5f, height = 2;
		/// <summary>
		/// The capsule acts as its bounding box here, so its corners collide where the rounded
		/// capsule in Unity would not.
		/// </summary>
		internal override Vector3 HalfSize() { return new Vector3(radius, Mathf.Max(height / 2, radius), radius); }
	}

	public class MeshCollider : Collider {
		public Mesh sharedMesh;
		/// <summary>
		/// The whole mesh acts as one bounding box here, while Unity collides with the mesh's
		/// actual triangles.
		/// </summary>
		internal override Vector3 HalfSize() {
			return sharedMesh == null ? Vector3.zero : (sharedMesh.max - sharedMesh.min) / 2;
		}
		internal override Vector3 Center() { return sharedMesh == null ? Vector3.zero : (sharedMesh.min + sharedMesh.max) / 2; }
	}

	public class CharacterController : CapsuleCollider {
		public bool isGrounded { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }

		/// <summary>Moves along x, then z, then y, stopping on the non-trigger colliders outside its own hierarchy; isGrounded tells whether the last, downward step stopped on one.</summary>
		public CollisionFlags Move(Vector3 motion) {
			if (!enabled) return CollisionFlags.None;
			CollisionFlags flags = CollisionFlags.None;
			Vector3 pos = transform.position;
			foreach (int axis in new[] { 0, 2, 1 }) {
				float delta = motion[axis];
				if (delta == 0) continue;
				Vector3 min, max, target = pos;
				target[axis] += delta;
				Bounds(pos, out min, out max);
				foreach (Collider other in Physics.Colliders()) {
					Vector3 omin, omax, tmin, tmax;
					if (other.isTrigger || other.transform.root == transform.root || Physics.Ignored(this, other)) continue;
					if (!other.Bounds(out omin, out omax) || Physics.Overlap(min, max, omin, omax)) continue;
					// The box swept from here to the target, so a fast move can't pass through
					Bounds(target, out tmin, out tmax);
					tmin[axis] = Mathf.Min(tmin[axis], min[axis]);
					tmax[axis] = Mathf.Max(tmax[axis], max[axis]);
					if (!Physics.Overlap(tmin, tmax, omin, omax)) continue;
					float stop = pos[axis] + (delta > 0 ? omin[axis] - max[axis] : omax[axis] - min[axis]);
					target[axis] = delta > 0 ? Mathf.Min(target[axis], stop) : Mathf.Max(target[axis], stop);
					flags |= axis != 1 ? CollisionFlags.Sides : delta > 0 ? CollisionFlags.Above : CollisionFlags.Below;
				}
				pos = target;
			}
			transform.position = pos;
			isGrounded = (flags & CollisionFlags.Below) != 0;
			collisionFlags = flags;
			return flags;
		}
	}

	public class Rigidbody : Component {
		public bool useGravity = true, isKinematic;
		public float mass = 1, sleepVelocity, sleepAngularVelocity;
		public Vector3 velocity;
		bool sleeping;
		public void Sleep() { sleeping = true; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }
		/// <summary>Gives the body the velocity of one physics step of the force, pushing away from the point and fading to nothing at radius.</summary>
		public void AddExplosionForce(float force, Vector3 position, float radius) {
			Vector3 away = transform.position - position;
			// A radius of zero gives no push here, while Unity then applies the full force at any
			// distance.
			if (away.magnitude > radius) return;
			velocity += away.normalized * force * (1 - away.magnitude / radius) / mass * 0.02f;
			sleeping = false;
		}
	}

	/// <summary>
	/// An empty body that holds nothing together, unlike the Unity joint, which binds two
	/// rigidbodies.
	/// </summary>
	public class FixedJoint : Component {
	}

	public struct RaycastHit {
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
	}

	public struct ContactPoint {
		public Vector3 point { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	public class Collision {
		public Collider collider { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public static class LayerMask {
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		/// <summary>The layer of a built-in name, -1 for any other.</summary>
		public static int NameToLayer(string name) { return name == "" ? -1 : System.Array.IndexOf(builtIn, name); }
	}

	public static class Physics {
		public const int DefaultRaycastLayers = ~(1 << 2);
		static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() { ignored.Clear(); touching.Clear(); }

		internal static List<Collider> Colliders() {
			List<Collider> all = new List<Collider>();
			foreach (GameObject g in Engine.objects) {
				foreach (Component c in g.components) {
					if (c is Collider && ((Collider)c).enabled && !c.destroyed) all.Add((Collider)c);
				}
			}
			return all;
		}

		internal static bool Ignored(Collider a, Collider b) { return ignored.Contains((a, b)) || ignored.Contains((b, a)); }

		internal static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax) {
			return amin.x < bmax.x && amax.x > bmin.x && amin.y < bmax.y && amax.y > bmin.y && amin.z < bmax.z && amax.z > bmin.z;
		}

		public static void IgnoreCollision(Collider a, Collider b) { ignored.Add((a, b)); }

		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			RaycastHit hit;
			return Raycast(ray, out hit, maxDistance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			return Raycast(new Ray(origin, direction), maxDistance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}
		/// <summary>The nearest collider of the mask along the ray; one the ray starts inside is not hit.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			return Cast(ray.origin, Vector3.zero, ray.direction, out hitInfo, maxDistance, layerMask);
		}
		/// <summary>Sweeps the box around the capsule along direction.</summary>
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			Vector3 half = new Vector3(Mathf.Abs(point1.x - point2.x), Mathf.Abs(point1.y - point2.y), Mathf.Abs(point1.z - point2.z)) / 2 + Vector3.one * radius;
			return Cast((point1 + point2) / 2, half, direction.normalized, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		static bool Cast(Vector3 origin, Vector3 half, Vector3 dir, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			float best = maxDistance;
			foreach (Collider c in Colliders()) {
				Vector3 min, max;
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Bounds(out min, out max)) continue;
				min -= half;
				max += half;
				if (Overlap(origin, origin, min, max)) continue;
				float near = 0, far = float.MaxValue;
				bool missed = false;
				for (int i = 0; i < 3 && !missed; i++) {
					if (Mathf.Abs(dir[i]) < 1e-8f) {
						missed = origin[i] < min[i] || origin[i] > max[i];
						continue;
					}
					float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
					near = Mathf.Max(near, Mathf.Min(t1, t2));
					far = Mathf.Min(far, Mathf.Max(t1, t2));
					missed = near > far;
				}
				if (!missed && near <= best) {
					best = near;
					hitInfo = new RaycastHit { collider = c, distance = near, point = origin + dir * near };
				}
			}
			return hitInfo.collider != null;
		}

		/// <summary>Sends OnTriggerEnter and OnTriggerStay for overlapping triggers, and OnCollisionEnter when two solid colliders, one with a Rigidbody, start to overlap.</summary>
		internal static void Simulate() {
			List<Collider> all = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					Vector3 amin, amax, bmin, bmax;
					if (a.gameObject == b.gameObject || Ignored(a, b) || !a.Bounds(out amin, out amax) || !b.Bounds(out bmin, out bmax) || !Overlap(amin, amax, bmin, bmax)) continue;
					now.Add((a, b));
					bool entered = !touching.Contains((a, b));
					// Triggers fire here without any Rigidbody, while Unity sends trigger messages
					// only when one of the pair has one. OnTriggerExit, OnCollisionStay and
					// OnCollisionExit are never sent.
					if (a.isTrigger || b.isTrigger) {
						if (entered) {
							Message(a, "OnTriggerEnter", b);
							Message(b, "OnTriggerEnter", a);
						}
						Message(a, "OnTriggerStay", b);
						Message(b, "OnTriggerStay", a);
					} else if (entered && (a.attachedRigidbody != null || b.attachedRigidbody != null)) {
						Vector3 point = (new Vector3(Mathf.Max(amin.x, bmin.x), Mathf.Max(amin.y, bmin.y), Mathf.Max(amin.z, bmin.z))
							+ new Vector3(Mathf.Min(amax.x, bmax.x), Mathf.Min(amax.y, bmax.y), Mathf.Min(amax.z, bmax.z))) / 2;
						Message(a, "OnCollisionEnter", new Collision { collider = b, contacts = new[] { new ContactPoint { point = point, otherCollider = b } } });
						Message(b, "OnCollisionEnter", new Collision { collider = a, contacts = new[] { new ContactPoint { point = point, otherCollider = a } } });
					}
				}
			}
			touching = now;
		}

		static void Message(Collider to, string message, object argument) {
			foreach (Component c in to.gameObject.components.ToArray()) {
				// Disabled behaviours are skipped here, while Unity also sends trigger and
				// collision messages to disabled MonoBehaviours.
				if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && Engine.Alive(c)) Engine.Send(c, message, argument);
			}
		}
	}
}
