using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on the object named "Pathfinding"; its children are the waypoints. They are looked up on
/// every call, because GnomeAI.Awake can run before this object's Start. Paths are shortest by
/// straight-line distance along connectedWaypoints.
/// </summary>
public class Pathfinding : MonoBehaviour {

	public bool debugDontSeePlayer; //While set, gnomes ignore sightings of the player

	public List<Waypoint> GetWaypointsOfWrongHeight(float height, float tolerance) {
		List<Waypoint> wrongHeight = new List<Waypoint>();
		foreach (Waypoint waypoint in GetComponentsInChildren<Waypoint>()) {
			if (Mathf.Abs(waypoint.ToVector().y - height) > tolerance) {
				wrongHeight.Add(waypoint);
			}
		}
		return wrongHeight;
	}

	// Gives null when every waypoint is excluded
	public Waypoint FindClosestWaypoint(Vector3 position, List<Waypoint> excluded = null) {
		Waypoint closest = null;
		float closestDistance = Mathf.Infinity;
		foreach (Waypoint waypoint in GetComponentsInChildren<Waypoint>()) {
			float distance = Vector3.Distance(position, waypoint.ToVector());
			if ((excluded == null || !excluded.Contains(waypoint)) && distance < closestDistance) {
				closest = waypoint;
				closestDistance = distance;
			}
		}
		return closest;
	}

	public Path PathFromTo(Waypoint start, Waypoint end) {
		return ShortestPath(start, waypoint => waypoint == end);
	}

	// The nearest waypoint of the type by path distance; start alone when it is of that type
	public Path PathToWaypointOfType(Waypoint start, WaypointType type) {
		return ShortestPath(start, waypoint => waypoint.type == type);
	}

	/// <summary>
	/// Dijkstra from start to the nearest waypoint that isGoal accepts, both included. The path is
	/// empty when no such waypoint can be reached.
	/// </summary>
	Path ShortestPath(Waypoint start, System.Predicate<Waypoint> isGoal) {
		Dictionary<Waypoint, float> distances = new Dictionary<Waypoint, float>();
		Dictionary<Waypoint, Waypoint> previous = new Dictionary<Waypoint, Waypoint>();
		List<Waypoint> open = new List<Waypoint>();
		distances[start] = 0;
		previous[start] = null;
		open.Add(start);

		Path path = new Path();
		while (open.Count > 0) {
			// The nearest open waypoint's distance is final, so the first goal taken is the nearest
			Waypoint current = open[0];
			foreach (Waypoint waypoint in open) {
				if (distances[waypoint] < distances[current]) {
					current = waypoint;
				}
			}
			open.Remove(current);

			if (isGoal(current)) {
				// Walks back to the start, putting each waypoint in front of the last
				for (Waypoint waypoint = current; waypoint != null; waypoint = previous[waypoint]) {
					path.waypoints.Insert(0, waypoint);
				}
				return path;
			}

			foreach (Waypoint neighbour in current.connectedWaypoints) {
				float distance = distances[current] + Vector3.Distance(current.ToVector(), neighbour.ToVector());
				if (!distances.ContainsKey(neighbour) || distance < distances[neighbour]) {
					distances[neighbour] = distance;
					previous[neighbour] = current;
					if (!open.Contains(neighbour)) {
						open.Add(neighbour);
					}
				}
			}
		}
		return path;
	}
}
