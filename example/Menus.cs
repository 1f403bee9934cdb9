// The menu scenes and their prefabs: Cover, Help, Setting, CarSelect, LevelSelect, Shop, Loading, "ExitGame" and the special offer.
using UnityEngine.UI;

static partial class Scenes {
	/// <summary>
	/// ShopScene hands this to the special offer loader. It is only set once RegisterMenus has run.
	/// </summary>
	static GameObject specialOfferItem;

	static void RegisterMenus () {
		Host.RegisterScene("Cover", CoverScene);
		Host.RegisterScene("Help", HelpScene);
		Host.RegisterScene("Setting", SettingScene);
		Host.RegisterScene("CarSelect", CarSelectScene);
		Host.RegisterScene("LevelSelect", LevelSelectScene);
		Host.RegisterScene("Shop", ShopScene);
		Host.RegisterScene("Loading", LoadingScene);
		Host.Prefab("ExitGame", () => {
			GameObject exit = new GameObject("ExitGame");
			Make.Text("ExitText", exit.transform, "Do you want to quit?");
			exit.AddComponent<ExitGame>();
			Make.Button("Yes", exit.transform, exit, "OnYes");
			Make.Button("No", exit.transform, exit, "OnNo");
			return exit;
		});
		specialOfferItem = Host.Prefab(null, SpecialOfferItem);
	}

	static void CoverScene () {
		Cover cover = Make.Add<Cover>("Cover");
		GameObject go = cover.gameObject;
		cover.sound = Make.Add<tk2dUIToggleButton>("Sound", go.transform);
		cover.music = Make.Add<tk2dUIToggleButton>("Music", go.transform);
		MenuButtons(go, "OnSetting", "OnHelp", "OnQuit");
		// The play button sends OnCarSelect like the others, and a TweenScale on it yo-yos toward
		// a scale of 0.1.
		TweenScale pulse = MenuButton(go.transform, go, "OnCarSelect", "play").AddComponent<TweenScale>();
		pulse.targetScale = new Vector3(0.1f, 0.1f, 0);
		pulse.loopType = Holoville.HOTween.LoopType.Yoyo;
		Make.Add<PlayerPrefManager>("PlayerPrefManager");
	}

	static void HelpScene () {
		Help help = Make.Add<Help>("Help");
		Make.Text("HelpText", help.transform, "Ram the criminals' cars until they stop.\nBoost, oil and EMP help; mind the traffic.");
		MenuButtons(help.gameObject, "OnBack", "OnMoreGame");
		HelpDescription typing = Make.Add<HelpDescription>("HelpDescription");
		Transform t = typing.transform;
		typing.maskers = new[] { Make.Sprite("Masker1", t, "masker").transform, Make.Sprite("Masker2", t, "masker").transform };
		// The second masker starts 0.2 lower. The per-masker limits (-2 to 2, -2 to 1) are in the
		// same order as the maskers.
		typing.maskers[1].localPosition = new Vector3(0, -0.2f, 0);
		typing.maskerLocalPositionLimit = new[] { new Vector2(-2, 2), new Vector2(-2, 1) };
		typing.cursorSprite = Make.Sprite("Cursor", t, "cursor");
		typing.cursor = typing.cursorSprite.transform;
		// Text starts as transparent white and is shown as opaque white.
		typing.initColor = new Color(1, 1, 1, 0);
		typing.showColor = Color.white;
		typing.keyboardSoundEffect = Make.Add<AudioSource>("KeySound", t);
		typing.normalLoadingTime = 3;
	}

	static void SettingScene () {
		Setting setting = Make.Add<Setting>("Setting");
		setting.ctrl1 = Make.Sprite("Ctrl1", setting.transform, "ctrl_tilt");
		setting.ctrl2 = Make.Sprite("Ctrl2", setting.transform, "ctrl_wheel");
		setting.ctrl3 = Make.Sprite("Ctrl3", setting.transform, "ctrl_buttons");
		MenuButtons(setting.gameObject, "SetCtrl1", "SetCtrl2", "SetCtrl3", "OnCover");
		Make.Add<PlayMusic>("PlayMusic");
	}

