/*
 * Checks the game's rules one at a time, each through the class that keeps it, in a scene opened
 * or played as the player reaches it. The base test's constructor resets shared static state and
 * points the console at its own log, so running tests side by side would mix their runs; the
 * assembly attribute below stops that. A level played through Quiet has no traffic left, so only
 * hits the test builds count. Crash builds a Collision and Call invokes the class's
 * OnCollisionEnter or other method by reflection, so the rules run without real physics.
 */
using System.Reflection;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rules the game rests on, each through the class as its scene joins it.
public class RuleTests : GameTest {
	/// <summary>
	/// The grouping stops at the decimal point: "1234567.5" gets commas only in 1234567, and a
	/// number of three digits or fewer gets none.
	/// </summary>
	[Fact]
	public void SeparatedNumberGroupsThousandsLeftOfTheDecimalPoint () {
		Assert.Equal("1,234,567.5", Coins.ToSeparatedNumber("1234567.5"));
		Assert.Equal("100,000", Coins.ToSeparatedNumber("100000"));
		Assert.Equal("999", Coins.ToSeparatedNumber("999"));
	}

	[Fact]
	public void PoliceCarTakesDamageByWhatItHitsAndWhere () {
		// Without traffic, no NPC car can bump the police car between the hand-built hits.
		GameRunCtrl run = Quiet(1);
		PoliceCar police = run.policeCar;
		// No second of safety here, so that each hit meets the rule alone.
		police.hitDelayTime = 0;
		CriminalCar criminal = run.mission.missionList[0].car;
		// A road piece takes nothing, even at speed 20, and a wall at 4.9 takes nothing either,
		// while the same wall at 10 takes 1.
		Assert.Equal(0, Hit(police, Thing("scp_road_part_01", 0), 20));
		Assert.Equal(0, Hit(police, Thing("Wall", 0), 4.9f));
		Assert.Equal(1, Hit(police, Thing("Wall", 0), 10), 3);
		// Only the layer differs from the line above: a layer 11 collider at speed 10 costs 5
		// instead of 1.
		Assert.Equal(5, Hit(police, Thing("Wall", 11), 10), 3);
		Assert.Equal(3, Hit(police, Thing("Npc", 8), 10), 3);
		// Contact z of -1 lies behind the car's centre: the same Npc hit costs 7 there against 3
		// ahead, and the criminal car's 1.5 becomes 3.5.
		Assert.Equal(7, Hit(police, Thing("Npc", 8), 10, -1), 3);
		Assert.Equal(1.5f, Hit(police, criminal.collider, 5), 3);
		Assert.Equal(3.5f, Hit(police, criminal.collider, 5, -1), 3);
		// The criminal's hp is still 10 after the two hits that reached it through the police
		// car's handler.
		Assert.Equal(10, criminal.hp);
		Assert.Equal(police.HP / police.MaxHP, police.hpbar.bar.localScale.x, 3);
	}

	[Fact]
	public void PoliceCarIsSafeInTheIntroAndForASecondAfterAHitAndLosesOnceAtZero () {
		// The intro is left showing, so the first wall hit lands while it is up and costs nothing.
		GameRunCtrl run = Quiet(1, false);
		PoliceCar police = run.policeCar;
		Collider wall = Thing("Wall", 0);
		Assert.Equal(0, Hit(police, wall, 10));
		Run("send GameRunCtrl SkipMissionInfo");
		Host.Play(1);
		Assert.Equal(1, Hit(police, wall, 10), 3);
		// Safe for the second after that hit, and only for it.
		Host.Play(0.9f);
		Assert.Equal(0, Hit(police, wall, 10));
		Host.Play(0.1f);
		Assert.Equal(1, Hit(police, wall, 10), 3);
		Host.Play(1);
		// At 0 HP the game is over once: the car is refilled and the lose screen follows.
		police.HP = 1;
		Hit(police, wall, 10);
		Host.Play(1);
		Assert.Equal(police.MaxHP, police.HP);
		// Exactly one log line is this sound over the whole test.
		Assert.Single(Log.Split('\n'), line => line == "Sound: PoliceHit");
		Host.Play(5);
		Assert.Equal(Vector3.one, GameObject.Find("GameOver").transform.localScale);
	}

