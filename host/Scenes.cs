using UnityEngine;

/// <summary>
/// The scenes Menu, Game and Finish, built in code: the objects, tags and inspector values that the
/// editor held. Blank textures stand in for the missing art. Positions are world positions, with
/// feet on the ground at y = 0; the player starts at the origin looking along +z.
/// </summary>
public static class Scenes {

	static Transform blood;

	//	M E N U
	public static void Menu () {
		GameObject menu = Make("Menu", null, Vector3.zero);
		Gui(menu);
		MenuController controller = menu.AddComponent<MenuController>();
		controller.pauseBG = Tex("PauseBG", 512, 256);
		controller.startButtonActive = Tex("StartButtonActive", 512, 128);
		controller.startButtonIdle = Tex("StartButtonIdle", 512, 128);
		controller.loadButtonActive = Tex("LoadButtonActive", 512, 128);
		controller.loadButtonIdle = Tex("LoadButtonIdle", 512, 128);
		controller.optionsButtonActive = Tex("OptionsButtonActive", 512, 128);
		controller.optionsButtonIdle = Tex("OptionsButtonIdle", 512, 128);
		controller.quitButtonActive = Tex("QuitButtonActive", 512, 128);
		controller.quitButtonIdle = Tex("QuitButtonIdle", 512, 128);
		controller.gUITextStyle = new GUIStyle();
		controller.transitionTime = 0.5f;

		MainCamera(null, new Vector3(0, 1, -10));

		GameObject audio = Make("Audio", null, Vector3.zero);
		audio.tag = "Audio";
		audio.AddComponent<AudioSource>();
		audio.AddComponent<CrossFader>();
	}

