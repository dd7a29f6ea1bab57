using UnityEngine;

public static class BugSlayer {

	// Reports a bug the code caught and recovered from, as a warning in the log
	public static void Slay(string bug) {
		Debug.LogWarning(bug);
	}
}