	[Fact]
	public void WinPaysTheFirstWinAndEachNewStarOnceAndUnlocksUpToTheLastLevel () {
		Open("LevelSelect");
		// An extra frame lets the LevelSelect scene finish starting before the level is played
		// from it.
		Host.Frame();
		GameRunCtrl run = Play(1);
		// The first win of level 1 pays 1,000 plus 15,000 for each new star; time 91, 5 accidents
		// and HP 30 earn Star2 and Star3 but not Star1, so 1,000 + 2 × 15,000 = 31,000.
		Assert.Equal(1000 + 2 * 15000, Win(run, 91, 5, 30));
		// Star1 is 0, Star2 and Star3 are 1, and Level2 is unlocked.
		Assert.Equal("0111", Prefs("Level1Star1", "Level1Star2", "Level1Star3", "Level2"));
		Host.Play(4);
		Assert.Equal(new[] { false, true, true }, run.ui.winmenu.stars.Select(star => star.color == Color.white));
		// At time 90.9 Star1 is new and pays 15,000; the win is no longer the first and stars
		// already held pay nothing.
		Assert.Equal(15000, Win(run, 90.9f, 6, 29));
		// With all three stars held and the level won before, a further win pays 0.
		Assert.Equal(0, Win(run, 0, 0, 100));
		// Winning level 1 unlocks Level2 only, so Level3 stays 0.
		Assert.Equal("1110", Prefs("Level1Star1", "Level1Star2", "Level1Star3", "Level3"));
		Main.Sington().nowLevel = 3;
		// Level 3 won with time 0, no accidents and full HP: 3,000 for the first win plus 3 ×
		// 15,000 for its stars.
		Assert.Equal(3000 + 3 * 15000, Win(Play(3), 0, 0, 100));
		Assert.False(PlayerPrefs.HasKey("Level4"));
	}

	[Fact]
	public void BuyingTakesTheCostWhenTheCoinsCoverItAndStopsAtTheItemMaximum () {
		PlayerPrefs.SetInt("Coin", 999);
		PlayerPrefs.SetInt("Boost", 8);
		// Makes the shop show its items first, where the Boost button is.
		Shop.showItemFirst = true;
		Open("Shop");
		Host.Play(0.1f);
		Confirm("send Boost OnBuy");
		// 999 coins are one short of the boost's cost, so the dialog refuses and nothing is taken.
		Assert.Equal("Not enough coins.", Answer("OK"));
		Main.Sington().ChangeCoin(1);
		Confirm("send Boost OnBuy");
		// With 1,000 coins the boost is bought: Boost goes from 8 to 9 and the coins to 0, read
		// together as "90".
		Assert.Equal("90", Prefs("Boost", "Coin"));
		Confirm("send Boost OnBuy");
		// At 9 boosts the item maximum stops the purchase and the coins stay untouched.
		Assert.Equal("Item Max!", Answer("OK"));
		Assert.Equal("90", Prefs("Boost", "Coin"));

		Open("CarSelect");
		Run("send CarSelect OnRight", "wait 1.2");
		Main.Sington().ChangeCoin(2999);
		Confirm("send CarSelect UnlockCar");
		// 2,999 coins fall one short of the car; No closes the offer to buy coins without leaving
		// the scene.
		Assert.Equal("Not enough coins! Do you \nwant to buy some?", Answer("No"));
		Assert.Equal(0, PlayerPrefs.GetInt("Car2"));
		Main.Sington().ChangeCoin(1);
		Confirm("send CarSelect UnlockCar");
		Assert.Null(GameObject.Find("Dialog"));
		// At exactly 3,000 coins the unlock goes through: Car2 is 1 and the coins are 0, read as
		// "10".
		Assert.Equal("10", Prefs("Car2", "Coin"));
		Assert.Equal(Vector3.one, GameObject.Find("OnNext").transform.localScale);
	}