	//	G A M E
	public static void Game () {
		GameObject master = Make("Master", null, Vector3.zero);
		MasterController masterController = master.AddComponent<MasterController>();
		masterController.pauseBG = Tex("PauseBG", 512, 256);
		masterController.damageOverlay = Tex("DamageOverlay", 64, 64);
		masterController.gUITextStyle = new GUIStyle();
		Gui(master);

		// The ground's top is at y = 0
		Box(Make("Ground", null, new Vector3(0, -0.5f, 0)), Vector3.zero, new Vector3(200, 1, 200), false);
		Make("SpawnPoint", null, Vector3.zero).tag = "SpawnPoint";

		// Prefabs, taken out of the scene
		Transform slashVisual = Visual("SlashVisual", 0.3f);
		Transform damageVisual = Visual("DamageVisual", 0.5f);
		blood = Visual("Blood", 0);
		Player(damageVisual, slashVisual);

		// The rig follows the player; the camera sits behind and above it
		GameObject rig = Make("CameraRig", null, Vector3.zero);
		rig.AddComponent<CameraFollow>();
		MainCamera(rig.transform, new Vector3(0, 2, -4)).AddComponent<CameraControl>();

		GameObject audio = Make("Audio", null, Vector3.zero);
		audio.tag = "Audio";
		audio.AddComponent<AudioSource>();
		audio.AddComponent<AudioScapeController>();

		// The waypoints: around the spawn, behind it, and out to the camp far behind
		Transform paths = Make("Pathfinding", null, Vector3.zero).AddComponent<Pathfinding>().transform;
		Waypoint start = Point(paths, "WaypointStart", 0, 2);
		Waypoint east = Point(paths, "WaypointEast", 5, 2);
		Waypoint west = Point(paths, "WaypointWest", -6, -1);
		Waypoint back = Point(paths, "WaypointBack", 0, -6);
		Waypoint far = Point(paths, "WaypointFar", -4, -14);
		Waypoint outpost = Point(paths, "WaypointOutpost", -12, -22);
		Waypoint camp = Point(paths, "WaypointCamp", 6, -20);
		camp.type = WaypointType.WaitHere;
		Link(start, east);
		Link(start, west);
		Link(start, back);
		Link(west, back);
		Link(back, far);
		Link(far, camp);
		Link(far, outpost);
		Link(outpost, camp);

		// The aggressive gnome walks towards the player and sees it once within 5, after its first
		// second; the other two face away; the far gnome is out of sight and walks to the camp
		Gnome("GnomeAggressive", 1, 5.8f, 180, GnomeFightStyle.Aggressive, false);
		Gnome("GnomeSmart", -3, -1, 270, GnomeFightStyle.Smart, false);
		Gnome("GnomeShooter", 0, -3, 180, GnomeFightStyle.Shooter, false);
		Gnome("GnomeFar", -14, -24, 180, GnomeFightStyle.Smart, false);
		Gnome("GnomePlaceholder", 4, -4, 270, GnomeFightStyle.Smart, true);
		// Past the ground's edge: it drops out of the world
		Gnome("GnomePlaceholderOverPit", -110, 0, 90, GnomeFightStyle.Smart, true);

		// The finish line lies ahead across the path; the ending runs along its forward
		GameObject finish = Make("FinishLine", null, new Vector3(0, 0, 16));
		finish.tag = "FinishLine";
		Box(finish, new Vector3(0, 2, 0), new Vector3(12, 4, 1), true);
		finish.AddComponent<FinishLine>();

		Lamp("Lamp", new Vector3(2, 2.5f, 6), 0);
		Lamp("LampLater", new Vector3(-2, 2.5f, 10), 1);
		// A fire's light of its own, as its glow sets the intensity that a lamp's flicker sets
		Light fire = Make("Fire", null, new Vector3(-3, 1, 8)).AddComponent<Light>();
		fire.intensity = 1;
		fire.range = 4;
		fire.gameObject.AddComponent<FireGlowBehaviour>();

		// Snapped to (-2, 0.25, 5.25) on start
		GameObject prop = Make("Prop", null, new Vector3(-2.1f, 0.37f, 5.2f));
		prop.AddComponent<PropShaker>().shakeAmount = 2;
		prop.AddComponent<FlickerFixer>();

		GameObject particles = Make("Particles", null, new Vector3(1, 0.5f, 8));
		particles.AddComponent<ParticleSystem>();
		particles.AddComponent<ParticleController>();

		// Off the paths: its collider is baked from a 2-unit mesh at scale 2
		GameObject cave = Make("RiggedCave", null, new Vector3(30, 0, 30));
		cave.transform.localScale = new Vector3(2, 2, 2);
		GameObject caveMesh = Make("CaveMesh", cave.transform, Vector3.zero);
		caveMesh.AddComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh { name = "Cave", vertices = new Vector3[] { new Vector3(-1, 0, -1), new Vector3(1, 2, 1) } };
		caveMesh.AddComponent<MeshCollider>();
		cave.AddComponent<RiggedCave>().mesh = caveMesh.transform;
	}

	//	F I N I S H
	public static void Finish () {
		GameObject end = Make("EndScreen", null, Vector3.zero);
		Gui(end);
		EndScreenController controller = end.AddComponent<EndScreenController>();
		controller.quitButtonActive = Tex("QuitButtonActive", 512, 128);
		controller.quitButtonIdle = Tex("QuitButtonIdle", 512, 128);
	}

	//	P L A Y E R
	/// <summary>
	/// The player, named and tagged "Player", on the default layer.
	/// </summary>
	static void Player (Transform damageVisual, Transform slashVisual) {
		GameObject player = Make("Player", null, Vector3.zero);
		player.tag = "Player";
		CharacterController controller = Controller(player, 0.35f, 1.8f);
		Rigidbody body = player.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;

		PlayerMovement movement = player.AddComponent<PlayerMovement>();
		movement.runSpeed = 4;
		movement.backwardSpeed = -2;
		movement.strafeSpeed = 3;
		movement.controller = controller;
		// A tap jumps about 0.94 high; held, the jump grows to about 2.03
		movement.minimumJumpPower = 4;
		movement.maximumJumpPower = 7;
		movement.jumpSensitivityMultiplier = 15;

		PlayerStats stats = player.AddComponent<PlayerStats>();
		stats.damageVisual = damageVisual;
		stats.modelPrefab = Engine.MakePrefab(Model(null, slashVisual)).transform;
		stats.thisModel = Model(player.transform, slashVisual).transform;
	}

