// Stand-in for the Unity engine: components that hold their state (lights, renderers, particles, meshes, audio, animator, camera, textures). No rendering.
using System.Collections.Generic;

namespace UnityEngine {
	public class Light : Behaviour {
		public float intensity = 1, range = 10;
		public Color color = Color.white;
	}

	public class Material : Object {
		public Color color = Color.white;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Material(string name) { this.name = name; }
		public Material(Material source) {
			name = source.name;
			color = source.color;
			colors = new Dictionary<string, Color>(source.colors);
		}
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial;
		bool ownMaterial;
		/// <summary>The renderer's own copy of its material, made on first use.</summary>
		public Material material {
			get {
				if (!ownMaterial && sharedMaterial != null) sharedMaterial = new Material(sharedMaterial);
				ownMaterial = true;
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; } = true;
		public bool isPaused { get; private set; }
		public void Play() { isPlaying = true; isPaused = false; }
		public void Pause() { isPlaying = false; isPaused = true; }
	}

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		internal Vector3 min { get { return Corner(Mathf.Min); } }
		internal Vector3 max { get { return Corner(Mathf.Max); } }
		Vector3 Corner(System.Func<float, float, float> pick) {
			if (vertices.Length == 0) return Vector3.zero;
			Vector3 c = vertices[0];
			foreach (Vector3 v in vertices) c = new Vector3(pick(c.x, v.x), pick(c.y, v.y), pick(c.z, v.z));
			return c;
		}
	}

	public class SkinnedMeshRenderer : Renderer {
		public Mesh sharedMesh;
		/// <summary>Copies the mesh into mesh as it stands now, with the transform's scale baked in.</summary>
		public void BakeMesh(Mesh mesh) {
			Vector3 s = transform.lossyScale;
			mesh.vertices = System.Array.ConvertAll(sharedMesh.vertices, v => Vector3.Scale(s, v));
		}
	}

	public class AudioSource : Behaviour {
		public float volume = 1;
	}

	public class Camera : Behaviour {
		/// <summary>The camera tagged MainCamera.</summary>
		public static Camera main {
			get {
				// This stub gives the tagged object's camera even when it is disabled, while
				// Unity's Camera.main takes only an enabled camera.
				GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
				return g == null ? null : g.GetComponent<Camera>();
			}
		}
	}

	public class Texture : Object {
		public int width, height;
	}

	/// <summary>The blank placeholder for missing art.</summary>
	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public struct AnimatorStateInfo {
		public int nameHash { get; internal set; }
		public bool IsTag(string tag) { return false; }
	}

	public enum AvatarTarget { Root, Body }

	public struct MatchTargetWeightMask {
		public MatchTargetWeightMask(Vector3 positionXYZWeight, float rotationWeight) { }
	}

	/// <summary>A store of parameters; its current state carries no tag. As plain root motion, it moves its object's CharacterController forward by "Speed" units a second.</summary>
	public class Animator : Behaviour {
		public float speed = 1;
		public int layerCount = 1;
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		Dictionary<int, float> layerWeights = new Dictionary<int, float>();

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) ? (int)v : 0; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) ? (float)v : 0; }
		public void SetLayerWeight(int layer, float weight) { layerWeights[layer] = weight; }
		/// <summary>
		/// This stub always gives a blank state, so IsTag is false for every tag; Unity reports the
		/// layer's current state.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(); }
		/// <summary>
		/// This stub never reports a transition, while Unity gives true while the layer blends
		/// between states.
		/// </summary>
		public bool IsInTransition(int layer) { return false; }
		/// <summary>
		/// Does nothing in this stub; Unity moves the object so the body part reaches the target
		/// during the animation.
		/// </summary>
		public void MatchTarget(Vector3 position, Quaternion rotation, AvatarTarget target, MatchTargetWeightMask mask, float start, float end) { }

		public static int StringToHash(string name) {
			int hash = 17;
			foreach (char c in name) hash = hash * 31 + c;
			return hash;
		}

		internal void RootMotion() {
			CharacterController controller = GetComponent<CharacterController>();
			if (enabled && speed > 0 && controller != null && GetFloat("Speed") != 0) controller.Move(transform.forward * GetFloat("Speed") * Time.deltaTime);
		}
	}
}