	static void CarSelectScene () {
		CarSelect select = Make.Add<CarSelect>("CarSelect");
		GameObject go = select.gameObject;
		Transform t = select.transform;
		select.cars = Make.Obj("Cars", t).transform;
		select.carOffset = new Vector3(8, 0, 0);
		// Car1 is unlocked at no cost. The two locked cars name their real-money keys. The last
		// three values fill the speed, defense and hp bars, in the same order as carinfobar.
		select.carLists = new[] {
			CarStand(select, "Car1", false, 0, 0, "", 0.4f, 0.3f, 0.5f),
			CarStand(select, "Car2", true, 3000, 1.99f, "unlock_car2", 0.6f, 0.6f, 0.7f),
			CarStand(select, "Car3", true, -1, 2.99f, "unlock_car3", 0.9f, 0.8f, 0.9f)
		};
		select.infoDimensionsVector = new Vector2(400, 32);
		select.dimensionsUnit = 20;
		select.dimensionsSpeed = 200;
		select.carinfobar = new[] { "SpeedBar", "DefenseBar", "HpBar" }.Select(bar => Make.Add<tk2dTiledSprite>(bar, t).transform).ToArray();
		select.liftSound = Make.Add<AudioSource>("LiftSound", t);
		select.rightButton = MenuButton(t, go, "OnRight", "right");
		select.leftButton = MenuButton(t, go, "OnLeft", "left");
		select.nextButton = MenuButton(t, go, "OnNext", "next");
		MenuButtons(go, "OnBack", "OnShop");

		// The lock group starts at zero scale. Make.Panels registers Lock, LockRealMoney and
		// LockCoin by name, and registers LockRealMoneyAndCoin twice, once for each of the two
		// price groups.
		Transform locked = Make.Hidden(Make.Obj("Lock", t).transform);
		Make.Sprite("LockIcon", locked, "lock");
		Transform coin = Make.Obj("LockCoin", locked).transform;
		select.needMoneyText = Make.Text("NeedMoney", coin);
		select.coinUnlockButton = MenuButton(coin, go, "UnlockCar", "unlock_coins").transform;
		Transform real = Make.Obj("LockRealMoney", locked).transform;
		select.needRealMoneyText = Make.Text("NeedRealMoney", real);
		select.realUnlockButton = MenuButton(real, go, "UnlockCarRealMoney", "unlock_real").transform;
		Make.Panels(locked, real, coin, "LockRealMoneyAndCoin", real, "LockRealMoneyAndCoin", coin);
		Make.Coins();
	}

	static CarSelectButton CarStand (CarSelect select, string name, bool locked, int money, float realMoney, string key, float speed, float defense, float hp) {
		CarSelectButton car = Make.Add<CarSelectButton>(name, select.cars);
		// childCount already includes this stand, so the stands land at 0, (8, 0, 0) and (16, 0,
		// 0).
		car.transform.localPosition = select.carOffset * select.cars.childCount - select.carOffset;
		car.carName = name;
		car.islock = locked;
		car.needMoney = money;
		car.needRealMoney = realMoney;
		car.needRealMoneyKey = key;
		car.speed = speed;
		car.deFense = defense;
		car.hp = hp;
		car.initRotation = new Vector3(270, 0, 0);
		car.carModel = Make.Obj("Model", car.transform);
		car.carModelRender = car.carModel.AddComponent<Renderer>();
		car.carlights = new[] { Make.Add<LensFlare>("LightLeft", car.carModel.transform), Make.Add<LensFlare>("LightRight", car.carModel.transform) };
		return car;
	}