	// The model that the ragdoll and the respawn swap: animator, ragdoll, health orb, arm and blade
	static GameObject Model (Transform parent, Transform slashVisual) {
		GameObject model = Make("Model", parent, Vector3.zero);
		model.AddComponent<Animator>();
		Bone("Chest", model.transform, new Vector3(0, 1.3f, 0), new Vector3(0.5f, 0.6f, 0.3f));
		Bone("Legs", model.transform, new Vector3(0, 0.5f, 0), new Vector3(0.4f, 0.9f, 0.3f));

		GameObject orb = Make("HealthOrb", model.transform, new Vector3(0, 1.3f, -0.25f));
		Light glow = orb.AddComponent<Light>();
		glow.intensity = 2;
		glow.range = 2;
		glow.color = Color.green;
		orb.AddComponent<Renderer>().material = new Material("HealthOrb");
		orb.AddComponent<HealthOrbBehaviour>();

		Vector3 shoulder = new Vector3(0.4f, 1.1f, 0.2f);
		GameObject arm = Make("MechArm", model.transform, shoulder);
		arm.tag = "MechArm";
		Make("MechBlade", arm.transform, new Vector3(0, 0, 0.5f)).tag = "MechBlade";

		// The blade's collider reaches 0.8 ahead of the arm, which it follows
		GameObject blade = Make("Blade", model.transform, shoulder);
		Box(blade, new Vector3(0, 0, 0.4f), new Vector3(0.3f, 0.3f, 0.8f), false);
		Rigidbody body = blade.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		PlayerCombat combat = blade.AddComponent<PlayerCombat>();
		combat.slashVisual = slashVisual;
		combat.attackCooldown = 0.5f;
		return model;
	}

	//	G N O M E S
	/// <summary>
	/// A gnome on the ground at x, z turned yaw degrees, with weapon, hand items and ragdoll. A
	/// placeholder gets PlaceholderAI instead of GnomeAI, GnomeBehaviour and the control script.
	/// </summary>
	static void Gnome (string name, float x, float z, float yaw, GnomeFightStyle style, bool placeholder) {
		GameObject gnome = Make(name, null, new Vector3(x, 0, z));
		gnome.transform.rotation = Quaternion.Euler(0, yaw, 0);
		gnome.AddComponent<Animator>();
		CharacterController controller = Controller(gnome, 0.3f, 1.1f);
		CapsuleCollider capsule = gnome.AddComponent<CapsuleCollider>();
		capsule.center = controller.center;
		capsule.radius = controller.radius;
		capsule.height = controller.height;
		gnome.AddComponent<Rigidbody>().isKinematic = true;
		gnome.AddComponent<Renderer>().material = new Material("Gnome");

		// The weapon's trigger reaches 1.6 ahead, so it touches a player up to about 1.9 away
		GameObject weapon = Make("Weapon", gnome.transform, new Vector3(0, 0.7f, 0));
		Box(weapon, new Vector3(0, 0, 0.8f), new Vector3(1.2f, 0.5f, 1.6f), true);
		weapon.AddComponent<GnomeAttackHandler>();
		weapon.layer = 2;

		Transform left = Hand("LeftHandItem", gnome.transform, -0.3f);
		Transform right = Hand("RightHandItem", gnome.transform, 0.3f);
		Transform ragdoll = Bone("Ragdoll", gnome.transform, new Vector3(0, 0.6f, 0), new Vector3(0.5f, 0.9f, 0.4f));
		Material dead = new Material("DeadGnome");

		if (placeholder) {
			PlaceholderAI ai = gnome.AddComponent<PlaceholderAI>();
			ai.controller = controller;
			ai.deadMaterial = dead;
			ai.leftHandItem = left;
			ai.rightHandItem = right;
			ai.rootTransform = ragdoll;
			ai.blood = blood;
		} else {
			GnomeBehaviour behaviour = gnome.AddComponent<GnomeBehaviour>();
			behaviour.deadMaterial = dead;
			behaviour.leftHandItem = left;
			behaviour.rightHandItem = right;
			behaviour.rootTransform = ragdoll;
			behaviour.blood = blood;
			GnomeAI ai = gnome.AddComponent<GnomeAI>();
			ai.fightStyle = style;
			ai.waypointTolerance = 0.5f;
			// Root motion moves a gnome at its Speed in units a second; the stuck check wants 0.5 at least
			ai.walkSpeedMin = 0.8f;
			ai.walkSpeedMax = 1;
			ai.runSpeedMin = 1.6f;
			ai.runSpeedMax = 2;
			// A gnome in front stops at the player's blade, 1.3 away, so it fights from there
			ai.fightDistanceMin = 1.5f;
			ai.fightDistanceMax = 1.9f;
			gnome.AddComponent<GnomeControlScript>();
		}
	}