	[Fact]
	public void LevelButtonsShowTheSavedProgressAndALockedOneCannotBeSelected () {
		PlayerPrefs.SetInt("Level2", 1);
		PlayerPrefs.SetInt("Level2Star1", 1);
		PlayerPrefs.SetInt("Level2Star3", 1);
		PlayerPrefs.SetInt("Level2haswin", 1);
		Open("LevelSelect");
		Host.Frame();
		LevelButton first = Get<LevelButton>("01"), second = Get<LevelButton>("02"), third = Get<LevelButton>("03");
		Color grey = new Color(0.5f, 0.5f, 0.5f, 1);
		// Level 1 has no saved stars, so all three are grey; level 2 has Star1 and Star3 saved and
		// shows them white.
		Assert.Equal(new[] { grey, grey, grey }, first.stars.Select(star => star.color));
		Assert.Equal(new[] { Color.white, grey, Color.white }, second.stars.Select(star => star.color));
		Assert.Equal(new[] { false, true, false }, new[] { first.hasWin, second.hasWin, third.hasWin });
		Assert.Equal(new[] { false, false, true }, new[] { first.islock, second.islock, third.islock });
		// Level 3 has no Level3 key, so it is locked: its lock shows, its stars are scaled to zero
		// and its number is grey.
		Assert.Equal(Vector3.one, third.lockObj.localScale);
		Assert.Equal(Vector3.zero, third.stars[0].scale);
		Assert.Equal(Color.gray, third.leveltxt.color);
		Run("tap 03");
		Assert.Equal("LOCKED!\nPlease complete the previous mission first.", Answer("OK"));
		// The locked tap changes neither the selected level nor Main's level, and level 3 gets no
		// selected frame.
		Assert.Equal(1, Get<LevelSelectCtrl>("LevelSelectCtrl").nowLevel);
		Assert.Equal(1, Main.Sington().nowLevel);
		Assert.Equal(Vector3.zero, third.selectedFrame[0].localScale);
	}

	[Fact]
	public void JunctionsOfferTheOutRoadsOfTheOtherSidesAndSpawnPointsLieEveryThirtyUnits () {
		Play(1);
		TrafficTest traffic = TrafficTest.single;
		TrafficCube cube = Get<TrafficCube>("Junction");
		CurvySpline r1 = traffic.roads[0], r2 = traffic.roads[1], r3 = traffic.roads[2];
		// A road entering the junction is offered the out roads of the other sides: r1 gets r2 and
		// r3, r2 and r3 get r1.
		Assert.Equal(new[] { r2, r3 }, cube.ReturnCanUseRoad(r1));
		Assert.Equal(new[] { r1 }, cube.ReturnCanUseRoad(r2));
		Assert.Equal(new[] { r1 }, cube.ReturnCanUseRoad(r3));
		cube.left[0].issmallway = true;
		traffic.smallway = 0;
		// With the cube's first left road marked small and smallway 0, r3 drops out of r1's
		// choices; smallway 1 lets it back.
		Assert.Equal(new[] { r2 }, cube.ReturnCanUseRoad(r1));
		traffic.smallway = 1;
		Assert.Equal(new[] { r2, r3 }, cube.ReturnCanUseRoad(r1));

		Assert.Equal(34, traffic.makeList.Count);
		// Spawn points lie 30 units apart along a road: z 4, 34, 64, then 90 where the road ends,
		// then on the next road from x -2 to 28.
		Assert.Equal("(-2.0, 0.0, 4.0) (-2.0, 0.0, 34.0) (-2.0, 0.0, 64.0) (-2.0, 0.0, 90.0) (28.0, 0.0, 90.0)",
			string.Join(" ", traffic.makeList.Take(5).Select(point => point.transform.position)));
		Assert.Equal(new Vector3(0, 0, 1), traffic.makeList[2].forwd);
		// Each spawn point faces along its road and aims at the road's next control point.
		Assert.Equal(r1.ControlPoints[1], traffic.makeList[2].target);
	}

