/// <summary>
/// Names five states, from idle through waypoint following to fighting.
/// </summary>
public enum GnomeAIState {
	Idle,
	SearchingWaypoint,
	FollowingWaypoints,
	RunningToPlayer,
	Fighting
}
