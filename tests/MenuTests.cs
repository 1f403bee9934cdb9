// The menu scenes, each driven through the typed commands as the player gives them.
public class MenuTests : GameTest {
	/// <summary>
	/// Colours as show prints them after a sprite's name, for white and for the grey that marks an
	/// unearned star.
	/// </summary>
	const string White = " RGBA(1.000, 1.000, 1.000, 1.000)", Grey = " RGBA(0.500, 0.500, 0.500, 1.000)";

	// Sends a button's method, plays through the scene change and answers the scene reached.
	static string Go (string send) {
		// 1.2 s of play is long enough for a scene change to finish.
		Run("send " + send, "wait 1.2");
		return Application.loadedLevelName;
	}

	static string GoFrom (string scene, string send) {
		Open(scene);
		return Go(send);
	}

	/// <summary>
	/// The parts of a split number one more than the matches: "a b a" split on "a" gives 3 parts,
	/// so 2.
	/// </summary>
	static int Count (string text, string part) {
		return text.Split(part).Length - 1;
	}

	[Fact]
	public void MainKeepsThePlayersState () {
		PlayerPrefs.SetInt("Coin", 700);
		PlayerPrefs.SetInt("NowLevel", 2);
		PlayerPrefs.SetString("NowCar", "Car2");
		PlayerPrefs.SetString("isSoundOn", "False");
		PlayerPrefs.SetInt("Boost", 3);
		Open("Setting");
		Main main = Main.Sington();
		// Main reads the saved coins, level, car and sound switch; music, never saved here, is on.
		Assert.Equal((700, 2, "Car2", false, true), (main.coins, main.nowLevel, main.nowCar, main.isSoundOn, main.isMuiscOn));
		Assert.Contains("Music: music", Log);
		string prefs = Run("prefs");
		Assert.Contains("Boost: 3\n", prefs);
		// Oil and Emp, never set, are saved as 9.
		Assert.Contains("Oil: 9\n", prefs);
		Assert.Contains("Emp: 9\n", prefs);
		Assert.Equal("Cover", Go("Setting OnCover"));
		// Main stays the same object across the scene change and keeps its coins.
		Assert.Same(main, Main.Sington());
		Assert.Equal(700, main.coins);
	}

	[Fact]
	public void CoverSwitchesSoundAndMusicAndLeads () {
		Open("Cover");
		Assert.True(AudioController.IsPlaying("music"));
		// Each tap turns its switch off, so the music stops.
		Run("tap Sound", "tap Music");
		Assert.Contains("isMuiscOn: False\nisSoundOn: False", Run("prefs"));
		Assert.False(AudioController.IsPlaying("music"));
		Run("tap Music");
		Assert.True(AudioController.IsPlaying("music"));
		Assert.True(Main.Sington().isMuiscOn);
		// The first OnCarSelect in a run leads to Help; the next one goes straight to CarSelect.
		Assert.Equal("Help", Go("Cover OnCarSelect"));
		Assert.Equal("CarSelect", GoFrom("Cover", "Cover OnCarSelect"));
		Assert.Equal("Setting", GoFrom("Cover", "Cover OnSetting"));
		Assert.Equal("Help", GoFrom("Cover", "Cover OnHelp"));
		Open("Cover");
		Run("send Cover OnQuit");
		Assert.True(Host.HasQuit);
	}

	[Fact]
	public void HelpIsCountedAndTypesItsDescriptionOnce () {
		Open("Help");
		// Opening Help counts one showing in ShowHelp.
		Assert.Equal(1, PlayerPrefs.GetInt("ShowHelp"));
		Assert.Contains("Sound: KeySound", Log);
		Transform masker = GameObject.Find("Masker1").transform;
		Run("wait 1");
		// A second in, the first masker is partway across, not yet at its end.
		Assert.InRange(masker.localPosition.x, -1.9f, 1.9f);
		Run("wait 2.5", "send Help OnMoreGame");
		// After 3.5 s, OnMoreGame leaves no HelpDescription and logs MoreGames.
		Assert.Null(GameObject.Find("HelpDescription"));
		Assert.Contains("MoreGames", Log);
		Assert.Equal("Cover", Go("Help OnBack"));
		Assert.Equal("Help", Go("Cover OnHelp"));
		// The second showing counts 2 and no longer types its description, so KeySound is logged
		// once in all.
		Assert.Equal(2, PlayerPrefs.GetInt("ShowHelp"));
		Assert.Null(GameObject.Find("HelpDescription"));
		Assert.Equal(1, Count(Log, "Sound: KeySound"));
	}

