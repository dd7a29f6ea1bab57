using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>
/// Paths over the waypoints: the scene's network (Start, East, West, Back, Far, Outpost and the
/// Camp) and a few points added to it far off, without running a frame.
/// </summary>
public class PathfindingRules {

	readonly Pathfinding paths;

	public PathfindingRules () {
		Play.Start("Game");
		paths = Play.Get<Pathfinding>("Pathfinding");
	}

	Waypoint Point (float x, float y, float z, WaypointType type = WaypointType.Normal) {
		GameObject made = new GameObject("TestWaypoint");
		made.transform.parent = paths.transform;
		made.transform.position = new Vector3(x, y, z);
		Waypoint point = made.AddComponent<Waypoint>();
		point.type = type;
		return point;
	}

	static void Link (params Waypoint[] chain) {
		for (int i = 1; i < chain.Length; i++) {
			chain[i - 1].connectedWaypoints.Add(chain[i]);
			chain[i].connectedWaypoints.Add(chain[i - 1]);
		}
	}

	[Fact]
	public void ShortestPathIsByDistanceNotHops () {
		Waypoint a = Point(100, 0, 0), b = Point(110, 0, 0), c = Point(103, 0, 1), d = Point(107, 0, 1);
		Link(a, Point(105, 0, 10), b);
		Link(a, c, d, b);
		Assert.Equal(new[] { a, c, d, b }, paths.PathFromTo(a, b).waypoints);
	}

	[Fact]
	public void PathToWaitHereTakesTheNearestByPathDistance () {
		Waypoint a = Point(100, 0, 0), nearby = Point(100, 0, 3, WaypointType.WaitHere), down = Point(108, 0, 0, WaypointType.WaitHere);
		// The camp 3 away is reached only round a long loop
		Link(a, Point(90, 0, 10), nearby);
		Link(a, down);
		Assert.Equal(new[] { a, down }, paths.PathToWaypointOfType(a, WaypointType.WaitHere).waypoints);
		Assert.Equal(new[] { down }, paths.PathToWaypointOfType(down, WaypointType.WaitHere).waypoints);
	}

	[Fact]
	public void ClosestWaypointLeavesOutExcludedAndWrongHeight () {
		Waypoint start = Play.Get<Waypoint>("WaypointStart");
		Assert.Equal(start, paths.FindClosestWaypoint(Vector3.zero));
		Assert.Equal(Play.Get<Waypoint>("WaypointEast"), paths.FindClosestWaypoint(Vector3.zero, new List<Waypoint> { start }));
		Waypoint high = Point(0, 3, 2);
		Assert.Equal(new[] { high }, paths.GetWaypointsOfWrongHeight(0, 0.5f));
		List<Waypoint> low = paths.GetWaypointsOfWrongHeight(3, 0.5f);
		Assert.Equal(7, low.Count);
		Assert.Equal(high, paths.FindClosestWaypoint(Vector3.zero, low));
		low.Add(high);
		Assert.Null(paths.FindClosestWaypoint(Vector3.zero, low));
	}

	[Fact]
	public void UnreachableEndGivesAnEmptyPath () {
		Waypoint a = Point(100, 0, 0), b = Point(104, 0, 0);
		Link(a, b);
		Assert.Empty(paths.PathFromTo(Play.Get<Waypoint>("WaypointStart"), a).waypoints);
		Assert.Empty(paths.PathToWaypointOfType(a, WaypointType.WaitHere).waypoints);
	}
}

/// <summary>
/// SaveGame.sav as the game writes it on quitting and reads it on starting Game.
/// </summary>
public class SaveLoadRules {

	[Serializable]
	public class NotASave {
		public int playerHealth = 100;
	}

	[Theory]
	[InlineData(70, 70)]
	[InlineData(0, 100)]
	public void RoundTripKeepsPlaceHealthAndState (int health, int loaded) {
		string folder = Play.Start("Game");
		Play.Run("axis Horizontal 1", "wait 0.5", "axis Horizontal 0", "wait 0.5");
		Vector3 place = Play.Find("Player").position;
		Play.Player.health = health;
		Play.Master.gameState = 2;
		Host.Quit();
		Play.Start("Game", folder);
		Play.Frame();
		Play.Near(place, Play.Find("Player").position);
		Assert.Equal(loaded, Play.Player.health);
		Assert.Equal(2, Play.Master.gameState);
	}

	[Fact]
	public void DebugModeStartsAtTheSpawnPoint () {
		string folder = Play.Start("Game");
		Play.Run("axis Vertical 1", "wait 0.5");
		Host.Quit();
		Play.Start("Game", folder);
		Play.Master.debugMode = true;
		Play.Find("SpawnPoint").position = new Vector3(3, 0, -2);
		Play.Frame();
		Play.Near(new Vector3(3, 0, -2), Play.Find("Player").position);
	}

	[Fact]
	public void SaveHoldingAnotherTypeIsRefused () {
		string file = Play.Start("Game") + "/SaveGame.sav";
		using (Stream stream = File.Create(file)) {
			new BinaryFormatter().Serialize(stream, new NotASave());
		}
		Assert.Throws<SerializationException>(() => SaveLoad.Load(file));
	}
}

/// <summary>
/// GUIHandler's full-screen fade, read from the FadeOut texture's opacity in the menu.
/// </summary>
public class FadeRules {

	readonly GUIHandler gui;

	public FadeRules () {
		Play.Start("Menu");
		Play.Frame();
		gui = Play.Get<GUIHandler>("Menu");
	}

