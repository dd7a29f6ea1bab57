/// <summary>
/// Normal is 0, so a new waypoint is Normal until it is set.
/// </summary>
public enum WaypointType {
	Normal, //An ordinary waypoint on the way
	WaitHere //A camp point, where gnomes stop and idle
}