	[Fact]
	public void SettingChoosesTheControls () {
		Open("Setting");
		// Each sprite's setter stores its own control value: Ctrl1 is 1, Ctrl3 is 2, Ctrl2 is 0.
		foreach ((string sprite, int ctrl) in new[] { ("Ctrl1", 1), ("Ctrl3", 2), ("Ctrl2", 0) }) {
			string shown = Run("send Setting Set" + sprite, "show");
			Assert.Equal(ctrl, PlayerPrefs.GetInt("Ctrl"));
			// Only the chosen control's sprite is shown.
			Assert.Equal(1, Count(shown, ": ctrl_"));
			Assert.Contains(sprite + ": ctrl_", shown);
		}
		Assert.Equal("Cover", Go("Setting OnCover"));
		Play(1);
		// With control 0 the game shows the Wheel and no Gas.
		Assert.NotNull(GameObject.Find("Wheel"));
		Assert.Null(GameObject.Find("Gas"));
	}

	[Fact]
	public void CarSelectSlidesBetweenCars () {
		Open("CarSelect");
		string shown = Run("wait 1.2", "show");
		Assert.Contains("OnRight: right", shown);
		Assert.Contains("OnNext: next", shown);
		Assert.DoesNotContain("OnLeft", shown);
		// Car1's speed bar is 160 wide; Car2's is 240.
		Assert.Equal(160, Get<tk2dTiledSprite>("SpeedBar").dimensions.x);
		Run("send CarSelect OnRight");
		// The lift sound plays only while the cars slide.
		Assert.True(Get<AudioSource>("LiftSound").isPlaying);
		shown = Run("wait 1.2", "show");
		Assert.False(Get<AudioSource>("LiftSound").isPlaying);
		Assert.Equal(-8, Get<CarSelect>("CarSelect").cars.localPosition.x);
		Assert.Equal(240, Get<tk2dTiledSprite>("SpeedBar").dimensions.x);
		Assert.Contains("OnLeft: left", shown);
		Assert.Contains("LockIcon: lock", shown);
		Assert.DoesNotContain("OnNext", shown);
		// Car2 is locked, so its OnNext button is hidden and a tap on it does nothing.
		Assert.Equal("OnNext is hidden\n", Run("tap OnNext"));
		shown = Run("send CarSelect OnRight", "wait 1.2", "show");
		Assert.Contains("NeedRealMoney: $2.99", shown);
		Assert.DoesNotContain("NeedMoney:", shown);
		// Car3 is sold only for real money, and there is no car to its right.
		Assert.DoesNotContain("OnRight", shown);
		// Back on Car2 after the real-money-only Car3, both of its unlocks show again.
		shown = Run("send CarSelect OnLeft", "wait 1.2", "show");
		Assert.Contains("NeedMoney:  3000\nUnlockCar: unlock_coins" + White + "\nNeedRealMoney: $1.99\nUnlockCarRealMoney: unlock_real", shown);
		Run("send CarSelect OnLeft", "wait 1.2");
		// Car1 is unlocked, so OnNext leads on and saves it as the car.
		Assert.Equal("LevelSelect", Go("CarSelect OnNext"));
		Assert.Equal("Car1", PlayerPrefs.GetString("NowCar"));
		Assert.Equal("Cover", GoFrom("CarSelect", "CarSelect OnBack"));
		Assert.Equal("Shop", GoFrom("CarSelect", "CarSelect OnShop"));
	}

