// The game's part: the levels, the police, criminal and NPC cars, the spawn point and radar dot, the city and the chase scene "Demo3_Mobile2".
static partial class Scenes {
	/// <summary>
	/// Builds the game prefabs once. The shared pieces (criminal car, NPC car, spawn point, radar
	/// dot, the hit and EMP effects and the oil slick) are made first because the police cars, the
	/// levels and the chase scene take them as arguments.
	/// </summary>
	static void RegisterGame () {
		GameObject criminal = Host.Prefab(null, GameParts.CriminalCar);
		GameObject npc = Host.Prefab(null, GameParts.NpcCar);
		GameObject point = Host.Prefab(null, GameParts.SpawnPoint);
		GameObject dot = Host.Prefab(null, () => Make.Sprite("RadarDot", null, "mapplayer").gameObject);
		GameObject hit = GameParts.Effect("HitEffect");
		GameObject emp = GameParts.Effect("EmpBlast");
		GameObject oil = Host.Prefab(null, GameParts.OilSlick);
		// The three police cars share the same hit, oil and EMP prefabs. They differ only in hp
		// (100, 150, 200) and speed (25, 28, 32), and PoliceCar sets boost to speed + 10, giving
		// 35, 38 and 42.
		GameParts.PoliceCar("Car1", 100, 25, hit, oil, emp);
		GameParts.PoliceCar("Car2", 150, 28, hit, oil, emp);
		GameParts.PoliceCar("Car3", 200, 32, hit, oil, emp);
		// Level arguments are number, money, maxCar, chance and the police spawn index. Using the
		// Road ranges noted above Level: level 1 puts the police at 10 and ALEX at 11, both on
		// Road1. Level 2 puts the police at 0 (Road1), MIKE at 2 (Road1) and ROSE at 17 (Road2).
		// Level 3 puts the police at 13 (Road2) and VICTOR at 29 (Road3).
		GameParts.Level(1, 1000, 8, 0.2f, 10, GameParts.Suspect(11, criminal, "ALEX", "male", "40", "10", "p1", 20));
		GameParts.Level(2, 2000, 10, 0.3f, 0, GameParts.Suspect(2, criminal, "MIKE", "male", "35", "20", "p2", 30),
			GameParts.Suspect(17, criminal, "ROSE", "female", "29", "30", "p3", 30));
		GameParts.Level(3, 3000, 12, 0.4f, 13, GameParts.Suspect(29, criminal, "VICTOR", "male", "52", "50", "p4", 60));
		Host.RegisterScene("CityBuilding", GameParts.City);
		// The lambda closes over the spawn point, NPC car and radar dot prefabs made above, so the
		// scene builder receives those same objects.
		Host.RegisterScene("Demo3_Mobile2", () => GameParts.Game(point, npc, dot));
	}
}

static class GameParts {
	/// <summary>
	/// These layer numbers must match the Host.Layer calls in Scenes.Register (8 NPC, 9 Police, 10
	/// Criminal, 11 EyeCamLayer). The NPC raycast mask and the camera's view-detection mask are
	/// built from them.
	/// </summary>
	const int NPC = 8, Police = 9, Criminal = 10, EyeCam = 11;

	public static GameObject Effect (string name) {
		return Host.Prefab(null, () => Make.Add<ParticleSystem>(name).gameObject);
	}

	/// <summary>
	/// Common base for every car: an object on the given layer with a non-kinematic Rigidbody and a
	/// solid (non-trigger) sphere collider. All three car kinds pass a radius of 2.
	/// </summary>
	static GameObject Car (string name, int layer, float radius) {
		GameObject go = Make.Obj(name);
		go.layer = layer;
		Make.Body(go);
		Make.Sphere(go, radius);
		return go;
	}

	public static GameObject CriminalCar () {
		GameObject go = Car("CriminalCar", Criminal, 2);
		go.AddComponent<CriminalCar>();
		go.AddComponent<SmartAICar2_3>().speed = 12;
		go.AddComponent<Renderer>();
		return go;
	}

