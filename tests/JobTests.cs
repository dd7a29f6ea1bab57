using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each of the jobs in JOBS.md, through the host's scenes and typed input.
/// </summary>
public class JobTests {

	// 1. New game drops the save, keeps the settings, fades picture and music and loads Game
	[Fact]
	public void MainMenuNewGame () {
		string folder = Play.Start("Game");
		Host.Quit();
		Play.Start("Menu", folder);
		Play.Wait(0.1f);
		Assert.True(Play.Drawn("texture LoadButtonIdle"));
		// New game's invisible button lies over the start texture at (256, 600, 192, 48)
		Play.Run("click 300 620", "wait 0.2");
		Assert.False(File.Exists(folder + "/SaveGame.sav"));
		Assert.False(Play.Drawn("texture LoadButtonIdle"));
		Assert.True(File.Exists(folder + "/Settings.cfg"));
		Assert.InRange(Play.Alpha("FadeOut"), 0.3f, 0.5f);
		Assert.InRange(Play.Get<AudioSource>("Audio").volume, 0.5f, 0.7f);
		Play.Wait(0.5f);
		Assert.Equal("Game", Application.loadedLevelName);
	}

	// 2. The pause menu's options pass the sensitivity to the master, switch Bloom and wrap the resolution
	[Fact]
	public void OptionsAndVisualSettings () {
		Play.Start("Game");
		Play.Run("key Escape", "wait 0.1", "click 600 350", "wait 0.1");
		Assert.True(Play.Drawn("label \"MOUSE SENSITIVITY:\""));
		// Halfway along the slider from 10 to 200
		Play.Run("click 640 300", "wait 0.1");
		Assert.Equal(105, Play.Master.mouseSensitivity);
		Play.Run("click 600 400", "wait 0.1", "click 640 308", "wait 0.1");
		Assert.False(Camera.main.GetComponent<Bloom>().enabled);
		// 1280x720 is the third of four; the arrow moves with the screen's centre
		Play.Run("click 724 412", "wait 0.1");
		Assert.Equal(1920, Screen.width);
		Play.Run("click 1044 592", "wait 0.1");
		Assert.Equal(800, Screen.width);
	}

	// 3. Escape pauses with the cursor free and everything standing still; Escape resumes
	[Fact]
	public void PauseMenu () {
		Play.Start("Game");
		Screen.lockCursor = true;
		Play.Run("axis Horizontal -1", "wait 1.5", "key Escape", "wait 0.1");
		Transform player = Play.Find("Player"), gnome = Play.Find("GnomeAggressive"), prop = Play.Find("Prop");
		Vector3 playerAt = player.position, gnomeAt = gnome.position;
		Quaternion propTurn = prop.rotation;
		float lamp = Play.Get<Light>("Lamp").intensity;
		Play.Wait(1);
		Assert.True(Play.Master.gameIsPaused);
		Assert.False(Screen.lockCursor);
		Assert.True(Play.Drawn("button \"RESUME GAME\""));
		Assert.Equal(playerAt, player.position);
		Assert.Equal(gnomeAt, gnome.position);
		Assert.Equal(propTurn, prop.rotation);
		Assert.Equal(lamp, Play.Get<Light>("Lamp").intensity);
		Assert.True(Play.Get<ParticleSystem>("Particles").isPaused);
		Play.Run("key Escape", "wait 0.5");
		Assert.False(Play.Master.gameIsPaused);
		Assert.True(Screen.lockCursor);
		Assert.True(player.position.x < playerAt.x - 0.5f);
	}

	// 4. Save and quit writes the place, and the next start puts the player back with the cameras snapped
	[Fact]
	public void SaveAndQuitThenLoad () {
		string folder = Play.Start("Game");
		Play.Run("axis Vertical 1", "wait 0.5", "axis Vertical 0", "wait 0.5", "key Escape", "wait 0.1", "click 600 400", "wait 0.1");
		Assert.True(Engine.Quitting);
		Vector3 saved = Play.Find("Player").position;
		Assert.True(saved.z > 1);
		Play.Start("Game", folder);
		Play.Frame();
		Play.Near(saved, Play.Find("Player").position);
		Play.Near(saved, Play.Find("CameraRig").position);
	}

	// 5. Running, the animation value, turning by the sensitivity and a jump that grows while held
	[Fact]
	public void PlayerMoves () {
		Play.Start("Game");
		Transform player = Play.Find("Player");
		Play.Run("axis Vertical 1", "wait 1");
		Assert.InRange(player.position.z, 2.5f, 4);
		Assert.Equal(1, player.GetComponentInChildren<Animator>().GetInteger("locomotion"));
		Play.Run("axis Vertical 0", "axis Mouse X 10000", "wait 0.5");
		float turned = player.eulerAngles.y;
		Play.Master.mouseSensitivity = 200;
		Play.Wait(0.5f);
		Assert.InRange(player.eulerAngles.y - turned, turned * 1.9f, turned * 2.1f);
		Play.Run("axis Mouse X 0", "hold Jump", "wait 0.034", "release Jump");
		float tapped = Peak(player);
		Play.Run("hold Jump");
		float held = Peak(player);
		Assert.True(held > tapped * 1.5f, "held " + held + ", tapped " + tapped);
	}