	[Fact]
	public void UnlockACarWithCoins () {
		PlayerPrefs.SetInt("Coin", 2000);
		Open("CarSelect");
		Assert.Contains("Info: Do you want to unlock", Run("send CarSelect OnRight", "wait 1.2", "send CarSelect UnlockCar", "show"));
		// 2,000 coins are short of 3,000, so the car stays locked and the coins stay.
		Assert.Contains("Info: Not enough coins!", Run("tap Yes", "wait 0.1", "show"));
		Assert.Equal((0, 2000), (PlayerPrefs.GetInt("Car2"), Main.Sington().coins));
		// Yes on the buy-more question leads to the Shop.
		Run("tap Yes", "wait 1.2");
		Assert.Equal("Shop", Application.loadedLevelName);
		// The coins a paid pack would bring.
		Main.Sington().ChangeCoin(1000);
		Assert.Equal("CarSelect", Go("Shop OnBack"));
		string shown = Run("send CarSelect OnRight", "wait 1.2", "send CarSelect UnlockCar", "tap Yes", "wait 1.2", "show");
		// 1,000 coins added make 3,000, which unlocking Car2 takes in full.
		Assert.Equal((1, 0), (PlayerPrefs.GetInt("Car2"), PlayerPrefs.GetInt("Coin")));
		Assert.Contains("Sound: Buy", Log);
		Assert.Contains("CoinCount: 0", shown);
		Assert.Contains("OnNext: next", shown);
		Assert.DoesNotContain("LockIcon", shown);
	}

	[Fact]
	public void StorePurchasesGrantOnlyWhenPaid () {
		PlayerPrefs.SetInt("Boost", 5);
		Open("CarSelect");
		Run("send CarSelect OnRight", "wait 1.2", "send CarSelect UnlockCarRealMoney");
		// A real-money unlock only starts a store purchase that is not paid.
		Assert.Contains("BillItem unlock_car2: not paid", Log);
		// The send command only reaches methods a shown button sends.
		Assert.Equal("No shown button sends BuySucceeded to CarSelect\n", Run("send CarSelect BuySucceeded"));
		Assert.Equal(0, PlayerPrefs.GetInt("Car2"));
		// The test's own BuySucceeded calls stand for a store that pays.
		Get<CarSelect>("CarSelect").BuySucceeded();
		Assert.Equal(1, PlayerPrefs.GetInt("Car2"));
		Assert.DoesNotContain("LockIcon", Run("wait 1.2", "show"));
		Open("Shop");
		SpecialOffer offer = Get<SpecialOfferLoader>("SpecialOfferLoader").specialOfferItem.GetComponent<SpecialOffer>();
		// OnMoreGame is not used here: ShowItems switches the shop to its items so the Boost
		// button can be sent.
		Run("send CoinPack2 ClickBuy", "send " + offer.name + " ClickBuy", "send Shop ShowItems", "wait 0.1", "send Boost ClickBuy");
		Assert.Contains("BillItem coins_100000: not paid", Log);
		Assert.Contains("BillItem item_boost: not paid", Log);
		Assert.Contains("BillItem special_offer: not paid", Log);
		Assert.Equal((0, 5), (Main.Sington().coins, PlayerPrefs.GetInt("Boost")));
		Assert.DoesNotContain("CloseAdMobe", Log);
		Get<BuyCoinsButton>("CoinPack2").BuySucceeded();
		Get<ShopItemButton>("Boost").BuySucceeded();
		offer.BuySucceeded();
		Assert.Contains("CoinAdd: +100000", Run("wait 0.1", "show"));
		// The pack's 100,000 and the offer's coins make 150,000, and the boost purchase adds one
		// boost.
		Assert.Equal((150000, 6), (Main.Sington().coins, PlayerPrefs.GetInt("Boost")));
		// A bought special offer is removed and closes the interstitial ads.
		Assert.Null(GameObject.Find(offer.name));
		Assert.Contains("CloseAdMobeInterstitialAllTheTime", Log);
	}