	public static GameObject NpcCar () {
		GameObject go = Car("NpcCar", NPC, 2);
		go.rigidbody.mass = 1000;
		NpcCarAI ai = go.AddComponent<NpcCarAI>();
		go.AddComponent<Renderer>();
		ai.isInCamera = go.AddComponent<IsInCamera>();
		ChangeColor paint = go.AddComponent<ChangeColor>();
		paint.body = go.renderer;
		ai.carEffectList = new[] { paint };
		// The mask is 256 + 512 + 1024 = 1792. The NPC rays therefore hit NPC, police and criminal
		// cars but not the EyeCam layer (2048) that the city wall uses.
		ai.raycastLayers = (1 << NPC) | (1 << Police) | (1 << Criminal);
		ai.motoDir = 1;
		ai.speed = ai.oldSpeed = 10;
		// Close enough to a point to take the next, and steering whenever the point is over about 6 degrees off.
		ai.targetRange = 6;
		ai.scale = 0.1f;
		// The Detect child sits 4 units ahead on local z. The trigger sphere of radius 3 on the
		// next line makes it cover from 1 to 7 units in front of the car.
		ai.detect = Make.Add<NPCDetect>("Detect", go.transform, 0, 0, 4);
		Make.Sphere(ai.detect.gameObject, 3, true);
		ai.fireP = Effect("Fire");
		ai.expoP = Effect("Explosion");
		// The wreck gets a renderer and a non-kinematic Rigidbody but no collider.
		ai.breakBody = Host.Prefab(null, () => {
			GameObject wreck = Make.Obj("BrokenCar");
			wreck.AddComponent<Renderer>();
			Make.Body(wreck);
			return wreck;
		});
		return go;
	}

	/// <summary>
	/// TrafficTest receives this as makeCarPoint. Its radius-1 sphere is a trigger, so cars pass
	/// through it.
	/// </summary>
	public static GameObject SpawnPoint () {
		GameObject go = Make.Obj("CarMakerPoint");
		go.AddComponent<CarMakerPoint>();
		Make.Sphere(go, 1, true);
		return go;
	}

	public static GameObject OilSlick () {
		GameObject go = Make.Obj("OilSlick");
		go.AddComponent<OIL>();
		go.AddComponent<Renderer>();
		return go;
	}

	/// <summary>
	/// The name is used both as the prefab name and as the car object's name. CarSelect's stands
	/// use the same names, "Car1" to "Car3".
	/// </summary>
	public static void PoliceCar (string name, float hp, float speed, GameObject hit, GameObject oil, GameObject emp) {
		Host.Prefab(name, () => {
			GameObject go = Car(name, Police, 2);
			PoliceCar police = go.AddComponent<PoliceCar>();
			police.car = go.AddComponent<CarControllerV1_9>();
			// The controller's topSpeed and the PoliceCar's maxSpeed both start at the same value.
			// HP starts equal to MaxHP, so each car begins at full health.
			police.car.topSpeed = police.maxSpeed = speed;
			police.boostSpeed = speed + 10;
			police.HP = police.MaxHP = hp;
			police.hitCarEffect = hit;
			police.oil = oil;
			police.EMP = emp;
			police.effect = Make.Add<ChangeColor>("Body", go.transform);
			police.effect.body = police.effect.gameObject.AddComponent<Renderer>();
			// The flame sits 2 units behind the car. Its emission rate starts at 0, so it emits
			// nothing until that rate is raised.
			police.boostEffect = Make.Add<ParticleSystem>("BoostFlame", go.transform, 0, 0, -2);
			police.boostEffect.emissionRate = 0;
			police.boostEffect.gameObject.AddComponent<Renderer>();
			police.boostEffect.gameObject.AddComponent<ParticlSet>().sortingOrder = 5;
			police.smoke = Make.Add<ParticleSystem>("Smoke", go.transform, 0, 1, 1);
			LensFlare flare = Make.Add<LensFlare>("Siren", go.transform, 0, 1.5f, 0);
			flare.color = Color.red;
			flare.gameObject.AddComponent<PoliceFlare>().light = flare;
			police.light = flare.gameObject;
			police.hpbar = Make.Add<CarHpCtrl>("HpBar", go.transform, 0, 3, 0);
			police.hpbar.bar = Make.Sprite("HpFill", police.hpbar.transform, "hpbar").transform;
			WheelCollider wheel = Make.Add<WheelCollider>("Tire", go.transform, 1, -1.5f, 1.2f);
			WheelRotationControl spin = wheel.gameObject.AddComponent<WheelRotationControl>();
			spin.wheelCollider = wheel;
			spin.speedScale = 5f;
			TankBeltControl belt = Make.Add<TankBeltControl>("Track", go.transform, 0, -1.5f, 0);
			belt.body = go.rigidbody;
			belt.speedScale = 0.1775f;
			belt.beltMaterial = belt.gameObject.AddComponent<Renderer>().material;
			Shadow shadow = Make.Add<Shadow>("Shadow", go.transform, 0, -1.9f, 0);
			shadow.shadow = Make.Sprite("ShadowSprite", shadow.transform, "shadow");
			// Cars ride at the height TrafficTest places them (carInitUpOffset).
			shadow.zeroy = 2;
			shadow.oldy = 0.05f;
			return go;
		});
	}