	static void LevelSelectScene () {
		LevelSelectCtrl ctrl = Make.Add<LevelSelectCtrl>("LevelSelectCtrl");
		GameObject go = ctrl.gameObject;
		Transform t = ctrl.transform;
		ctrl.area = Make.Add<tk2dUIScrollableArea>("ScrollArea", t);
		ctrl.content = Make.Obj("Content", ctrl.area.transform).transform;
		ctrl.levelButtonList = new[] { LevelStand(ctrl.content, 1), LevelStand(ctrl.content, 2), LevelStand(ctrl.content, 3) };
		ctrl.lockLevelCount = 0;
		ctrl.bar = Make.Add<tk2dUIScrollbar>("ScrollBar", t);
		ctrl.dotBar = Make.Add<DotScrollBar>("DotBar", t);
		ctrl.dotBar.dots = new[] { 0, 1, 2 }.Select(i => Make.Sprite("Dot", ctrl.dotBar.transform, "dot")).ToArray();
		NameBySiblingIndex naming = ctrl.dotBar.gameObject.AddComponent<NameBySiblingIndex>();
		naming.nameHead = "Dot";
		naming.startIndex = 1;

		Transform paper = Make.Hidden(Make.Obj("TargetPaper", t).transform);
		ctrl.targetpaper = paper.gameObject.AddComponent<TargetPaper>();
		ctrl.targetpaper.photo = Make.Sprite("TargetPhoto", paper, "photo");
		ctrl.targetpaper.money = Make.TkText("TargetMoney", paper);
		Make.Panels(paper);
		MenuButtons(go, "OnPlay", "OnBack", "OnShop");
		Make.Coins();
		ItemCounts();
		Make.Add<PlayMusic>("PlayMusic");
	}

	// showInStart is off so that a tapped level opens its mail and the target paper; a won level keeps its open mail only while selected.
	static LevelButton LevelStand (Transform content, int level) {
		// The button is named "01", "02", "03" and spaced 1.5 units apart starting at x 0.
		LevelButton button = Make.Add<LevelButton>(level.ToString("00"), content, 1.5f * (level - 1));
		Transform t = button.transform;
		button.gameObject.AddComponent<tk2dUIItem>();
		button.level = level;
		button.showInStart = false;
		button.noOpen = Mail("Mail", t, "mail_closed");
		button.open = Mail("MailOpen", t, "mail_open");
		button.lockObj = Make.Sprite("LevelLock", t, "lock").transform;
		button.stars = new[] { Make.Sprite("Star1", t, "star"), Make.Sprite("Star2", t, "star"), Make.Sprite("Star3", t, "star") };
		button.leveltxt = Make.TkText("LevelNumber", t);
		button.moneyText = Make.TkText("Reward", t);
		button.unlockColor = Color.white;
		button.lockColor = Color.gray;
		button.photos = new[] { Make.Sprite("Photo", t, "photo") };
		button.selectedFrame = new[] { Make.Sprite("Selected", t, "frame_selected").transform };
		button.unselectedFrame = new[] { Make.Sprite("Unselected", t, "frame").transform };
		return button;
	}

	static MailAnimator Mail (string name, Transform parent, string sprite) {
		MailAnimator mail = Make.Add<MailAnimator>(name, parent);
		mail.gameObject.AddComponent<tk2dSprite>().SetSprite(sprite);
		mail.paper = Make.Obj("Paper", mail.transform).transform;
		return mail;
	}

	static void ShopScene () {
		Shop shop = Make.Add<Shop>("Shop");
		Transform coinPacks = Make.Hidden(Make.Obj("CoinPacks", shop.transform).transform);
		Transform items = Make.Hidden(Make.Obj("Items", shop.transform).transform);
		// The string before each object becomes its panel name, giving "Coins" for the coin packs
		// and "Items" for the items. Both start hidden.
		Make.Panels("Coins", coinPacks, "Items", items);
		ShopItem(items, "Boost", 1000, 0.99f);
		ShopItem(items, "Oil", 1500, 0.99f);
		ShopItem(items, "Emp", 2000, 1.99f);
		CoinPack(coinPacks, "CoinPack1", 0.99f, 10000, false);
		CoinPack(coinPacks, "CoinPack2", 4.99f, 100000, true);

		// It is created with new GameObject so it has a RectTransform, which the sizeDelta cast
		// needs. Parent, scale and position are therefore set by hand rather than through
		// Make.Obj.
		SpecialOfferLoader loader = new GameObject("SpecialOfferLoader", typeof(RectTransform)).AddComponent<SpecialOfferLoader>();
		loader.transform.parent = coinPacks;
		loader.transform.localScale = Vector3.one;
		loader.transform.localPosition = new Vector3(0, -1, 0);
		((RectTransform)loader.transform).sizeDelta = new Vector2(300, 120);
		loader.specialOfferStoreItemPrefab = specialOfferItem;
		loader.loaderImageFrame = loader.gameObject.AddComponent<Image>();

		MenuButtons(shop.gameObject, "OnHome", "OnBack", "ShowCoins", "ShowItems");
		Make.Coins();
		ItemCounts();
		Make.Add<PlayMusic>("PlayMusic");
	}

