using UnityEngine;

/// <summary>
/// The game's ambience phase. It is the game state that the master holds and the save file keeps.
/// </summary>
public static class Ambience {

	public static int GetCurrentState() {
		return Convenience.GetGameState();
	}
}