	// The highest the player gets in the 1.5 s until it has landed again
	static float Peak (Transform player) {
		float peak = 0;
		for (int i = 0; i < 45; i++) {
			Play.Frame();
			peak = Mathf.Max(peak, player.position.y);
		}
		return peak;
	}

	// 6. Attack spawns a slash at the blade, once per cooldown, and kills the gnome the blade touches
	[Fact]
	public void PlayerAttack () {
		Play.Start("Game");
		GnomeAI gnome = Play.Get<GnomeAI>("GnomeAggressive");
		// The aggressive gnome runs up to the blade and stops there, about 4 s in
		for (int i = 0; i < 300 && (gnome.GetState() != GnomeAIState.Fighting || gnome.GetComponent<GnomeBehaviour>().running != 0); i++) Play.Frame();
		Transform blade = GameObject.FindGameObjectWithTag("MechBlade").transform;
		Play.Run("axis Vertical 1", "hold Attack", "wait 0.1", "release Attack", "wait 0.1", "hold Attack", "wait 0.1");
		Assert.Single(blade.GetComponentsInChildren<LightFader>());
		Assert.True(gnome.GetComponent<GnomeBehaviour>().isDead);
		Play.Run("release Attack", "wait 0.4", "hold Attack", "wait 0.1");
		Assert.Equal(2, blade.GetComponentsInChildren<LightFader>().Length);
	}

	// 7. A hit flashes red with a coloured visual; death ragdolls and fades red; 5 s later a fresh model
	[Fact]
	public void PlayerDamageDeathAndRespawn () {
		Play.Start("Game");
		Play.Run("axis Vertical 1", "wait 0.5", "axis Vertical 0", "wait 0.5");
		Vector3 grounded = Play.Find("Player").position;
		PlayerStats stats = Play.Player;
		Transform model = stats.thisModel;
		stats.Damage(40);
		Play.Frame();
		Assert.InRange(Play.Alpha("DamageOverlay"), 0.7f, 0.8f);
		Light hit = GameObject.Find("DamageVisual").GetComponent<Light>();
		Assert.Equal(new Color(0.8f, 1, 0).ToString(), hit.color.ToString());
		stats.Damage(60);
		Play.Wait(2);
		Assert.True(stats.isDead);
		Assert.False(model.GetComponent<Animator>().enabled);
		Assert.InRange(Play.Alpha("FadeOut"), 0.3f, 0.5f);
		// As if the body had fallen out of the world
		stats.transform.position = new Vector3(0, -150, 0);
		Play.Wait(3.1f);
		Assert.False(stats.isDead);
		Assert.Equal(100, stats.health);
		Assert.True(model == null);
		Assert.True(stats.thisModel.GetComponent<Animator>().enabled);
		Play.Near(grounded, stats.transform.position, 0.05f);
		Play.Near(stats.transform.position, Play.Find("CameraRig").position);
		// Below the world floor is death too
		stats.transform.position = new Vector3(0, -101, 0);
		Play.Frame();
		Assert.True(stats.isDead);
	}

	// 8. The orb is green at full health, goes red and pulses harder as health drops, and goes dark in death
	[Fact]
	public void HealthOrb () {
		Play.Start("Game");
		Light orb = Play.Get<Light>("HealthOrb");
		float full = Swing(orb);
		Assert.Equal(0, orb.color.r);
		Assert.Equal(1, orb.color.g);
		Play.Player.health = 20;
		float low = Swing(orb);
		Assert.True(orb.color.r > orb.color.g);
		Assert.True(low > full * 3, "swing at 20: " + low + ", at 100: " + full);
		Play.Player.health = 0;
		Play.Wait(0.2f);
		Assert.Equal(0, orb.intensity);
		Assert.Equal(Color.black.ToString(), orb.GetComponent<Renderer>().material.color.ToString());
	}

	// How far the intensity swings over two seconds
	static float Swing (Light light) {
		float min = float.MaxValue, max = float.MinValue;
		for (int i = 0; i < 60; i++) {
			Play.Frame();
			min = Mathf.Min(min, light.intensity);
			max = Mathf.Max(max, light.intensity);
		}
		return max - min;
	}

