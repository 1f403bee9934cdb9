// The game scene, each part played as the player does through the typed commands.
public class GameSceneTests : GameTest {
	// Plays frames until done holds, at most a minute of game time.
	static void Until (Func<bool> done) {
		for (int i = 0; i < 3000 && !done(); i++) {
			Host.Frame();
		}
		// Checking done once more after the loop makes running out of frames fail the test here,
		// rather than in whatever assertion follows.
		Assert.True(done());
	}

	// Plays frames until the police car is hurt; gives the HP it lost over the impact speed (its velocity less the other's).
	static float Hit (PoliceCar police, Rigidbody other = null) {
		// HP and impact speed are read before each frame, so the ratio uses the closing speed from
		// just before the hit: 7 HP lost at an impact speed of 10 gives 0.7. No damage within 1000
		// frames gives 0, which fails any caller expecting a ratio.
		for (int i = 0; i < 1000; i++) {
			float hp = police.HP;
			Vector3 impact = police.rigidbody.velocity - (other != null ? other.velocity : Vector3.zero);
			Host.Frame();
			if (police.HP < hp) {
				return (hp - police.HP) / impact.magnitude;
			}
		}
		return 0;
	}

	// Level 1 with control type ctrl, after a second of the given input.
	static Transform Drive (int ctrl, params string[] input) {
		// The control type is stored before Play loads the level, and the test using this expects
		// the shown controls to follow it.
		PlayerPrefs.SetInt("Ctrl", ctrl);
		Transform car = Play(1).policeCar.transform;
		Run(input);
		Run("wait 1");
		return car;
	}

	/// <summary>
	/// An object counts as shown while GameObject.Find can find it by name.
	/// </summary>
	static bool Shown (string name) {
		return GameObject.Find(name) != null;
	}

	[Fact]
	public void MissionIntroShowsEachSuspectThenSkipsToPlay () {
		GameRunCtrl run = Play(2, false);
		MissionData[] suspects = run.mission.missionList;
		List<CarMakerPoint> points = TrafficTest.single.makeList;
		// Each suspect's car starts within 5 units of its spawn point (points 2 and 17). The
		// police car must sit exactly 2 above point 0, since Assert.Equal goes through
		// Vector3.Equals, which compares exactly rather than with the tolerant ==.
		Assert.InRange(Vector3.Distance(suspects[0].car.transform.position, points[2].transform.position), 0, 5);
		Assert.InRange(Vector3.Distance(suspects[1].car.transform.position, points[17].transform.position), 0, 5);
		Assert.Equal(points[0].transform.position + Vector3.up * 2, run.policeCar.transform.position);
		string first = Run("show");
		// The doubled backslashes make the expected text hold a backslash followed by n rather
		// than line breaks, so the card text must carry them literally.
		Assert.Contains("CardInfo: NAME:MIKE\\nGENDER:male\\nAGE:35\\n\\nDANGER:20", first);
		Assert.Contains("CardPhoto: p2", first);
		Assert.DoesNotContain("Time:", first);
		Assert.Same(suspects[0].car.transform, run.mainCamera.target);
		Assert.Contains("Sound: policetalk2", Log);
		// At 4.5 s the first card is still up. By 5.1 s the second (photo p3) has replaced it and
		// the camera has moved to the second suspect.
		Run("wait 4.5");
		Assert.Contains("NAME:MIKE", Run("show"));
		Run("wait 0.6");
		Assert.Contains("CardPhoto: p3", Run("show"));
		Assert.Same(suspects[1].car.transform, run.mainCamera.target);
		// Damage during the intro leaves HP at 100, while the same 10 after skipping takes it to
		// 90.
		run.policeCar.Damage(10);
		Assert.Equal(100, run.policeCar.HP);
		// Skipping starts play with the timer at 0s and the camera back on the police car.
		string play = Run("send GameRunCtrl SkipMissionInfo", "wait 0.1", "show");
		Assert.DoesNotContain("CardInfo", play);
		Assert.Contains("Time: 0s", play);
		Assert.Same(run.policeCar.transform, run.mainCamera.target);
		run.policeCar.Damage(10);
		Assert.Equal(90, run.policeCar.HP);
	}