	/// <summary>
	/// Age and danger are carried as strings, and danger is stored in the level field. ALEX, for
	/// example, becomes positionID 11, hp 20, photo "p1".
	/// </summary>
	public static MissionData Suspect (int point, GameObject car, string name, string gender, string age, string danger, string photo, float hp) {
		return new MissionData { positionID = point, addcar = car, pname = name, gender = gender, age = age, level = danger, photoname = photo, hp = hp };
	}

	// positionIDs and the police index count TrafficTest's spawn points: Road1 0-12, Road2 13-25, Road3 26-33.
	public static void Level (int n, int money, int maxCar, float chance, int policeAt, params MissionData[] suspects) {
		// Every level shares the same targets: 90 for bestTime, 5 for bestAccidant and 0.7 for
		// bestHp. Only money, car count, chance, police index and suspects differ. missionList is
		// the params array, so level 2 carries two suspects.
		Host.Prefab("Level" + n, () => {
			MissionCtrl mission = Make.Add<MissionCtrl>("Level" + n);
			mission.missionList = suspects;
			mission.bestTime = 90;
			mission.bestAccidant = 5;
			mission.bestHp = 0.7f;
			mission.policeCarPositionIndex = policeAt;
			mission.money = money;
			mission.maxCar = maxCar;
			mission.chance = chance;
			mission.smallway = 0;
			return mission.gameObject;
		});
	}

	/// <summary>
	/// The hydrant (x 84) and crate (x 66) get kinematic bodies and solid radius-1 spheres. The
	/// wall at (112, 3, 2) has no body and sits on the EyeCam layer, which is the layer the follow
	/// camera's view detection tests against.
	/// </summary>
	public static void City () {
		Transform city = Make.Add<CityBuildingScene>("CityBuilding").transform;
		HydrantCtrl hydrant = Make.Add<HydrantCtrl>("Hydrant", city, 84, 0, 3);
		hydrant.par = Make.Add<ParticleSystem>("Spray", hydrant.transform);
		Make.Body(hydrant.gameObject, true);
		Make.Sphere(hydrant.gameObject, 1);
		ItemBody crate = Make.Add<ItemBody>("Crate", city, 66, 0, 2);
		Make.Body(crate.gameObject, true);
		Make.Sphere(crate.gameObject, 1);
		GameObject wall = Make.Obj("Wall", city, 112, 3, 2);
		wall.layer = EyeCam;
		Make.Sphere(wall, 4);
	}

	static SmoothFollowConfigure Follow (float distance, float height, float radius, bool detect) {
		// dectLayer is 1 << 11 = 2048, the EyeCam layer alone. Damping (2 and 3) and lerp speed
		// (40) are the same for every configuration.
		return new SmoothFollowConfigure { distance = distance, height = height, heightDamping = 2, rotationDamping = 3, cameraLerpSpeed = 40, radius = radius, dectCameraView = detect, dectLayer = 1 << EyeCam };
	}