	// 9. A gnome runs at the player it sees; a new gnome enters the waypoints, walks on to the camp and idles there
	[Fact]
	public void GnomeAIWalksAndHunts () {
		Play.Start("Game");
		GnomeAI far = Play.Get<GnomeAI>("GnomeFar"), smart = Play.Get<GnomeAI>("GnomeSmart");
		// A wall between the smart gnome and its nearest waypoint: stuck, it blocks that one and takes another
		BoxCollider wall = new GameObject("Wall").AddComponent<BoxCollider>();
		wall.transform.position = new Vector3(-4.5f, 1, -1);
		wall.size = new Vector3(1, 2, 4);
		Play.Wait(3);
		GnomeBehaviour aggressive = Play.Get<GnomeBehaviour>("GnomeAggressive");
		Assert.Equal(GnomeAIState.Fighting, aggressive.GetComponent<GnomeAI>().GetState());
		Assert.True(aggressive.running >= 1.6f);
		Assert.Equal(aggressive.running, aggressive.GetComponent<Animator>().GetFloat("Speed"));
		// It enters the network at the outpost, the nearest waypoint at its height, and walks on to the camp
		for (int i = 0; i < 10 && far.GetState() != GnomeAIState.FollowingWaypoints; i++) Play.Wait(1);
		Assert.True(far.GetComponent<GnomeBehaviour>().running > 0);
		for (int i = 0; i < 40 && far.GetState() != GnomeAIState.Idle; i++) Play.Wait(1);
		// A gnome idling there first makes it jump as it arrives
		for (int i = 0; i < 60 && far.transform.position.y > 0; i++) Play.Frame();
		Play.Near(new Vector3(6, 0, -20), far.transform.position, 0.5f);
		Assert.Equal(0, far.GetComponent<GnomeBehaviour>().running);
		Assert.True(smart.transform.position.x > -3, "smart gnome at " + smart.transform.position);
		// Carried over the edge from the ground, it falls from rest
		far.transform.position = new Vector3(-110, 0, -20);
		Play.Wait(0.5f);
		Assert.InRange(far.transform.position.y, -3, -1);
	}

	// 10. Half a second into the gnome's attack its weapon hurts the player it touches, once
	[Fact]
	public void GnomeAttackHurtsThePlayer () {
		Play.Start("Game");
		Animator gnome = Play.Get<Animator>("GnomeAggressive");
		PlayerStats stats = Play.Player;
		// An attack that ends without a hit leaves the weapon harmless
		Transform far = Play.Find("GnomeFar");
		far.GetComponentInChildren<GnomeAttackHandler>().Attack();
		Play.Wait(1.1f);
		stats.transform.position = far.position + far.forward;
		Play.Wait(0.1f);
		Assert.Equal(100, stats.health);
		stats.transform.position = Vector3.zero;
		int frames = 0;
		while (!gnome.GetBool("attacking") && frames++ < 300) Play.Frame();
		int attacked = frames;
		while (stats.health == 100 && frames++ < 400) Play.Frame();
		Assert.InRange(frames - attacked, 14, 17);
		Play.Wait(0.15f);
		Assert.Equal(90, stats.health);
	}

	// 11. A dead gnome is thrown away from the player, turns grey, bleeds and drops its items, all removed later
	[Fact]
	public void GnomeDeath () {
		Play.Start("Game");
		Play.Frame();
		GnomeBehaviour gnome = Play.Get<GnomeBehaviour>("GnomeShooter");
		Transform left = gnome.leftHandItem, right = gnome.rightHandItem;
		gnome.Death(gnome.transform.position + Vector3.up);
		Play.Frame();
		Assert.Equal("DeadGnome", gnome.GetComponent<Renderer>().material.name);
		// The player is at the origin, straight ahead along +z
		Assert.True(gnome.rootTransform.GetComponent<Rigidbody>().velocity.z < 0);
		Assert.Equal(gnome.rootTransform, GameObject.Find("Blood").transform.parent);
		Assert.True(left.parent == null && right.parent == null);
		Assert.Null(right.GetComponent<FixedJoint>());
		Play.Wait(10);
		Assert.True(gnome == null && left == null && right == null);
	}

	// 12. The placeholder wanders near its spawn, turns to and speeds up towards a player it sees, and falls out below the floor
	[Fact]
	public void PlaceholderGnome () {
		Play.Start("Game");
		PlaceholderAI gnome = Play.Get<PlaceholderAI>("GnomePlaceholder");
		Play.Wait(2);
		Play.Near(new Vector3(4, 0, -4), gnome.transform.position, 2);
		Assert.InRange(gnome.running, 0, 0.4f);
		Transform player = Play.Find("Player");
		player.position = gnome.transform.position + new Vector3(0, 0, 4);
		gnome.transform.rotation = Quaternion.Euler(0, 30, 0);
		Play.Wait(1);
		Assert.Equal(1, gnome.running);
		Assert.InRange(Mathf.DeltaAngle(0, gnome.transform.eulerAngles.y), -3, 3);
		// Carried over the edge after standing a while, it falls from rest
		gnome.transform.position = new Vector3(-110, 0, -4);
		Play.Wait(0.5f);
		Assert.InRange(gnome.transform.position.y, -3, -1);
		gnome.transform.position = new Vector3(4, -100.5f, -4);
		Play.Wait(0.1f);
		Assert.Null(GameObject.Find("GnomePlaceholder"));
	}