	[Fact]
	public void DrivingByTiltButtonsAndWheel () {
		// The car starts heading 270 (along -x); turning right raises the heading. The wheel's centre is at (240, 120), radius 100.
		Transform car = Drive(1, "send UI DownGas", "tilt 0.5");
		Assert.True(Shown("Gas") && !Shown("Left") && !Shown("Wheel"));
		Assert.InRange(car.eulerAngles.y, 280, 359);
		// Button control adds Left and Right, and holding Left lowers the heading below 270.
		car = Drive(2, "send UI DownGas", "send UI DownLeft");
		Assert.True(Shown("Gas") && Shown("Left") && Shown("Right") && !Shown("Wheel"));
		Assert.InRange(car.eulerAngles.y, 180, 260);
		// The touch is (70, 70) from the wheel's centre, about 99 away and so inside its radius of
		// 100. Being on the right side, it raises the heading as tilt did.
		car = Drive(0, "touch 310 190");
		Assert.True(Shown("Wheel") && !Shown("Gas"));
		Assert.InRange(car.eulerAngles.y, 280, 359);
		Assert.InRange(car.position.x, 70, 88);
		// Let go, the wheel recentres within 0.1 s and the rolling car stops turning.
		Run("untouch", "wait 0.1");
		float heading = car.eulerAngles.y;
		Run("wait 1.4");
		// A precision of 1 compares the headings rounded to one decimal place.
		Assert.Equal(heading, car.eulerAngles.y, 1);
		// About 1 + 0.1 + 1.4 = 2.5 s have passed since the input, and the timer shows 2s.
		Assert.Contains("Time: 2s", Run("show"));
		Transform camera = GameObject.Find("CameraCtrl").transform;
		// The camera stays 9 to 13 units from the car and behind it: the car lies ahead of the
		// camera along the car's own forward.
		Assert.InRange(Vector3.Distance(camera.position, car.position), 9, 13);
		Assert.True(Vector3.Dot(car.position - camera.position, car.forward) > 0);
	}

	[Fact]
	public void TrafficSpawnsDrivesOnPoolsReusesAndCountsAccidents () {
		GameRunCtrl run = Play(3);
		TrafficTest traffic = TrafficTest.single;
		// Road2's first segment runs 86 units from spawn point 13: points at 0, 30 and 60.
		Assert.Equal(34, traffic.makeList.Count);
		Assert.Equal(30, Vector3.Distance(traffic.makeList[13].transform.position, traffic.makeList[14].transform.position), 3);
		// At the start some cars drive, but fewer than maxCars, and every object in nousecar is
		// inactive. The pool is copied so later checks see the starting set.
		Assert.InRange(traffic.carList.Count, 1, traffic.maxCars - 1);
		List<GameObject> pooled = traffic.nousecar.ToList();
		Assert.All(pooled, car => Assert.False(car.activeSelf));
		// Each starting car's road is kept, so a starting car later found on a different road
		// shows that cars get moved to other roads.
		Dictionary<NpcCarAI, CurvySpline> roads = traffic.carList.ToDictionary(car => car, car => car.trafficWay);
		// Two seconds parked, then backing into the junction's traffic.
		Run("wait 2", "send UI DownBreak", "wait 4");
		// By now all maxCars are in use, hircarTims counts two accidents, and some car has
		// iscanuse false with reBacktime above 5.
		Assert.Equal(traffic.maxCars, traffic.carList.Count);
		Assert.Contains(traffic.carList, car => roads.ContainsKey(car) && roads[car] != car.trafficWay && car.gameObject.activeSelf);
		Assert.Equal(2, run.hircarTims);
		Assert.Contains(traffic.carList, car => !car.iscanuse && car.reBacktime > 5);
		// The cars that the camera sees drive under physics; one behind it drives as a kinematic body.
		Assert.Contains(traffic.carList, car => car.gameObject.activeSelf && !car.rigidbody.isKinematic);
		// A z below 0 from WorldToScreenPoint means the car is behind the camera.
		Assert.Contains(traffic.carList, car => car.gameObject.activeSelf && car.rigidbody.isKinematic && Camera.main.WorldToScreenPoint(car.transform.position).z < 0);
		// Driving back to the junction, the pool's cars are used again.
		Run("send UI DownGas", "wait 5");
		// At least one object that sat in the pool at the start is active again.
		Assert.Contains(pooled, car => car.activeSelf);
	}

