using UnityEngine;
using System.Collections.Generic;

public class Waypoint : MonoBehaviour {

	public List<Waypoint> connectedWaypoints = new List<Waypoint>(); //Neighbours, set in the scene both ways
	public WaypointType type;

	/// <summary>
	/// The world position, so moving the Pathfinding object moves every waypoint.
	/// </summary>
	public Vector3 ToVector() {
		return transform.position;
	}
}