	[Fact]
	public void NpcCarsAreStunnedByHitsAndOnlyThePoliceCountsAnAccident () {
		GameRunCtrl run = Play(1);
		TrafficTest traffic = TrafficTest.single;
		// Chance 1 makes CreatCars place a car where it is called, so the new car is the last in
		// carList.
		traffic.chance = 1;
		traffic.CreatCars(Vector3.back, new Vector3(-60, 0, -30), traffic.makeList[29].target);
		NpcCarAI car = traffic.carList[traffic.carList.Count - 1];
		Host.Play(0.2f);
		// As a car the camera sees, under physics.
		car.rigidbody.isKinematic = false;
		void Bump (Collider other) { Call(car, "OnCollisionEnter", Crash(car, other, 10, 1)); }
		int accidents = run.hircarTims;
		Assert.True(car.iscanuse);
		// A hit from another Npc stuns the car for 1 to 2 seconds and counts no accident.
		Bump(Thing("Npc", 8));
		Assert.False(car.iscanuse);
		Assert.InRange(car.reBacktime, 1, 2);
		// A stunned car ignores further hits, so the police car's bump counts nothing here.
		Bump(run.policeCar.collider);
		Assert.Equal(accidents, run.hircarTims);
		car.iscanuse = true;
		// A police car's bump on a free car stuns it for 10 seconds and adds one accident.
		Bump(run.policeCar.collider);
		Assert.Equal((false, 10f, accidents + 1), (car.iscanuse, car.reBacktime, run.hircarTims));
		car.iscanuse = true;
		Bump(run.mission.missionList[0].car.collider);
		// A criminal car's bump stuns for 10 seconds too, but the accident count does not change.
		Assert.Equal((false, 10f, accidents + 1), (car.iscanuse, car.reBacktime, run.hircarTims));
		car.iscanuse = true;
		car.rigidbody.isKinematic = true;
		Bump(run.policeCar.collider);
		Assert.Equal((true, accidents + 1), (car.iscanuse, run.hircarTims));
	}

	[Fact]
	public void HelpMaskersFillTheirSegmentsInTurnWithTheCursorAtTheEdge () {
		Open("Help");
		HelpDescription typing = Get<HelpDescription>("HelpDescription");
		Call(typing, "FreshPosition", 0.5f);
		// At 0.5 the first masker stands at 1.5 with the cursor beside it, while the second masker
		// has not moved.
		Assert.Equal("(1.5, 0.0, 0.0) (0.0, -0.2, 0.0) (1.5, 0.0, 0.0)", Places(typing));
		Call(typing, "FreshPosition", 0.8f);
		// At 0.8 the first masker is full at 2.0 and the second has started at -0.4, with the
		// cursor moved to it.
		Assert.Equal("(2.0, 0.0, 0.0) (-0.4, -0.2, 0.0) (-0.4, -0.2, 0.0)", Places(typing));
		Call(typing, "FreshPosition", 1f);
		Assert.Equal("(2.0, 0.0, 0.0) (1.0, -0.2, 0.0) (1.0, -0.2, 0.0)", Places(typing));
	}

	[Fact]
	public void SettingShowsTheStoredControlAndNothingNewForAnUnknownOne () {
		Open("Setting");
		Setting setting = Get<Setting>("Setting");
		// Opened as is, the scene shows the third sprite and "Ctrl" reads 2.
		Assert.Equal("001 2", Controls(setting));
		Assert.Equal("100 1", Controls(setting, 1));
		Assert.Equal("001 2", Controls(setting, 2));
		Assert.Equal("010 0", Controls(setting, 0));
		// An unknown value 7 leaves the sprites of the previous Init (0) shown and the stored 7
		// unchanged.
		Assert.Equal("010 7", Controls(setting, 7));
	}