	[Fact]
	public void DamageByWhatIsHitAndWhere () {
		// Parked two seconds, the first NPC car runs into the back; then the hydrant (within the safe second), the crate and the criminal ahead.
		PoliceCar police = Play(1).policeCar;
		Run("wait 2", "send UI DownGas");
		// The rear impact speed is the police car's velocity less the NPC car's, and the HP lost
		// per unit of it rounds to 0.7.
		Assert.Equal(0.7f, Hit(police, TrafficTest.single.carList[0].rigidbody), 1);
		Material paint = police.effect.body.material;
		// Right after a hit _white is 1, and both the paint's red channel and the HP bar's width
		// follow HP/100: 93 HP gives 0.93.
		Assert.Equal(1, paint.GetFloat("_white"));
		Assert.Equal(police.HP / 100, paint.GetColor("_Color").r, 3);
		Assert.Equal(police.HP / 100, GameObject.Find("HpFill").transform.localScale.x, 3);
		float hp = police.HP;
		// 0.9 s later _white is back to 0. The hydrant, hit inside that time, is knocked loose and
		// sprays but costs no HP.
		Run("wait 0.9");
		Assert.Equal(0, paint.GetFloat("_white"));
		Assert.False(Get<HydrantCtrl>("Hydrant").rigidbody.isKinematic);
		Assert.True(Get<ParticleSystem>("Spray").isPlaying);
		Assert.Equal(hp, police.HP);
		// The crate costs 0.1 HP per unit of impact speed and the criminal ahead costs 0.3.
		Assert.Equal(0.1f, Hit(police), 1);
		Assert.True(Get<ItemBody>("Crate").ishit);
		Assert.Equal(0.3f, Hit(police), 1);
		// Ten seconds on, the hydrant, crate and spray are all gone.
		Run("wait 10");
		Assert.False(Shown("Hydrant") || Shown("Crate") || Shown("Spray"));
		// Backing into the EyeCamLayer wall behind the start.
		police = Play(1).policeCar;
		Run("send UI DownBreak");
		Assert.Equal(0.5f, Hit(police), 1);
	}

