/*
 * Snaps the local position once, at start, to the nearest quarter unit on each axis.
 */
using UnityEngine;

public class FlickerFixer : MonoBehaviour {
	
	void Start () {
		transform.localPosition = new Vector3(Mathf.Round(transform.localPosition.x *4)/4f,
			Mathf.Round(transform.localPosition.y *4)/4f,
			Mathf.Round(transform.localPosition.z *4)/4f);
	}
	
	void Update () {
		
	}
}
