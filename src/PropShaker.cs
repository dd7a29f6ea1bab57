using UnityEngine;

public class PropShaker : MonoBehaviour {
	public float shakeAmount = 1;
	
	private Quaternion startRot;
	
	// Use this for initialization
	void Start () {
		startRot = transform.localRotation;
	}
	
	// Update is called once per frame
	void Update () {
		if (!Convenience.GameIsPaused()) {
			transform.localRotation = startRot;	
			// Rotation is reset to the start first, so the random jitter never accumulates over
			// frames.
			transform.RotateAroundLocal(transform.right, Random.Range(-shakeAmount, shakeAmount));
		}
	}
}