	[Fact]
	public void FadeOutRisesFromTheCurrentOpacityToOne () {
		gui.FadeOut(Color.black, 1);
		Play.Wait(0.5f);
		Assert.Equal(0.5f, Play.Alpha("FadeOut"), 2);
		gui.FadeOut(Color.red, 1);
		Play.Wait(0.2f);
		Assert.Equal(0.7f, Play.Alpha("FadeOut"), 2);
		Play.Wait(0.5f);
		Assert.Equal(1, Play.Alpha("FadeOut"));
	}

	[Fact]
	public void FadeInFallsFromOneToZero () {
		gui.FadeOut(Color.black, 1);
		Play.Wait(0.3f);
		gui.FadeOut(Color.white, 1, true);
		Play.Wait(0.5f);
		Assert.Equal(0.5f, Play.Alpha("FadeOut"), 2);
		Play.Wait(0.6f);
		Assert.Equal(0, Play.Alpha("FadeOut"));
	}
}

/// <summary>
/// How each fight style answers a player closer than it keeps, with the aggressive gnome restyled.
/// </summary>
public class FightStyleRules {

	[Theory]
	[InlineData(GnomeFightStyle.Aggressive, 0)]
	[InlineData(GnomeFightStyle.Shooter, -1)]
	[InlineData(GnomeFightStyle.Smart, -1)]
	public void TooCloseEachStyleFightsItsWay (GnomeFightStyle style, int direction) {
		Play.Start("Game");
		GnomeAI gnome = Play.Get<GnomeAI>("GnomeAggressive");
		gnome.fightStyle = style;
		Play.Find("Player").position = gnome.transform.position + gnome.transform.forward * 0.7f;
		Play.Wait(0.1f);
		Assert.Equal(GnomeAIState.Fighting, gnome.GetState());
		Assert.Equal(direction, Math.Sign(gnome.GetComponent<GnomeBehaviour>().running));
		Assert.True(gnome.GetComponent<Animator>().GetBool("attacking"));
	}
}

/// <summary>
/// A gnome walled in until it has blocked every waypoint, then freed to fight the player.
/// </summary>
public class StuckGnomeRules {

	[Fact]
	public void WithEveryWaypointBlockedItStillHeadsForTheCamp () {
		Play.Start("Game");
		Transform gnome = Play.Find("GnomeFar"), player = Play.Find("Player");
		GnomeAI ai = gnome.GetComponent<GnomeAI>();
		// The player waits far off, out of every gnome's sight
		player.position = new Vector3(50, 0, 50);
		List<GameObject> walls = new List<GameObject>();
		foreach (Vector3 side in new[] { Vector3.forward, -Vector3.forward, Vector3.right, -Vector3.right }) {
			BoxCollider wall = new GameObject("Wall").AddComponent<BoxCollider>();
			wall.transform.position = gnome.position + side * 0.8f + Vector3.up;
			wall.size = new Vector3(side.x == 0 ? 3 : 0.5f, 3, side.z == 0 ? 3 : 0.5f);
			walls.Add(wall.gameObject);
		}
		// Stuck for two minutes, it has blocked all seven waypoints; it is freed as its stuck count starts over
		Play.Wait(120);
		for (int i = 0; i < 100 && Play.Field<int>(ai, "stuckEventCount") != 0; i++) Play.Wait(0.1f);
		walls.ForEach(GameObject.Destroy);
		player.position = gnome.position + gnome.forward * 2;
		for (int i = 0; i < 60 && ai.GetState() != GnomeAIState.Fighting; i++) Play.Frame();
		// The player dies, and the gnome takes a path to the camp
		Play.Player.Damage(1000);
		Play.Frame();
		List<Vector3> path = Play.Field<List<Vector3>>(ai, "waypoints");
		Assert.Equal(new Vector3(6, 0, -20), path[path.Count - 1]);
	}
}

/// <summary>
/// A gnome sees a player within range ahead of it, not one straight behind it.
/// </summary>
public class VisionConeRules {

	[Theory]
	[InlineData("GnomeSmart", 3, true)]
	[InlineData("GnomeSmart", -3, false)]
	[InlineData("GnomePlaceholder", 3, true)]
	[InlineData("GnomePlaceholder", -3, false)]
	public void SeesAheadNotBehind (string name, float ahead, bool seen) {
		Play.Start("Game");
		Transform gnome = Play.Find(name);
		Play.Find("Player").position = gnome.position + gnome.forward * ahead;
		Play.Frame();
		MonoBehaviour sight = gnome.GetComponent<GnomeBehaviour>() ?? (MonoBehaviour)gnome.GetComponent<PlaceholderAI>();
		Assert.Equal(seen, Play.Field<bool>(sight, "seesPlayer"));
	}
}

/// <summary>
/// Where the player comes back after a death: the last spot it stood on the ground.
/// </summary>
public class RespawnRules {

	[Fact]
	public void RunningOffTheEdgeRespawnsOnTheGround () {
		Play.Start("Game");
		PlayerStats stats = Play.Player;
		// Turned to face -x, it runs off the ground's edge at x = -100 and falls below the world floor
		Play.Run("wait 0.5", "axis Mouse X -14500", "wait 1", "axis Mouse X 0", "axis Vertical 1", "wait 25.2", "axis Vertical 0", "wait 6");
		Assert.True(stats.isDead);
		// Back about 9.4 s after the edge, and a second later still standing
		Play.Wait(4.5f);
		Assert.False(stats.isDead);
		Assert.Equal(0, stats.transform.position.y, 3);
		Assert.InRange(stats.transform.position.x, -100.35f, -100);
	}
}