	static void ShopItem (Transform parent, string name, int cost, float realMoney) {
		// childCount is read before the new item is added, so Boost, Oil and Emp land at 0, 1.5
		// and 3. The purchase key is lower-cased, as in "item_boost".
		ShopItemButton item = Make.Add<ShopItemButton>(name, parent, parent.childCount * 1.5f);
		item.itemname = name;
		item.cost = cost;
		item.realMoneyPrice = realMoney;
		item.purchaseKey = "item_" + name.ToLower();
		item.text = Make.TkText(name + "Cost", item.transform);
		item.priceText = Make.Text(name + "Price", item.transform);
		Make.Button(name + "BuyCoins", item.transform, item.gameObject, "OnBuy");
		Make.Button(name + "BuyReal", item.transform, item.gameObject, "ClickBuy");
	}

	static void CoinPack (Transform parent, string name, float price, int coins, bool removeAd) {
		// The packs land at 0 and 1.5 in the same way, with keys "coins_10000" and "coins_100000".
		// The loader is added after them.
		BuyCoinsButton pack = Make.Add<BuyCoinsButton>(name, parent, parent.childCount * 1.5f);
		pack.needmoney = price;
		pack.addCoins = coins;
		pack.key = "coins_" + coins;
		pack.removeAd = removeAd;
		pack.needmoneytxt = Make.Text(name + "Price", pack.transform);
		pack.addCoinstxt = Make.Text(name + "Amount", pack.transform);
		Make.Button(name + "Buy", pack.transform, pack.gameObject, "ClickBuy");
	}

	static GameObject SpecialOfferItem () {
		GameObject item = new GameObject("SpecialOffer", typeof(RectTransform));
		SpecialOffer offer = item.AddComponent<SpecialOffer>();
		offer.key = "special_offer";
		offer.AddCoin = 50000;
		offer.removeAd = true;
		Make.Text("OfferText", item.transform, "SPECIAL OFFER: 50,000 coins, no ads");
		Make.Button("OfferBuy", item.transform, item, "ClickBuy");
		return item;
	}

	static void LoadingScene () {
		Loading loading = Make.Add<Loading>("Loading");
		loading.loader = Make.Sprite("Spinner", loading.transform, "spinner").transform;
		loading.loadDelayTime = 1;
		// The loading screen leads to the chase scene registered in RegisterGame.
		loading.loadScene = "Demo3_Mobile2";
		Make.Text("LoadingText", loading.transform, "LOADING...");
	}

	// The items in stock, with the button that opens the shop on them.
	static ItemsInfo ItemCounts () {
		ItemsInfo info = Make.Add<ItemsInfo>("ItemsInfo");
		info.boost = Make.Text("BoostCount", info.transform);
		info.oil = Make.Text("OilCount", info.transform);
		info.emp = Make.Text("EmpCount", info.transform);
		Make.Button("ItemsShop", info.transform, info.gameObject, "OnShop");
		return info;
	}

	// A button named after the method it sends to target, with a sprite when its showing matters.
	static GameObject MenuButton (Transform parent, GameObject target, string method, string sprite = null) {
		// The button object is named after its method, so "tap" can address it by that name.
		GameObject button = Make.Button(method, parent, target, method).gameObject;
		if (sprite != null) {
			button.AddComponent<tk2dSprite>().SetSprite(sprite);
		}
		return button;
	}

	static void MenuButtons (GameObject target, params string[] methods) {
		foreach (string method in methods) {
			MenuButton(target.transform, target, method);
		}
	}
}