	static Transform Hand (string name, Transform gnome, float side) {
		GameObject item = Make(name, gnome, new Vector3(side, 0.6f, 0.2f));
		item.AddComponent<Rigidbody>().isKinematic = true;
		item.AddComponent<FixedJoint>();
		return item.transform;
	}

	//	P I E C E S
	static GameObject Make (string name, Transform parent, Vector3 localPosition) {
		GameObject made = new GameObject(name);
		if (parent != null) made.transform.parent = parent;
		made.transform.localPosition = localPosition;
		made.transform.localRotation = Quaternion.identity;
		return made;
	}

	static Texture2D Tex (string name, int width, int height) {
		return new Texture2D(width, height) { name = name };
	}

	static void Gui (GameObject owner) {
		GUIHandler gui = owner.AddComponent<GUIHandler>();
		gui.pauseBG = Tex("PauseBG", 512, 256);
		gui.fadeOutTexture = Tex("FadeOut", 4, 4);
		gui.cursorSprite = Tex("Cursor", 32, 32);
	}

	static GameObject MainCamera (Transform parent, Vector3 localPosition) {
		GameObject camera = Make("Main Camera", parent, localPosition);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<Bloom>();
		camera.AddComponent<SSAOEffect>();
		return camera;
	}

	static BoxCollider Box (GameObject owner, Vector3 center, Vector3 size, bool trigger) {
		BoxCollider box = owner.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	// Stands on the object's position: the box reaches from its feet to its height
	static CharacterController Controller (GameObject owner, float radius, float height) {
		CharacterController controller = owner.AddComponent<CharacterController>();
		controller.radius = radius;
		controller.height = height;
		controller.center = new Vector3(0, height / 2, 0);
		return controller;
	}

	// A ragdoll body: held still and collider off until the ragdoll goes on
	static Transform Bone (string name, Transform parent, Vector3 localPosition, Vector3 size) {
		GameObject bone = Make(name, parent, localPosition);
		Rigidbody body = bone.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		Box(bone, Vector3.zero, size, false).enabled = false;
		return bone.transform;
	}

	static Waypoint Point (Transform pathfinding, string name, float x, float z) {
		return Make(name, pathfinding, new Vector3(x, 0, z)).AddComponent<Waypoint>();
	}

	static void Link (Waypoint a, Waypoint b) {
		a.connectedWaypoints.Add(b);
		b.connectedWaypoints.Add(a);
	}

	// A lamp that comes on at the given game state and flickers
	static void Lamp (string name, Vector3 position, int state) {
		GameObject lamp = Make(name, null, position);
		Light light = lamp.AddComponent<Light>();
		light.intensity = 1;
		light.range = 8;
		lamp.AddComponent<LightController>().triggerAmbienceState = state;
		LampFlicker flicker = lamp.AddComponent<LampFlicker>();
		flicker.flickerAmount = 0.05f;
		flicker.flickerFrequency = 1;
	}

	// A spawned effect: particles with their material, and a fading light when fadeTime is set
	static Transform Visual (string name, float fadeTime) {
		GameObject visual = new GameObject(name);
		visual.AddComponent<ParticleSystem>();
		visual.AddComponent<Renderer>().material = new Material(name);
		if (fadeTime > 0) {
			visual.AddComponent<Light>();
			visual.AddComponent<LightFader>().fadeTime = fadeTime;
		}
		return Engine.MakePrefab(visual).transform;
	}
}