	[Fact]
	public void LevelSelectShowsAndPlaysLevels () {
		PlayerPrefs.SetInt("Level2", 1);
		PlayerPrefs.SetInt("Level1haswin", 1);
		PlayerPrefs.SetInt("Level1Star1", 1);
		Open("LevelSelect");
		string shown = Run("wait 0.5", "show");
		// Level 1 is won with Star1: its mail is open and only Star1 is white.
		Assert.Contains("MailOpen: mail_open" + White + "\nStar1: star" + White + "\nStar2: star" + Grey, shown);
		Assert.Contains("LevelNumber: 01\nReward: 1,000\nPhoto: p1", shown);
		Assert.Contains("Mail: mail_closed" + White + "\nStar1: star" + Grey + "\nStar2: star" + Grey + "\nStar3: star" + Grey + "\nLevelNumber: 02\nReward: 2,000\nPhoto: p2", shown);
		// Level 3 has no Level3 key, so it shows the only lock.
		Assert.Contains("Mail: mail_closed" + White + "\nLevelLock: lock" + White + "\nLevelNumber: 03\nReward: 3,000\nPhoto: p4", shown);
		Assert.Equal(1, Count(shown, "LevelLock"));
		Assert.Contains("TargetPhoto: p1" + White + "\nTargetMoney: 1000", shown);
		shown = Run("tap 02", "wait 0.5", "show");
		Assert.Contains("MailOpen: mail_open" + White + "\nStar1: star" + Grey, shown);
		Assert.Contains("TargetPhoto: p2" + White + "\nTargetMoney: 2000", shown);
		shown = Run("tap 03", "wait 0.5", "show");
		// Level 3 is locked: the tap is refused and the target stays on level 2.
		Assert.Contains("Info: LOCKED!", shown);
		Assert.Contains("TargetPhoto: p2", shown);
		Assert.Equal("Loading", Go("LevelSelectCtrl OnPlay"));
		Assert.Equal(2, PlayerPrefs.GetInt("NowLevel"));
		Run("wait 1.2");
		// Loading leads to the game scene with level 2's two missions.
		Assert.Equal("Demo3_Mobile2", Application.loadedLevelName);
		Assert.Equal(2, GameRunCtrl.GetSingle().mission.missionList.Length);
	}

	[Fact]
	public void ShopSellsItemsForCoins () {
		PlayerPrefs.SetInt("Coin", 1500);
		PlayerPrefs.SetInt("Boost", 8);
		PlayerPrefs.SetInt("Oil", 8);
		Open("LevelSelect");
		// The shop reached from LevelSelect opens on its items, without coin packs.
		Assert.Equal("Shop", Go("ItemsInfo OnShop"));
		string shown = Run("show");
		Assert.Contains("BoostCost:  1000", shown);
		Assert.DoesNotContain("CoinPack1Price", shown);
		shown = Run("send Boost OnBuy", "tap Yes", "wait 0.1", "show");
		// A boost at 1,000 coins: 8 becomes 9 and 1,500 becomes 500.
		Assert.Equal((9, 500), (PlayerPrefs.GetInt("Boost"), PlayerPrefs.GetInt("Coin")));
		Assert.Contains("CoinCount: 500", shown);
		Assert.Contains("BoostCount: 9", shown);
		Assert.Contains("Sound: Buy", Log);
		// At 9 boosts no more can be bought.
		Assert.Contains("Info: Item Max!", Run("send Boost OnBuy", "tap Yes", "wait 0.1", "show"));
		// 500 coins cannot pay for oil, so nothing changes.
		Assert.Contains("Info: Not enough coins.", Run("tap OK", "send Oil OnBuy", "tap Yes", "wait 0.1", "show"));
		Assert.Equal((9, 8, 500), (PlayerPrefs.GetInt("Boost"), PlayerPrefs.GetInt("Oil"), PlayerPrefs.GetInt("Coin")));
		Assert.Equal("LevelSelect", Go("Shop OnBack"));
		Open("Shop");
		shown = Run("wait 0.5", "show");
		// Opened directly, the shop shows coin packs and the special offer, not the items.
		Assert.Contains("CoinPack1Amount: 10,000", shown);
		Assert.Contains("OfferText: SPECIAL OFFER", shown);
		Assert.DoesNotContain("BoostCost", shown);
		SpecialOfferLoader loader = Get<SpecialOfferLoader>("SpecialOfferLoader");
		// The special offer item is placed under its loader.
		Assert.Same(loader.transform, loader.specialOfferItem.transform.parent);
		Assert.Equal("Cover", Go("Shop OnHome"));
	}