	[Fact]
	public void ItemButtonLocksWithNoneLeftEvenAfterItsCooldownAndARefillUnlocksIt () {
		PlayerPrefs.SetInt("Boost", 1);
		ItemButton boost = Play(1).boostButton;
		Run("tap Boost");
		// 5.5 s outlasts the boost's cooldown, so the second tap finds it ready but with none
		// left.
		Host.Play(5.5f);
		Run("tap Boost");
		// With none left the button is locked, shows x0 and its mask covers the whole 64 by 64
		// icon.
		Assert.Equal((false, "x0", new Vector2(64, 64), 0), (boost.isCanUse, boost.numbertext.Text, boost.mask.dimensions, PlayerPrefs.GetInt("Boost")));
		boost.SetNumber(1);
		// A refill of one unlocks the button and shrinks the mask's height to 0.
		Assert.Equal((true, "x1", new Vector2(64, 0)), (boost.isCanUse, boost.numbertext.Text, boost.mask.dimensions));
	}

	[Fact]
	public void CriminalsAreCaughtAtZeroHpAndTheLevelIsWonWhenAllAre () {
		GameRunCtrl run = Quiet(2);
		run.policeCar.hitDelayTime = 0;
		CriminalCar first = run.mission.missionList[0].car, second = run.mission.missionList[1].car;
		Assert.NotEqual(Vector3.zero, first.rigidbody.velocity);
		// A 20 hit leaves the first criminal free; the following 10 hit catches it.
		Hit(run.policeCar, first.collider, 20);
		Assert.False(first.isCaught);
		tk2dSprite dot = run.ui.minimap.otherPlayers[0].raderPointSprite;
		Hit(run.policeCar, first.collider, 10);
		// A caught criminal stops: its AI is off, its velocity is zero and its rigidbody
		// kinematic.
		Assert.Equal((true, false, Vector3.zero, true), (first.isCaught, first.GetComponent<SmartAICar2_3>().enabled, first.rigidbody.velocity, first.rigidbody.isKinematic));
		// A destroyed Unity object compares equal to null, so the caught car's minimap dot is
		// gone.
		Assert.True(dot == null);
		Assert.Equal(second.transform, run.ui.minimap.otherPlayers.Single().target);
		// One criminal still free, so the level is not won yet.
		Assert.False(run.hasWin);
		Hit(run.policeCar, second.collider, 40);
		Assert.True(second.isCaught);
		Assert.True(run.hasWin);
	}

	[Fact]
	public void DialogYesSendsItsCallBackAndNoAndOkDoNot () {
		Open("CarSelect");
		Run("send CarSelect OnRight", "wait 1.2");
		// The dialog is given UnlockCar as its callback on CarSelect.
		Dialog.AddInfo(GameObject.Find("CarSelect"), "Unlock?", "UnlockCar", 0.3f, true);
		// OK closes the dialog without the callback, so no second dialog opens.
		Assert.Equal("Unlock?", Answer("OK"));
		Assert.Null(GameObject.Find("Dialog"));
		Run("send CarSelect UnlockCar");
		Answer("No");
		Assert.Null(GameObject.Find("Dialog"));
		Run("send CarSelect UnlockCar");
		Answer("Yes");
		// Yes on the unlock question runs UnlockCar, which finds too few coins and asks to buy
		// some; Yes there leads to the Shop.
		Assert.Equal("Not enough coins! Do you \nwant to buy some?", Answer("Yes"));
		Host.Play(1.5f);
		Assert.Equal("Shop", Application.loadedLevelName);
	}

