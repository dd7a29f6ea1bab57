using UnityEngine;

public class RiggedCave : MonoBehaviour {
	
	public Transform mesh;
	
	// Use this for initialization
	void Start () {
		// The scale is set to one while baking and restored afterwards, so the collider mesh is
		// built at unit scale and the transform scales it once.
		Vector3 scale = transform.localScale;
		transform.localScale = Vector3.one;
		Mesh skinnedMesh = new Mesh();
		mesh.GetComponent<SkinnedMeshRenderer>().BakeMesh(skinnedMesh);
		mesh.GetComponent<MeshCollider>().sharedMesh = skinnedMesh;
		transform.localScale = scale;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