	[Fact]
	public void ItemsSpendBoostDropOilPlaceEmpAndLock () {
		// The stock is set before the level loads: two boosts, one oil, one EMP.
		PlayerPrefs.SetInt("Boost", 2);
		PlayerPrefs.SetInt("Oil", 1);
		PlayerPrefs.SetInt("Emp", 1);
		PoliceCar police = Play(1).policeCar;
		Run("send UI DownGas", "wait 2");
		float speed = police.rigidbody.velocity.magnitude;
		Run("tap Boost", "tap Oil", "tap Emp");
		// One tap of each spends one, so 2, 1, 1 become 1, 0, 0.
		Assert.Equal(new[] { 1, 0, 0 }, new[] { "Boost", "Oil", "Emp" }.Select(item => PlayerPrefs.GetInt(item)));
		// The boost adds 20 to the current speed at once, sets the boost emission to 25 and shows
		// the mask at its full height of 64. The EMP blast is made as a child of the police car.
		Assert.Equal(speed + 20, police.rigidbody.velocity.magnitude, 1);
		Assert.Equal(25, police.boostEffect.emissionRate);
		tk2dTiledSprite mask = Get<tk2dTiledSprite>("BoostMask");
		Assert.Equal(64, mask.dimensions.y);
		Assert.NotNull(police.transform.Find("EmpBlast(Clone)"));
		Transform oil = GameObject.Find("OilSlick").transform;
		// After 2.5 s the speed is back to maxSpeed, the emission is 0 and the mask is partway, at
		// 25 to 40. The slick lies scaled to 10, fully opaque, at height 0.1.
		Run("wait 2.5");
		Assert.Equal(police.maxSpeed, police.rigidbody.velocity.magnitude, 1);
		Assert.Equal(0, police.boostEffect.emissionRate);
		Assert.InRange(mask.dimensions.y, 25, 40);
		Assert.Equal(new Vector3(10, 10, 10), oil.localScale);
		Assert.Equal(1, oil.renderer.material.color.a);
		Assert.Equal(0.1f, oil.position.y, 3);
		// The count is still x1, so a boost tapped 2.5 s after the last one is not spent.
		Run("tap Boost", "wait 2.6");
		Assert.Contains("BoostCount: x1", Run("show"));
		// These taps spend the last boost. With no oil left the oil tap drops no slick, and the
		// first slick is gone.
		Run("tap Boost", "wait 6", "tap Boost", "tap Oil");
		Assert.False(Shown("OilSlick"));
		// Carriage returns are dropped and the newline is matched, so x0 must be the whole count
		// and not the start of a longer one.
		Assert.Contains("BoostCount: x0\n", Run("show").Replace("\r", ""));
		Assert.Equal(64, mask.dimensions.y);
		Assert.Equal(new[] { 0, 0, 0 }, new[] { "Boost", "Oil", "Emp" }.Select(item => PlayerPrefs.GetInt(item)));
	}

	[Fact]
	public void SirenSwitchesWithTheLightToggle () {
		Play(1);
		// The siren and police sound run at the start here. Tapping Light turns both off and
		// stores 0 in IsLightOn.
		Assert.True(Shown("Siren") && AudioController.IsPlaying("police"));
		Run("tap Light");
		Assert.Equal(0, PlayerPrefs.GetInt("IsLightOn"));
		Assert.False(Shown("Siren") || AudioController.IsPlaying("police"));
		// The stored 0 carries into the next play, which starts dark until Light is tapped again.
		Play(1);
		Assert.False(Shown("Siren") || AudioController.IsPlaying("police"));
		Run("tap Light");
		Assert.Equal(1, PlayerPrefs.GetInt("IsLightOn"));
		Assert.True(Shown("Siren") && AudioController.IsPlaying("police"));
	}

	[Fact]
	public void MiniMapKeepsThePoliceCentredAndPinsFarCriminals () {
		Play(1);
		Transform parent = GameObject.Find("MapParent").transform, arrow = GameObject.Find("MapPlayer").transform;
		tk2dSprite dot = Get<tk2dSprite>("RadarDot(Clone)");
		Run("wait 0.1");
		// At 0.1 s the criminal's dot shows as mapplayer, 0.2 to 0.5 from the map centre. By 3 s
		// it has become mapplayerpoint, held at 0.62.
		Assert.Equal("mapplayer", dot.spriteName);
		Assert.InRange(Vector2.Distance(parent.position, dot.transform.position), 0.2f, 0.5f);
		Run("wait 3");
		Assert.Equal("mapplayerpoint", dot.spriteName);
		Assert.Equal(0.62f, Vector2.Distance(parent.position, dot.transform.position), 3);
		Run("send UI DownGas", "wait 2");
		// While driving, the map keeps the player's arrow exactly on its centre and turns, here to
		// 270–300 degrees about z.
		Assert.Equal(0, Vector2.Distance(parent.position, arrow.position), 3);
		Assert.InRange(parent.eulerAngles.z, 270, 300);
		Run("wait 5");
		// Five seconds on, the dot is gone.
		Assert.False(Shown("RadarDot(Clone)"));
	}