	static ItemButton Item (string name, Transform parent, float x) {
		// The button is placed at x along the parent. The 64 × 64 tiled sprite is its mask and the
		// text child shows its count.
		ItemButton item = Make.Add<ItemButton>(name, parent, x);
		item.gameObject.AddComponent<tk2dUIItem>();
		item.mask = Make.Add<tk2dTiledSprite>(name + "Mask", item.transform);
		item.mask.dimensions = new Vector2(64, 64);
		item.numbertext = Make.Text(name + "Count", item.transform);
		return item;
	}

	// A button held down: it sends DownNAME to target when pressed and UpNAME when released.
	static tk2dUIItem Hold (string name, Transform parent, GameObject target) {
		tk2dUIItem item = Make.Button(name, parent, target, null);
		item.SendMessageOnDownMethodName = "Down" + name;
		item.SendMessageOnUpMethodName = "Up" + name;
		return item;
	}

	// One button per method of target, each named prefix + method.
	static void Buttons (Transform parent, GameObject target, string prefix, params string[] methods) {
		for (int i = 0; i < methods.Length; i++) {
			// Buttons stack one unit apart downward. The four pause buttons, for example, land at
			// y 0, -1, -2 and -3, named PauseContinue through PauseMainMenu.
			Make.Button(prefix + methods[i], parent, target, methods[i]).transform.localPosition = new Vector3(0, -i, 0);
		}
	}

	static Transform Panel (string name, Transform parent, string title) {
		// The panel starts at zero scale, so it and everything under it count as hidden until the
		// UITweenCtrl built by Make.Panels brings it up.
		Transform panel = Make.Hidden(Make.Obj(name, parent).transform);
		Make.Text(name + "Title", panel, title);
		return panel;
	}

	/// <summary>
	/// xz holds x,z pairs, one per control point named CP0, CP1, and so on, all at y 0. An odd
	/// count makes xz[i + 1] throw IndexOutOfRangeException.
	/// </summary>
	static CurvySpline Road (string name, Transform parent, params float[] xz) {
		CurvySpline road = Make.Add<CurvySpline>(name, parent);
		for (int i = 0; i < xz.Length; i += 2) {
			Make.Add<CurvySplineSegment>("CP" + i / 2, road.transform, xz[i], 0, xz[i + 1]);
		}
		return road;
	}

	static void End (List<RoadData> side, TrafficCube cube, CurvySpline road, RoadData.RoadType type, float x, float z) {
		// The end is named road name plus enum name, such as "Road1OUT", and is positioned
		// relative to the junction.
		RoadData end = Make.Add<RoadData>(road.name + type, cube.transform, x, 0, z);
		end.road = road;
		end.roadType = type;
		side.Add(end);
	}