	// 13. Over the finish line the player runs on, the picture and sound fade after 1 s, and Finish loads
	[Fact]
	public void FinishLineAndEnding () {
		Play.Start("Game");
		Transform player = Play.Find("Player");
		player.position = new Vector3(0, 0, 14);
		Play.Run("axis Vertical 1", "wait 0.5", "axis Vertical 0", "wait 0.3");
		Assert.True(Play.Master.endCutScene);
		Assert.Equal(0, Play.Alpha("FadeOut"));
		float z = player.position.z;
		Play.Wait(0.4f);
		Assert.True(player.position.z > z + 1);
		Play.Wait(2);
		Assert.InRange(Play.Alpha("FadeOut"), 0.1f, 0.4f);
		Assert.InRange(Play.Get<AudioSource>("Audio").volume, 0.6f, 0.9f);
		Play.Wait(6.5f);
		Assert.Equal("Finish", Application.loadedLevelName);
	}

	// 14. The end screen fades in from white over 2 s; Quit quits
	[Fact]
	public void EndScreen () {
		Play.Start("Finish");
		Play.Wait(1);
		Assert.InRange(Play.Alpha("FadeOut"), 0.45f, 0.55f);
		Play.Wait(1.1f);
		Assert.Equal(0, Play.Alpha("FadeOut"));
		Play.Run("click 900 90", "wait 0.1");
		Assert.True(Engine.Quitting);
	}

	// 15. Lamps light from the game state in the ambient colour and flicker; fires glow in place; hit lights fade
	[Fact]
	public void Lights () {
		Play.Start("Game");
		// Always flickering, so its intensity moves
		Play.Get<LampFlicker>("Lamp").flickerChance = 1;
		Play.Wait(0.5f);
		Light lamp = Play.Get<Light>("Lamp"), later = Play.Get<Light>("LampLater");
		Assert.True(lamp.enabled);
		Assert.Equal(RenderSettings.ambientLight.ToString(), lamp.color.ToString());
		Assert.False(later.enabled);
		float first = lamp.intensity;
		Play.Master.gameState = 1;
		Play.Wait(0.2f);
		Assert.True(later.enabled);
		Assert.NotEqual(first, lamp.intensity);
		// The fire swings around its own brightness and spot and drifts from neither
		Light fire = Play.Get<Light>("Fire");
		float wobble = 2 * Play.Field<Vector3>(fire.GetComponent<FireGlowBehaviour>(), "randomPositionVariance").magnitude;
		for (int i = 0; i < 60; i++) {
			Play.Frame();
			Assert.InRange(fire.intensity, 0.9f, 1.1f);
			Play.Near(new Vector3(-3, 1, 8), fire.transform.position, wobble);
		}
		Assert.NotEqual(new Vector3(-3, 1, 8), fire.transform.position);
		// The slash's light fades over 0.3 s
		Play.Run("hold Attack", "wait 0.15");
		Assert.InRange(Play.Get<Light>("SlashVisual").intensity, 0.4f, 0.6f);
	}

	// 16. Props shake and snap to quarter units, particles pause with the game, the cave's collider is baked at unit scale
	[Fact]
	public void PropsAndEffects () {
		Play.Start("Game");
		Play.Frame();
		Transform prop = Play.Find("Prop");
		Play.Near(new Vector3(-2, 0.25f, 5.25f), prop.position, 0.001f);
		Quaternion shaken = prop.rotation;
		Play.Frame();
		Assert.NotEqual(shaken, prop.rotation);
		Assert.NotEqual(Quaternion.identity, prop.rotation);
		ParticleSystem particles = Play.Get<ParticleSystem>("Particles");
		Play.Run("key Escape", "wait 0.1");
		Assert.True(particles.isPaused);
		Play.Run("key Escape", "wait 0.1");
		Assert.True(particles.isPlaying);
		Mesh baked = Play.Get<MeshCollider>("CaveMesh").sharedMesh;
		Play.Near(new Vector3(1, 2, 1), baked.vertices[1]);
		Assert.Equal(new Vector3(2, 2, 2), Play.Find("RiggedCave").localScale);
	}
}