	[Fact]
	public void LoadingSpinsAndLoadsTheCityOnce () {
		Open("Loading");
		Transform spinner = GameObject.Find("Spinner").transform;
		Run("wait 0.5");
		// The spinner turns while Loading waits.
		Assert.NotEqual(0f, spinner.eulerAngles.z);
		Assert.Equal("Loading", Application.loadedLevelName);
		Run("wait 0.7");
		// After 1.2 s in all, the game scene is loaded.
		Assert.Equal("Demo3_Mobile2", Application.loadedLevelName);
		CityBuildingScene city = CityBuildingScene.GetInstance();
		Assert.NotNull(city);
		Open("Loading");
		Run("wait 1.2");
		Assert.Equal("Demo3_Mobile2", Application.loadedLevelName);
		// Loading again reuses the city: the same instance, and only one exists.
		Assert.Same(city, CityBuildingScene.GetInstance());
		Assert.Equal(1, Host.Objects().Count(o => o.GetComponent<CityBuildingScene>() != null));
	}

	[Fact]
	public void EscapeAsksToQuitOnce () {
		Open("Cover");
		// A second Escape while the prompt shows does not open another.
		Run("key Escape", "key Escape");
		Assert.Equal(1, Host.Objects().Count(o => o.name == "ExitGame"));
		Assert.Contains("ExitText: Do you want to quit?", Run("show"));
		GameObject prompt = GameObject.Find("ExitGame");
		Run("tap No", "key Escape");
		Assert.Equal(1, Host.Objects().Count(o => o.name == "ExitGame"));
		// No closes the prompt; the next Escape opens a new one.
		Assert.NotSame(prompt, GameObject.Find("ExitGame"));
		Open("Loading");
		Run("key Escape");
		// Escape does nothing in Loading or in the game scene.
		Assert.Null(GameObject.Find("ExitGame"));
		Run("wait 1.2", "key Escape");
		Assert.Equal("Demo3_Mobile2", Application.loadedLevelName);
		Assert.Null(GameObject.Find("ExitGame"));
		Open("Cover");
		Run("key Escape", "tap Yes");
		Assert.True(Host.HasQuit);
	}

	[Fact]
	public void ClearPlayerPrefWipesProgress () {
		PlayerPrefs.SetInt("Level2", 1);
		Open("Cover");
		Run("tap Sound");
		Assert.NotEmpty(Run("prefs"));
		Run("send PlayerPrefManager ClearPlayerPref");
		// ClearPlayerPref deletes every saved key, including ones just written.
		Assert.Empty(Run("prefs"));
	}

	[Fact]
	public void EditorHelpersRenameInOrder () {
		Open("LevelSelect");
		Transform dots = GameObject.Find("DotBar").transform;
		Run("send DotBar ReNameChild");
		// ReNameChild names the dots Dot1 to Dot3 in child order.
		Assert.Equal(new[] { "Dot1", "Dot2", "Dot3" }, Enumerable.Range(0, 3).Select(i => dots.GetChild(i).name));
		LevelSelectCtrl ctrl = Get<LevelSelectCtrl>("LevelSelectCtrl");
		// The button list is reversed first, so the rename has to sort it by level.
		ctrl.levelButtonList = ctrl.levelButtonList.Reverse().ToArray();
		Run("send LevelSelectCtrl ReNameAndFillLevelNumber");
		Assert.Equal(new[] { "01", "02", "03" }, Enumerable.Range(0, 3).Select(i => ctrl.content.GetChild(i).name));
		Assert.Equal(new[] { "01", "02", "03" }, ctrl.levelButtonList.Select(b => b.leveltxt.text));
		Assert.Equal(new[] { 1, 2, 3 }, ctrl.levelButtonList.Select(b => b.level));
		// The list's first button is also the content's first child after renaming.
		Assert.Same(ctrl.levelButtonList[0].transform, ctrl.content.GetChild(0));
	}
}