	public static void Game (GameObject point, GameObject npc, GameObject dot) {
		SmoothFollow follow = Make.Add<SmoothFollow>("CameraCtrl", null, 0, 20, -20);
		// The small view (distance 10, height 5, radius 60) detects the camera's view and the
		// large one (25, 12, 80) does not. currentFigure is a separate object built with the small
		// values, not a reference to smallFollow.
		follow.smallFollow = Follow(10, 5, 60, true);
		follow.largeFollow = Follow(25, 12, 80, false);
		follow.currentFigure = Follow(10, 5, 60, true);
		follow.image = new Texture2D(4, 4);
		// The camera carries a trigger sphere of radius 60 and a kinematic body.
		Make.Sphere(follow.gameObject, 60, true);
		Make.Body(follow.gameObject, true);
		Camera view = Make.Add<Camera>("Camera", follow.transform);
		follow.scamera = follow.targetCamera = view.transform;
		follow.cameraBlur = view.gameObject.AddComponent<BlurEffect>();
		follow.cameraBlur.enabled = false;
		// MissionCtrl turns the camera on once the cars are placed.
		follow.gameObject.SetActive(false);

		// The item buttons are made before GameRunCtrl, so their Start runs before its Start sets their counts.
		InGameUI ui = Make.Add<InGameUI>("UI");
		// inUI holds the driving controls, items, time, light toggle and minimap. The pause
		// holder, card, lose info and panels sit directly under the UI object.
		Transform inUI = ui.inUI = Make.Obj("InUI", ui.transform).transform;
		Transform items = Make.Obj("Items", inUI, -6.483f, 0.1f).transform;
		// The three item buttons sit at x 0, 1.2 and 2.4 inside Items, which itself sits at
		// (-6.483, 0.1).
		ItemButton boost = Item("Boost", items, 0), oil = Item("Oil", items, 1.2f), emp = Item("Emp", items, 2.4f);
		GameRunCtrl run = Make.Add<GameRunCtrl>("GameRunCtrl");
		run.mainCamera = follow;
		run.ui = ui;
		run.boostButton = boost;
		run.oliButton = oil;
		run.empButton = emp;
		run.buttonTransfrom = items;

		// The UI camera sees one unit as 100 pixels at its distance of 10, so the wheel's centre is at (240, 120) on screen.
		ui.uicamera = Make.Add<Camera>("UICamera", ui.transform, 0, 0, -10);
		// With tan(half-angle) = 0.36 at distance 10, the half-height is 3.6 units. That makes 7.2
		// units across, or 720 pixels at 100 per unit. The wheel at (-4, -2.4) then lies 400
		// pixels left of and 240 pixels below the centre.
		ui.uicamera.fieldOfView = 2 * MathF.Atan(0.36f) * Mathf.Rad2Deg;
		ui.carDir = Make.Add<CarUICtrl>("Wheel", inUI, -4, -2.4f);
		ui.carDir.uicamera = ui.uicamera;
		ui.carDir.radius = 100;
		Make.Sprite("WheelSprite", ui.carDir.transform, "wheel");
		// Each Hold button sends DownGas/UpGas, DownBreak/UpBreak and so on to the UI object.
		// Commands.Wired accepts those names, so "send" can drive them.
		ui.gasButton = Hold("Gas", inUI, ui.gameObject);
		ui.breakButton = Hold("Break", inUI, ui.gameObject);
		ui.leftButton = Hold("Left", inUI, ui.gameObject);
		ui.rightButton = Hold("Right", inUI, ui.gameObject);
		ui.timeTxt = Make.Text("Time", inUI, "0s");
		ui.lightButton = Make.Add<tk2dUIToggleButton>("Light", inUI, 6, 3);
		ui.keyboardSound = Make.Add<AudioSource>("KeyboardSound", ui.transform);

		MiniMap map = ui.minimap = Make.Add<MiniMap>("MiniMap", inUI, 5, 2.5f);
		map.mapscale = 100;
		map.mapParent = Make.Obj("MapParent", map.transform).transform;
		map.map = Make.Sprite("Map", map.mapParent, "map").transform;
		map.player = Make.Sprite("MapPlayer", map.map, "policearrow").transform;
		// The radar dot prefab built in RegisterGame is what the minimap gets for cars other than
		// the player.
		map.othersptite = dot;
		Make.Sprite("MapNorth", map.mapParent, "north").gameObject.AddComponent<ButtonKeepRotation>();

		ui.pause = Make.Obj("PauseHolder", ui.transform).transform;
		Make.Button("PauseButton", ui.pause, run.gameObject, "Pause");
		ui.card = Make.Add<Card>("Card", ui.transform);
		// The card starts at zero scale. Its photo starts as "p0" and the suspects carry "p1" to
		// "p4".
		Make.Hidden(ui.card.transform);
		ui.card.info = Make.Text("CardInfo", ui.card.transform);
		ui.card.photo = Make.Sprite("CardPhoto", ui.card.transform, "p0");
		Make.Button("Skip", ui.card.transform, run.gameObject, "SkipMissionInfo");
		ui.loseinfo = Make.Add<LoseInfo>("LoseInfo", ui.transform);
		ui.loseinfo.txt = Make.Text("LoseText", ui.loseinfo.transform);

		Transform pause = Panel("Pause", ui.transform, "PAUSED");
		// Each entry sends its bare method name (Continue, PlayAgain, and so on) to GameRunCtrl,
		// while the button object is named with the prefix.
		Buttons(pause, run.gameObject, "Pause", "Continue", "PlayAgain", "SelectLevel", "MainMenu");
		Transform over = Panel("GameOver", ui.transform, "GAME OVER");
		ui.overDetailInfo = Make.Text("OverDetail", over, "The suspects got away.\nYour car is a wreck.");
		ui.overDetailInfoDuration = 2;
		ui.overDetailInfoDelay = 0.5f;
		Buttons(over, run.gameObject, "Over", "PlayAgain", "SelectLevel", "MainMenu");
		Transform won = Panel("GameWin", ui.transform, "MISSION COMPLETE");
		Buttons(won, run.gameObject, "Win", "NextLevel", "PlayAgain", "SelectLevel", "MainMenu");
		// The two notices are children of the win panel, so they are hidden both by their own zero
		// scale and by the win panel's.
		Transform first = Panel("WinPosition1", won, "REWARD ALREADY PAID");
		Transform second = Panel("WinPosition2", won, "NO NEW STARS");

		WinMenu win = ui.winmenu = Make.Add<WinMenu>("WinMenu", won);
		win.levelinfotxt = new[] { Make.Text("WinTime", win.transform), Make.Text("WinAccident", win.transform), Make.Text("WinDamage", win.transform) };
		win.rewardtxt = Make.Text("RewardText", Make.Obj("Reward", win.transform).transform);
		win.stars = new[] { Make.Sprite("Star1", win.transform, "star"), Make.Sprite("Star2", win.transform, "star"), Make.Sprite("Star3", win.transform, "star") };
		win.iss = new int[3];
		win.hit = Make.Sprite("Stamp", win.transform, "caught").transform;
		win.starBonusParent = Make.Obj("StarBonus", win.transform).transform;
		win.starGradeCounttxt = Make.Text("StarCount", win.starBonusParent);
		win.starGradeRatiotxt = Make.Text("StarRatio", win.starBonusParent);
		win.starGradeTotalBonustxt = Make.Text("StarTotal", win.starBonusParent);
		win.totalBouns = Make.Text("TotalBonus", win.transform);
		// Five panels are registered under their object names: Pause, GameOver, GameWin,
		// WinPosition1 and WinPosition2.
		Make.Panels(pause, over, won, first, second);

		Make.Obj("MapCenter");
		TrafficTest traffic = Make.Add<TrafficTest>("TrafficTest");
		traffic.makeCarPoint = point;
		traffic.carPointTargetParent = Make.Obj("CarPoints", traffic.transform).transform;
		traffic.car = new[] { npc };
		traffic.carList = new List<NpcCarAI>();
		traffic.nousecar = new List<GameObject>();
		traffic.makeList = new List<CarMakerPoint>();
		// Road2 is Road1 with every coordinate negated, a half-turn about the junction. Road3 runs
		// from (-4, 2) out to (-60, -60) and back to (-2, -4).
		CurvySpline r1 = Road("Road1", traffic.transform, -2, 4, -2, 90, 90, 90, 90, 2, 4, 2);
		CurvySpline r2 = Road("Road2", traffic.transform, 2, -4, 2, -90, -90, -90, -90, -2, -4, -2);
		CurvySpline r3 = Road("Road3", traffic.transform, -4, 2, -60, 2, -60, -60, -2, -4);
		traffic.roads = new[] { r1, r2, r3 };
		TrafficCube cube = Make.Add<TrafficCube>("Junction", traffic.transform);
		// Each road's OUT end is placed at its first control point and its IN end at its last.
		// Road1 leaves at (-2, 4) on the up side and returns at (4, 2) on the right; Road3 leaves
		// at (-4, 2) on the left and returns at (-2, -4) below.
		End(cube.up, cube, r1, RoadData.RoadType.OUT, -2, 4);
		End(cube.right, cube, r1, RoadData.RoadType.IN, 4, 2);
		End(cube.down, cube, r2, RoadData.RoadType.OUT, 2, -4);
		End(cube.down, cube, r3, RoadData.RoadType.IN, -2, -4);
		End(cube.left, cube, r3, RoadData.RoadType.OUT, -4, 2);
		End(cube.left, cube, r2, RoadData.RoadType.IN, -4, -2);
		traffic.trafficCubeList.Add(cube);
	}
}
