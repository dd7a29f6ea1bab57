// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>
		/// Clones the whole hierarchy of original with its components and their fields; references that
		/// point inside the original point into the clone. The clone joins the scene and is awoken.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> clones = new List<GameObject>();
			CloneHierarchy(source.transform, map, clones);
			foreach (Object o in map.Values) {
				if (o is Component) Remap(o, map);
			}
			GameObject root = (GameObject)map[source];
			root.transform.parentTransform = null;
			root.transform.position = position;
			root.transform.rotation = rotation;
			foreach (GameObject g in clones) Engine.AddToScene(g);
			foreach (GameObject g in clones) Engine.AwakeAll(g.components);
			return map[original];
		}

		static void CloneHierarchy(Transform t, Dictionary<Object, Object> map, List<GameObject> clones) {
			GameObject g = (GameObject)t.gameObject.MemberwiseClone();
			g.components = new List<Component>();
			map[t.gameObject] = g;
			clones.Add(g);
			foreach (Component c in t.gameObject.components) {
				Component copy = (Component)c.MemberwiseClone();
				copy.gameObject = g;
				if (copy is MonoBehaviour) ((MonoBehaviour)copy).started = false;
				g.components.Add(copy);
				map[c] = copy;
			}
			g.transform = (Transform)map[t];
			g.transform.children = new List<Transform>();
			foreach (Transform child in t.children) {
				CloneHierarchy(child, map, clones);
				Transform childCopy = (Transform)map[child];
				childCopy.parentTransform = g.transform;
				g.transform.children.Add(childCopy);
			}
		}

		static void Remap(Object o, Dictionary<Object, Object> map) {
			for (Type type = o.GetType(); type != typeof(Component); type = type.BaseType) {
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.FieldType.IsValueType || f.Name == "children" || f.Name == "parentTransform") continue;
					object value = f.GetValue(o);
					if (value is Object && map.ContainsKey((Object)value)) {
						f.SetValue(o, map[(Object)value]);
					} else if (value is IList && !(value is string)) {
						Type element = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : null;
						if (element == null || !typeof(Object).IsAssignableFrom(element)) continue;
						IList copy = f.FieldType.IsArray ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(f.FieldType, value);
						for (int i = 0; i < copy.Count; i++) {
							if (copy[i] is Object && map.ContainsKey((Object)copy[i])) copy[i] = map[(Object)copy[i]];
						}
						f.SetValue(o, copy);
					}
				}
			}
		}

		/// <summary>Removes the object at the end of the frame.</summary>
		public static void Destroy(Object obj) {
			if (!ReferenceEquals(obj, null)) Engine.destroyQueue.Add(obj);
		}

		public static Object FindObjectOfType(Type type) {
			foreach (GameObject g in Engine.objects.ToArray()) {
				foreach (Component c in g.components) {
					if (type.IsInstanceOfType(c) && !c.destroyed) return c;
				}
			}
			return null;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.AddToScene(this);
		}

		public T AddComponent<T>() where T : Component {
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.gameObject = this;
			components.Add(c);
			if (Engine.objects.Contains(this) && !Engine.building) Engine.AwakeAll(new List<Component> { c });
			return c;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) {
				if (c is T && !c.destroyed) return (T)c;
			}
			return null;
		}
		public T GetComponentInChildren<T>() where T : Component {
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> found = new List<T>();
			Collect(transform, found);
			return found.ToArray();
		}
		static void Collect<T>(Transform t, List<T> found) where T : Component {
			foreach (Component c in t.gameObject.components) {
				if (c is T && !c.destroyed) found.Add((T)c);
			}
			foreach (Transform child in t.children) Collect(child, found);
		}

		public static GameObject Find(string name) {
			return Engine.objects.Find(g => g.name == name && !g.destroyed);
		}
		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.objects.Find(g => g.tag == tag && !g.destroyed);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Light light { get { return GetComponent<Light>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		/// <summary>Runs the routine up to its first yield now; the frame loop resumes it.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			c.Advance();
			return c;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public RequireComponent(Type type) { }
	}

	public class Transform : Component {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 lossyScale { get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); } }

		public Vector3 position {
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 s = lossyScale, local = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		/// <summary>Rotates around axis in local space by angle radians.</summary>
		public void RotateAroundLocal(Vector3 axis, float angle) {
			localRot = localRot * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
		}
	}
}
