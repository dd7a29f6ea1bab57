/*
 * Keeps an ordered list of waypoints that can be grown, trimmed and measured, and turns it into
 * world positions for movers that steer by plain vectors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Path {
	public List<Waypoint> waypoints;

	public Path() {
		waypoints = new List<Waypoint>();
	}

	public void RemoveWayPoint(Waypoint w) {
		waypoints.Remove(w);
	}

	/// <summary>
	/// The list must not be empty, because indexing [0] on an empty list throws.
	/// </summary>
	public void RemoveFirstWaypoint() {
		waypoints.Remove(waypoints[0]);
	}

	public void AddWayPoint(Waypoint w) {
		waypoints.Add(w);
	}

	/// <summary>
	/// Adds up the straight distances between neighbours in order, so zero or one waypoint gives 0,
	/// and points at 0, 3 and 7 along a line give 3 + 4 = 7.
	/// </summary>
	public float Length() {
		float magnitude = 0;
		for (int i = 0; i < waypoints.Count - 1; i++) {
			magnitude += (waypoints[i].transform.position - waypoints[i + 1].transform.position).magnitude;
		}
		return magnitude;
	}

	public List<Vector3> ToVectors() {
		List<Vector3> vectors = new List<Vector3>();
		
		foreach (Waypoint waypoint in waypoints) {
			vectors.Add(waypoint.transform.position);
		}
		return vectors;
	}
}