	// The level with no traffic about, so that only the test's own hits count.
	static GameRunCtrl Quiet (int level, bool skip = true) {
		GameRunCtrl run = Play(level, skip);
		// Chance 0 stops new cars, and each existing car is set inactive.
		TrafficTest.single.chance = 0;
		foreach (NpcCarAI car in TrafficTest.single.carList) {
			TrafficTest.single.SetNoActive(car.gameObject);
		}
		return run;
	}

	// A collider of the layer, out of the physics' way, for a hit built by hand.
	static Collider Thing (string name, int layer) {
		GameObject go = new GameObject(name);
		go.layer = layer;
		SphereCollider sphere = go.AddComponent<SphereCollider>();
		// Disabled, the sphere never meets anything in the physics; it only serves as the other
		// side of a Collision built by hand.
		sphere.enabled = false;
		return sphere;
	}

	// What the physics hands car on meeting other at speed, the contact z ahead of (+) or behind (-) car's centre.
	static Collision Crash (Component car, Collider other, float speed, float z) {
		// relativeVelocity along z carries the speed, and the contact lies z units along the car's
		// own forward axis from its centre.
		return new Collision { collider = other, relativeVelocity = new Vector3(0, 0, speed), contacts = new[] { new ContactPoint { point = car.transform.TransformPoint(0, 0, z) } } };
	}

	// The HP the police car loses to one hit, one frame played after it.
	static float Hit (PoliceCar police, Collider other, float speed, float z = 1) {
		float hp = police.HP;
		Call(police, "OnCollisionEnter", Crash(police, other, speed, z));
		// One frame is played so the HP change and anything it triggers take effect before the
		// loss is read.
		Host.Frame();
		return hp - police.HP;
	}

	// Plays a win with that time, accident count and HP; the coins it pays come back.
	static int Win (GameRunCtrl run, float time, int accidents, float hp) {
		int coins = Main.Sington().coins;
		run.gametime = time;
		run.hircarTims = accidents;
		run.policeCar.HP = hp;
		// ShowInfo pays the win, so the coins before and after give what it paid.
		run.ui.winmenu.ShowInfo();
		return Main.Sington().coins - coins;
	}

	// Sends a button's method and answers Yes to the dialog it opens, a frame played after.
	static void Confirm (string send) {
		Run(send, "tap Yes");
		Host.Frame();
	}

	// Taps a button of the open dialog; its text comes back.
	static string Answer (string button) {
		// The text is read before the tap, since the tap closes the dialog.
		string text = GameObject.Find("Dialog").GetComponentInChildren<EasyFontTextMesh>().Text;
		Run("tap " + button);
		Host.Frame();
		return text;
	}

	// The saved ints of those keys, one after another.
	static string Prefs (params string[] keys) {
		// Each int is written without separator: Boost 9 and Coin 0 give "90".
		return string.Concat(keys.Select(key => PlayerPrefs.GetInt(key)));
	}

	// Where the maskers and the cursor stand.
	static string Places (HelpDescription typing) {
		// The cursor is appended last, so the string holds the maskers in order and then the
		// cursor.
		return string.Join(" ", typing.maskers.Append(typing.cursor).Select(t => t.localPosition));
	}

	// The control sprites shown (1) or not (0) and the stored "Ctrl", after Init with that one stored.
	static string Controls (Setting setting, int? ctrl = null) {
		if (ctrl != null) {
			PlayerPrefs.SetInt("Ctrl", ctrl.Value);
			setting.Init();
		}
		// Ctrl1 shown alone with Ctrl 1 stored gives "100 1".
		return string.Concat(new[] { setting.ctrl1, setting.ctrl2, setting.ctrl3 }.Select(c => c.gameObject.activeSelf ? "1" : "0")) + " " + PlayerPrefs.GetInt("Ctrl");
	}

	// Calls a method of target, whatever its access.
	static void Call (object target, string method, params object[] args) {
		// The instance method is found whether public or private; a missing name gives null, and
		// Invoke then throws.
		target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
	}
}