	[Fact]
	public void WinScreenPaysUnlocksAndGoesOn () {
		Play(1);
		Run("send UI DownGas");
		// Until waits for the Win sound to appear in the log.
		Until(() => Log.Contains("Sound: Win"));
		Run("wait 3.2");
		string typing = Run("show");
		Assert.Contains("MISSION COMPLETE", typing);
		// 3.2 s later the texts are still typing: the time line holds at most 19 of its padding
		// spaces and no value yet.
		Assert.Matches("WinTime: TIME: {0,19}\n", typing.Replace("\r", ""));
		Run("wait 4");
		string won = Run("show");
		// Once typed, the reward of 1000 plus the 45000 star total gives 46000. All of it goes to
		// Coin, and Level2 is unlocked.
		foreach (string line in new[] { "WinTime: TIME:                    7s/90s", "WinAccident: ACCIDENT:            0/5", "WinDamage: DAMAGE:               0.10/0.70",
			"RewardText: +1000", "Star3: star RGBA(1.000, 1.000, 1.000, 1.000)", "StarCount: x3", "StarTotal: +45000", "TotalBonus: 46000" }) {
			Assert.Contains(line, won);
		}
		Assert.Equal(46000, PlayerPrefs.GetInt("Coin"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level2"));
		// NextLevel goes to CarSelect with nowLevel set to 2.
		Run("send GameRunCtrl NextLevel", "wait 1.1");
		Assert.Equal("CarSelect", Application.loadedLevelName);
		Assert.Equal(2, Main.Sington().nowLevel);
		// LevelSelect counts the three levels, so after Level3 the game is over.
		PlayerPrefs.SetInt("Level3", 1);
		Open("LevelSelect");
		Run("wait 0.1", "tap 03");
		// Won at once, as when its one criminal is caught.
		Play(3).GameWin();
		Run("wait 3.2", "send GameRunCtrl NextLevel", "wait 1.1");
		Assert.Equal("Cover", Application.loadedLevelName);
	}

	[Fact]
	public void LoseCirclesTheCrashAndShowsGameOver () {
		// Low HP, then backing into the EyeCamLayer wall behind the start.
		GameRunCtrl run = Play(1);
		run.policeCar.HP = 5;
		Run("send UI DownBreak");
		// The crash logs PoliceHit and keyborad, and the police car's smoke starts.
		Until(() => Log.Contains("Sound: PoliceHit"));
		Assert.Contains("Sound: keyborad", Log);
		Assert.True(run.policeCar.smoke.isPlaying);
		Run("wait 0.5");
		// Half a second on, the camera is in type 2, and its yaw changes over the next two seconds
		// as it circles.
		Assert.Equal(2, run.mainCamera.cameraType);
		float angle = run.mainCamera.transform.eulerAngles.y;
		Run("wait 2");
		Assert.NotEqual(angle, run.mainCamera.transform.eulerAngles.y);
		// The lose text is typed out: only part of it shows after 2.5 s, and the whole sentence
		// 1.5 s later.
		Assert.Matches("LoseText: Your po[^!]*\n", Run("show").Replace("\r", ""));
		Run("wait 1.5");
		Assert.Contains("LoseText: Your police car crashed!", Run("show"));
		// The game over detail types in the same way while KeyboardSound plays, and the sound
		// stops once the last sentence is out.
		string over = Run("wait 2", "show").Replace("\r", "");
		Assert.Contains("GameOverTitle: GAME OVER", over);
		Assert.Matches("OverDetail: The sus[^\n]*\n", over);
		Assert.DoesNotContain("wreck", over);
		Assert.True(Get<AudioSource>("KeyboardSound").isPlaying);
		Run("wait 2");
		Assert.Contains("Your car is a wreck.", Run("show"));
		Assert.False(Get<AudioSource>("KeyboardSound").isPlaying);
	}

	[Fact]
	public void PauseMenuStopsResumesReplaysAndLeaves () {
		GameRunCtrl run = Play(1);
		CityBuildingScene city = CityBuildingScene.GetInstance();
		// The car is paused half a second into driving. Its place, the tire's turn and the track's
		// texture offset are kept to check that a second of pause leaves each exactly as it was.
		Run("send UI DownGas", "wait 0.5", "send GameRunCtrl Pause");
		Vector3 at = run.policeCar.transform.position;
		Transform tire = GameObject.Find("Tire").transform;
		Quaternion wheel = tire.localRotation;
		Material track = Get<Renderer>("Track").material;
		Vector2 belt = track.GetTextureOffset("_MainTex");
		string paused = Run("wait 1", "show");
		Assert.Equal(wheel, tire.localRotation);
		Assert.Equal(belt, track.GetTextureOffset("_MainTex"));
		// Pausing sets timeScale to 0, hides the timer and blurs the camera.
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("PauseTitle: PAUSED", paused);
		Assert.DoesNotContain("Time:", paused);
		Assert.Equal(at, run.policeCar.transform.position);
		Assert.True(run.mainCamera.cameraBlur.enabled);
		// Continue restores timeScale to 1. Half a second before the pause and one after it show
		// as 1s.
		string playing = Run("send GameRunCtrl Continue", "wait 1", "show");
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain("PAUSED", playing);
		Assert.Contains("Time: 1s", playing);
		Assert.NotEqual(at, run.policeCar.transform.position);
		// PlayAgain goes through Loading to the level's scene, and the CityBuildingScene instance
		// is the same object as before.
		Run("send GameRunCtrl Pause", "wait 0.1", "send GameRunCtrl PlayAgain", "wait 1.1");
		Assert.Equal("Loading", Application.loadedLevelName);
		Run("wait 1.5");
		Assert.Equal("Demo3_Mobile2", Application.loadedLevelName);
		Assert.Same(city, CityBuildingScene.GetInstance());
		// Leaving for level select or the main menu drops the CityBuildingScene instance and puts
		// timeScale back to 1, even though the game was paused.
		foreach (string[] way in new[] { new[] { "SelectLevel", "LevelSelect" }, new[] { "MainMenu", "CarSelect" } }) {
			Play(1);
			Run("send GameRunCtrl Pause", "wait 0.1", "send GameRunCtrl " + way[0], "wait 1.1");
			Assert.Equal(way[1], Application.loadedLevelName);
			Assert.True(CityBuildingScene.GetInstance() == null);
			Assert.Equal(1, Time.timeScale);
		}
	}

	[Fact]
	public void DecorationsDoTheirWork () {
		PoliceCar police = Play(1).policeCar;
		Transform north = GameObject.Find("MapNorth").transform, tire = GameObject.Find("Tire").transform, shadow = GameObject.Find("Shadow").transform;
		Quaternion wheel = tire.localRotation;
		Run("send UI DownGas", "wait 1");
		// After a second of driving the siren flare is no longer exactly red, and the map has
		// turned while its north marker stays unrotated. The boost effect draws at sorting order
		// 5, and the track and tire have moved.
		Assert.NotEqual(Color.red, Get<LensFlare>("Siren").color);
		Assert.NotEqual(Quaternion.identity, GameObject.Find("MapParent").transform.rotation);
		Assert.Equal(Quaternion.identity, north.rotation);
		Assert.Equal(5, police.boostEffect.renderer.sortingOrder);
		Assert.NotEqual(Vector2.zero, Get<Renderer>("Track").material.GetTextureOffset("_MainTex"));
		Assert.NotEqual(wheel, tire.localRotation);
		// The shadow follows the car's x and z at height 0.05, fully opaque.
		Assert.Equal(0, Vector3.Distance(new Vector3(police.transform.position.x, 0.05f, police.transform.position.z), shadow.position), 3);
		Assert.Equal(1, Get<tk2dSprite>("ShadowSprite").color.a);
		Open("Setting");
		Open("LevelSelect");
		// After Setting and then LevelSelect open, the log holds only one line starting with
		// Music: music.
		Assert.Single(Log.Split('\n'), line => line.StartsWith("Music: music"));
		Open("Cover");
		Transform play = GameObject.Find("OnCarSelect").transform;
		Run("wait 0.25");
		// On the cover, OnCarSelect has grown to a scale of 1.05 after 0.25 s.
		Assert.Equal(1.05f, play.localScale.x, 2);
	}
}
