/*
 * Drives the HUD that Scene.Build makes through the same calls a tap makes, then steps frames with
 * Run and checks labels, states and the user's values. The constructor points PlayerPrefs at a
 * temporary file, resets the engine, and gives GVar fresh users and a fresh map with the day's
 * start already run. It also clears the announcements, war info and start-up offers that could
 * cover the HUD. Dispose puts the environment variable and prefs path back and deletes the file.
 * The helpers build finished buildings, select them, find and tap context buttons by their icon,
 * and confirm the medal popup.
 */
using System;
using System.IO;
using System.Reflection;
using Base;
using UnityEngine;
using Xunit;
using Action = InGameGUIController.ContextMenuButtonAction;
using State = InGameGUIController.InGameGUIState;

// The HUD's jobs in the example's scene (example/Scene.cs), run as a tap runs them, through the
// frames; offline: GAME_SERVER names a loopback address where no server listens.
[Collection("Engine")]
public partial class HudTests : IDisposable
{
	/// <summary>
	/// The prefs path is kept so Dispose can restore it. GetTempFileName creates an empty file,
	/// which PlayerPrefs reads as holding no keys.
	/// </summary>
	readonly string prefsPath = EngineHost.PlayerPrefsPath, tempPrefs = Path.GetTempFileName();
	/// <summary>
	/// Kept so Dispose can restore it: if the variable was unset this is null, and setting null
	/// removes the variable again.
	/// </summary>
	readonly string gameServer = Environment.GetEnvironmentVariable("GAME_SERVER");
	readonly GVar g = GVar.Instance;
	readonly InGameGUIController hud;

	public HudTests()
	{
		// Set before Reset and before the scene is built, so any prefs the HUD reads or writes go
		// to the temporary file.
		EngineHost.PlayerPrefsPath = tempPrefs;
		EngineHost.Reset();
		Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.2");
		g.user = new User();
		g.enemyUser = new User();
		g.playerBase = null;
		g.playerMap = new PlayerMap();
		g.achievementAgent = new AchievementAgent();
		g.timestamp = DateTime.MinValue;
		// The day's start has run today.
		g.SetTime(DateTime.Now);
		g.user.LastLoginDate = g.timestamp.AddHours(8);
		ServerGUIBridge.announcementsMessage = null;
		ServerGUIBridge.warStartedInfo = ServerGUIBridge.warEndedInfo = null;
		// No event or VIP offer pops up over the HUD at its start.
		PaySDK.Show_onStart_Event = 1;
		PaySDK.Show_onStart_VIP = false;
		// The frames of Run let the HUD's start-up finish before any test looks at it.
		hud = Scene.Build();
		Run();
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER", gameServer);
		EngineHost.PlayerPrefsPath = prefsPath;
		File.Delete(tempPrefs);
	}

	/// <summary>
	/// Steps the engine the given number of frames of 1/30 s each, so the default 15 frames is half
	/// a second.
	/// </summary>
	static void Run(int frames = 15)
	{
		EngineHost.RunFrames(frames, 1f / 30f);
	}

	string Text(string path)
	{
		// A path that Find does not match gives null, and this line then throws.
		return hud.transform.Find(path).GetComponent<UILabel>().text;
	}

	// Active and in its place, not slid out.
	bool Shown(string path)
	{
		Transform t = hud.transform.Find(path);
		return t.gameObject.activeSelf && t.localPosition == Vector3.zero;
	}

	void Play()
	{
		// Ending the tutorial unlocks the main buttons (see
		// TheMainButtonsOpenTheirMenusOnceTheTutorialIsOver); the user then gets 1 500 coins and 1
		// 500 supplies.
		hud.EndTutorialButtonClicked();
		g.user.coins = g.user.supplies = 1500;
	}

	BuildingBase Built(BuildingType type, int level = 1)
	{
		// Takes the free place nearest (22, 22) that fits the type's size, so several buildings in
		// one test do not overlap.
		Vector2i place = g.playerMap.GetCurrentMap().FindNearestSuitablePositionOfLocation(new Vector2i(22, 22), g.GetBuildingSize(type));
		BuildingBase b = g.playerBase.AddNewBuilding(type, place);
		// A building still under construction comes back at level 0 (the oil well in
		// EachBuildingsMenuShowsItsOwnTimersOnly is one). It is finished before the level is set,
		// so the building can be used at once.
		if (b.level == 0)
			b.CompleteBuilding(g.playerBase);
		b.level = level;
		return b;
	}

	void Select(BuildingBase b)
	{
		// Selects the building the way a tap on it does, through the touch clicker, then runs
		// frames so the context menu can slide in.
		ControllerHelper.touchClicker.TapBuilding(b.id);
		Run();
	}

	// The context button that shows the action's icon, and a tap on it.
	GameObject Button(Action action)
	{
		// A button is matched by the sprite name of its action's icon, and only active buttons
		// count; Array.Find gives null when no button shows that icon.
		return Array.Find(hud.contextButtons, b => b.activeSelf
			&& b.transform.Find("Sprite").GetComponent<UISprite>().spriteName == SpriteNameHelper.GetContextButtonSpriteName(action));
	}

	void Tap(Action action)
	{
		// Fails with the action's name instead of a null reference when the menu has no such
		// button.
		Assert.True(Button(action) != null, action + " is not in the menu");
		Button(action).SendMessage("OnClick");
		Run();
	}

	void Confirm()
	{
		// The same popup serves both prices and questions such as Cancel upgrade?, so its medal
		// button confirms either.
		hud.finishWithMedalsPopup.FinishWithMedalsButtonClicked();
		Run();
	}

	[Fact]
	public void ResourcesLevelAndEngineersFollowTheUserAndTheBase()
	{
		Assert.Equal(State.Basic, hud.GetCurrentState());
		// A new user has 0 coins, a 2 000 cap, no engineers and level 1; thousands are shown with
		// a space, as in 1 500.
		Assert.Equal(("0", "Max: 2 000", "0/0", "1"), (Text("TopMid/Coins/Label"), Text("TopMid/Coins/Label - Max"),
			Text("TopMid/Engineers/Label"), Text("TopLeft/NameLevelParent/Button - Achievements/Label - Level")));
		// The supplies of 3 000 are set above their storage, so that label ends up red, while the
		// coins stay under the 2 000 cap and stay white.
		g.user.coins = 1500;
		g.user.supplies = 3000;
		g.user.medals = 25;
		g.user.allianceMoney = 7;
		// Once a Construction Yard is built, the engineers read 1/1.
		Built(BuildingType.ConstructionYard);
		g.user.tutorial.EndTutorial();
		g.user.GiveXp(g.GetExperienceLevelAmount(3));
		Run();
		Assert.Equal(("1 500", "3 000", "25", "7", "1/1", "3"), (Text("TopMid/Coins/Label"), Text("TopMid/Supplies/Label"), Text("TopMid/Medals/Label"),
			Text("TopMid/AllianceMoney/Label"), Text("TopMid/Engineers/Label"), Text("TopLeft/NameLevelParent/Button - Achievements/Label - Level")));
		// Over the storage, in red.
		Assert.Equal((Color.white, Color.red), (hud.coinLabel.color, hud.supplyLabel.color));
	}

	[Fact]
	public void EachStateShowsItsMenuWithTheCornersOutAndPopStateGoesBack()
	{
		Play();
		// pushState opens the shop over Basic. ChangeStateTo then swaps the shop for settings, and
		// a single popState still returns to Basic, so the swap replaced the top state rather than
		// adding one.
		hud.pushState(State.Shop);
		Run();
		Assert.True(hud.shopSubMenu.targetParent.activeSelf && hud.blackVeilParent.activeSelf);
		Assert.False(Shown("TopMid") || Shown("BotLeft"));
		hud.ChangeStateTo(State.Settings);
		Run();
		Assert.False(hud.shopSubMenu.targetParent.activeSelf);
		Assert.True(hud.settingsSubMenu.targetParent.activeSelf);
		hud.popState();
		Run();
		Assert.Equal(State.Basic, hud.GetCurrentState());
		Assert.True(Shown("TopMid") && Shown("BotLeft"));
		Assert.False(hud.settingsSubMenu.targetParent.activeSelf || hud.blackVeilParent.activeSelf);
	}

	[Fact]
	public void ABuildingsMenuShowsItsInfoAndStartsAndCancelsItsUpgrade()
	{
		Play();
		BuildingBase yard = Built(BuildingType.ConstructionYard);
		Select(yard);
		Assert.True(Shown("ContextMenu"));
		Assert.Equal("Construction Yard Level 1", Text("ContextMenu/Label - Building"));
		Tap(Action.Info);
		Assert.Equal((State.BuildingInfo, "3"), (hud.GetCurrentState(), hud.infoBuildingSubMenu.maxLevelLabel.text));
		hud.infoBuildingSubMenu.CloseBuildingInfo();
		Run();
		Select(yard);
		Tap(Action.Upgrade);
		// The label reads current level -> next level / max level.
		Assert.Equal("1 -> 2 / 3", hud.buildingUpgradeSubmenu.levelLabel.text);
		hud.buildingUpgradeSubmenu.UpgradeButtonClicked();
		Run();
		Assert.True(yard.IsUpgradeUnderWork());
		// The upgrade took all 1 500 coins and the only engineer.
		Assert.Equal((State.Basic, "0", "0/1"), (hud.GetCurrentState(), Text("TopMid/Coins/Label"), Text("TopMid/Engineers/Label")));
		// The upgrade's timer object is named TimerUpgrade followed by the building id.
		Assert.NotNull(GameObject.Find("TimerUpgrade" + yard.id));
		Select(yard);
		Tap(Action.CancelUpgrade);
		Assert.Equal("Cancel upgrade?", hud.finishWithMedalsPopup.topicLabel.text);
		Confirm();
		Assert.False(yard.IsUpgradeUnderWork() || Shown("ContextMenu"));
		// Cancelling gives back half the price: the 1 500 paid returns 750.
		Assert.Equal("750", Text("TopMid/Coins/Label"));
	}

	[Fact]
	public void ANewBuildingIsPlacedPaidAndCancelledOrFinishedWithMedals()
	{
		Play();
		g.user.medals = 10;
		Built(BuildingType.ConstructionYard);
		// Round 0 cancels the new barracks and round 1 finishes it with medals; supplies are reset
		// between rounds so both rounds see the same amounts.
		for (int round = 0; round < 2; round++)
		{
			hud.shopSubMenu.ShopButtonClicked();
			Run();
			Assert.Equal(State.Shop, hud.GetCurrentState());
			// The barracks is picked from the first shop category and placed with OK; it costs 200
			// supplies (1 500 down to 1 300) and takes the only engineer.
			hud.shopSubMenu.BuildingButtonClicked(hud.shopSubMenu.categoryParents[0].transform.Find("Barracks").gameObject);
			hud.OkButtonClicked();
			Run();
			BuildingBase barracks = g.playerBase.GetBarracks();
			Assert.True(barracks.IsBuildingUnderWork());
			Assert.Equal(("1 300", "0/1"), (Text("TopMid/Supplies/Label"), Text("TopMid/Engineers/Label")));
			Select(barracks);
			if (round == 0)
			{
				Tap(Action.CancelBuild);
				Confirm();
				Assert.Null(g.playerBase.GetBarracks());
				// Cancelling the build returns half the price: 1 300 + 100 = 1 400.
				Assert.Equal("1 400", Text("TopMid/Supplies/Label"));
				g.user.supplies = 1500;
				continue;
			}
			Tap(Action.FinishBuildNow);
			// The FinishBuildNow button opens the speed-up items menu; hud.FinishBuildNow then
			// offers to pay the rest in medals.
			Assert.Equal(State.SpItemUse, hud.GetCurrentState());
			hud.FinishBuildNow();
			Run();
			Assert.Equal("Finish now", hud.finishWithMedalsPopup.topicLabel.text);
			Confirm();
			// Finishing cost 1 of the 10 medals.
			Assert.Equal((1, "9"), (barracks.level, Text("TopMid/Medals/Label")));
			// The speed-up menu is still open: a second finish finds nothing to finish.
			hud.FinishBuildNow();
			Run();
			Confirm();
			// The second confirm changes neither the level nor the medals.
			Assert.Equal((1, 9), (barracks.level, g.user.medals));
			hud.SpItemMenu.SpItemCloseButtonClicked();
			Run();
			Select(barracks);
			Tap(Action.Train);
			Assert.Equal((State.TrainInfantry, "Barracks Level 1"), (hud.GetCurrentState(), hud.trainSubMenu.titleLabel.text));
		}
	}

	[Fact]
	public void ASelectedBuildingMovesToAFreePlaceAndGoesBackFromATakenOneOrOnAHudButton()
	{
		Play();
		BuildingBase yard = Built(BuildingType.ConstructionYard), barracks = Built(BuildingType.Barracks);
		TouchClicker touch = ControllerHelper.touchClicker;
		// (30, 0, 30) is used as a free ground place; world x and z map to grid x and y, as the
		// asserts on xPos and yPos show.
		Vector3 free = new Vector3(30f, 0f, 30f);
		Select(barracks);
		// Online, the move goes to NetClient's queue.
		g.loadFromNet = true;
		touch.DragBuilding(free);
		touch.ReleaseBuilding();
		g.loadFromNet = false;
		// containerNames and containerDatas go by index; the bytes of the last MoveAction are read
		// back with protobuf-net to check what was sent.
		MoveAction sent = ProtoBuf.Serializer.Deserialize<MoveAction>(new MemoryStream((byte[])NetClient.containerDatas[NetClient.containerNames.LastIndexOf("MoveAction")]));
		Assert.Equal(("Building", barracks.id, 30, 30), (sent.moveType, sent.id, (int)sent.x, (int)sent.y));
		Assert.Equal((30, 30), (barracks.xPos, barracks.yPos));
		Assert.False(g.playerMap.GetCurrentMap().CanPlaceBuilding(new Vector2i(30, 30), 1));
		// A drop onto the yard's place is refused: the barracks goes back to its free place and
		// the context menu closes.
		touch.DragBuilding(yard.transform.position);
		touch.ReleaseBuilding();
		Run();
		Assert.Equal(free, barracks.transform.position);
		Assert.False(Shown("ContextMenu"));
		Select(barracks);
		// A drag still open when a HUD button is pressed is dropped too, and the position and grid
		// place stay as they were.
		touch.DragBuilding(new Vector3(10f, 0f, 10f));
		hud.SettingsButtonClicked();
		Run();
		Assert.Equal((free, 30, 30), (barracks.transform.position, barracks.xPos, barracks.yPos));
	}

	[Fact]
	public void WhatIsMissingIsToldInRedOrOfferedForMedals()
	{
		Play();
		// 100 coins cannot pay the upgrade, so it does not start, and the red notice is looked up
		// by its child name under notificationParent.
		g.user.coins = 100;
		BuildingBase yard = Built(BuildingType.ConstructionYard);
		Select(yard);
		Tap(Action.Upgrade);
		hud.buildingUpgradeSubmenu.UpgradeButtonClicked();
		Run();
		Assert.False(yard.IsUpgradeUnderWork());
		Assert.Equal("Not enough coins!", hud.notificationParent.transform.Find("Label - RedInGameGUIController").GetComponent<UILabel>().text);
		hud.buildingUpgradeSubmenu.CloseBuildingUpgrade();
		Run();
		BuildingBase barracks = Built(BuildingType.Barracks);
		Built(BuildingType.AllianceBuilding);
		g.playerBase.RecalculateStorage();
		g.user.medals = 100;
		Select(barracks);
		Tap(Action.Boost);
		// The first Confirm accepts the boost; with no alliance tokens a second popup offers
		// medals instead, at the price CalculateAllianceMoneyToMedals gives.
		Confirm();
		// No alliance tokens: the medals pay for them.
		Assert.Equal("Not enough alliance tokens", hud.finishWithMedalsPopup.topicLabel.text);
		Confirm();
		Assert.Equal(100 - Functions.CalculateAllianceMoneyToMedals(barracks.GetBoostPrice()), g.user.medals);
		Select(barracks);
		// The boost has started: the button's bottom label shows the time left, as for the boost
		// set by hand in EachBuildingsMenuShowsItsOwnTimersOnly.
		Assert.Equal("23h 59m", Button(Action.Boost).transform.Find("Label - Bottom").GetComponent<UILabel>().text);
	}

	[Fact]
	public void EachBuildingsMenuShowsItsOwnTimersOnly()
	{
		Play();
		Built(BuildingType.ConstructionYard);
		BuildingBase barracks = Built(BuildingType.Barracks);
		barracks.boostEndTime = g.timestamp.AddDays(1);
		BuildingBase tesla = Built(BuildingType.Tesla);
		// The well is added without being finished, so its menu offers FinishBuildNow with a medal
		// price in the top label.
		BuildingBase well = g.playerBase.AddNewBuilding(BuildingType.OilWell, g.playerMap.GetCurrentMap().FindNearestSuitablePositionOfLocation(new Vector2i(22, 22), g.GetBuildingSize(BuildingType.OilWell)));
		Select(well);
		Assert.EndsWith(StringHelper.medalsTag, Button(Action.FinishBuildNow).transform.Find("Label - Top").GetComponent<UILabel>().text);
		Select(barracks);
		Assert.Equal("23h 59m", Button(Action.Boost).transform.Find("Label - Bottom").GetComponent<UILabel>().text);
		// Building 1 and the tesla have no timer running, so every active button's top and bottom
		// labels are empty.
		foreach (BuildingBase b in new[] { g.playerBase.GetBuildingWithId(1), tesla })
		{
			Select(b);
			foreach (GameObject button in Array.FindAll(hud.contextButtons, b => b.activeSelf))
				Assert.Equal("", button.transform.Find("Label - Top").GetComponent<UILabel>().text + button.transform.Find("Label - Bottom").GetComponent<UILabel>().text);
		}
	}

	[Fact]
	public void HarvestRearmReloadAndSellActOnTheirBuildings()
	{
		Play();
		g.user.coins = 1000;
		BuildingBase well = Built(BuildingType.OilWell);
		// Two hours since the last harvest give 400 coins here, from 1 000 to 1 400.
		well.lastTimeHarvested = g.timestamp.AddHours(-2);
		Select(well);
		Tap(Action.Harvest);
		Assert.Equal(1400, g.user.coins);
		// The harvest floats up over the well and goes.
		Transform floating = GameObject.Find("BuildingSpritesPanel").transform.Find("HarvestAmountText/Label(Clone)");
		Assert.Equal("+400" + StringHelper.coinsTag, floating.GetComponent<UILabel>().text);
		// After 50 frames the floating label is destroyed.
		Run(50);
		Assert.True(floating == null);
		g.user.coins = 1000;
		BuildingBase mine = Built(BuildingType.APMine);
		Select(mine);
		// Rearm is offered only once the mine needs it; rearming costs 100 coins, from 1 000 to
		// 900.
		Assert.Null(Button(Action.Rearm));
		mine.needRearming = true;
		Select(mine);
		Tap(Action.Rearm);
		Assert.Equal((false, 900), (mine.needRearming, g.user.coins));
		Tesla tesla = (Tesla)Built(BuildingType.Tesla);
		tesla.loadedAmount = 0;
		// The reload cost is read before the tap; the reload fills loadedAmount up to
		// teslaLoadedAmountMax and charges that cost.
		int reloadCost = g.GetBuildingReloadCost(tesla).amount;
		Select(tesla);
		Tap(Action.Reload);
		Assert.Equal(g.teslaLoadedAmountMax, tesla.loadedAmount);
		Assert.Equal(900 - reloadCost, g.user.coins);
		int coins = g.user.coins;
		BuildingBase decoration = Built(BuildingType.Decoration1);
		Select(decoration);
		Tap(Action.SellDecoration);
		Confirm();
		Assert.Null(g.playerBase.GetBuildingWithId(decoration.id));
		// Selling Decoration1 removes it and gives back 50 coins.
		Assert.Equal(coins + 50, g.user.coins);
	}

	[Fact]
	public void TheMainButtonsOpenTheirMenusOnceTheTutorialIsOver()
	{
		// Before the tutorial ends, the chat button opens nothing.
		hud.ChatButtonClicked();
		Run();
		Assert.False(hud.chatSubMenu.targetParent.activeSelf);
		Play();
		hud.ChatButtonClicked();
		Run();
		Assert.True(hud.chatSubMenu.targetParent.activeSelf);
		g.enemyUser.allianceId = 7;
		GameObject achievements = hud.transform.Find("TopLeft/NameLevelParent/Button - Achievements").gameObject;
		// Each tap must reach its state. Every state but Editor is closed with ChangeStateTo;
		// Editor is left open so its own close button can be tested below.
		foreach (var (tap, state) in new (System.Action, State)[] {
			(hud.TopListButtonClicked, State.TopList), (hud.AttackLogButtonClicked, State.BattleLog), (hud.SettingsButtonClicked, State.Settings),
			(hud.FriendsButtonClicked, State.Friends), (hud.DailyTasksButtonClicked, State.MissionsCombine), (hud.BlackMarketButtonClicked, State.BlackMarket),
			(() => hud.MissionsCombineButtonClicked(achievements), State.MissionsCombine), (hud.OneGiftButtonClicked, State.OneGift),
			(hud.RankTimerButtonClicked, State.RankTimer), (hud.WarButtonClicked, State.AllianceWar), (hud.EventButtonClicked, State.EventMenu),
			(hud.OwnAllianceInfoClicked, State.Alliance), (hud.VisitAllianceInfoClicked, State.AllianceInfo), (hud.OpenBag, State.BagMenu),
			(hud.VipButtonClicked, State.MothCardSell), (hud.findMatchSubMenu.FindMatchButtonClicked, State.FindMatch), (hud.EditorButtonClicked, State.Editor) })
		{
			tap();
			Run();
			Assert.Equal(state, hud.GetCurrentState());
			if (state != State.Editor)
				hud.ChangeStateTo(State.Basic);
		}
		Run(5);
		// MissionsCombine, opened from the achievements button, shows its third page.
		Assert.True(hud.missionsCombineMenu.pages[2].activeSelf);
		// The editor hides the HUD's uiRoot until the editor's close button is clicked.
		Assert.False(hud.uiRoot.activeSelf);
		GameObject.Find("MapEditorUIRoot(Clone)/CloseEditorButton").SendMessage("OnClick");
		Run();
		Assert.True(hud.uiRoot.activeSelf && Shown("TopMid"));
		// Back to base shows looneyToonsParent and, within 30 frames, loads the Base level.
		hud.BackToBaseButtonClicked();
		Run(30);
		Assert.True(hud.looneyToonsParent.activeSelf);
		Assert.Equal("Base", Application.loadedLevelName);
	}

	[Fact]
	public void BadgesCountWhatWaits()
	{
		g.user.battleLog.Add(new BattleLogEntry());
		g.user.battleLog.Add(new BattleLogEntry());
		// Two log entries show 2 on a white badge.
		hud.CheckAndUpdateLogBadge();
		Assert.Equal(("2", Color.white), (hud.logBadgeNumber.text, hud.logBadge.color));
		// A chat count of 12 shows a red exclamation badge with no number; a count of 0 makes the
		// badge clear.
		hud.SetChatBadgeNumber(12);
		Assert.Equal(("", SpriteNameHelper.GetExclamationRedBadgeSpriteName()), (hud.chatBadgeNumber.text, hud.chatBadge.spriteName));
		hud.SetChatBadgeNumber(0);
		Assert.Equal(Color.clear, hud.chatBadge.color);
		hud.SetNewBuildingsBadge(3);
		Assert.Equal((true, "3"), (hud.newBuildingsBadge.gameObject.activeSelf, hud.newBuildingsBadgeNumber.text));
	}

	[Fact]
	public void ABroadcastScrollsByAndTheQuickChatLineShowsTheNewestMessage()
	{
		// The text lands in the second child of Context, which the HUD adds for the broadcast.
		hud.gameObject.SendMessage("showSysBroadcast_top", "Maintenance at noon");
		Run();
		Transform top = hud.uiRoot.transform.Find("Panel - Broadcast layer/BotMid/SysMsg_Top");
		Assert.True(top.gameObject.activeSelf);
		Assert.Equal("Maintenance at noon", top.Find("Context").GetChild(1).GetComponent<UILabel>().text);
		// 330 frames, 11 seconds at 1/30 s, let the broadcast scroll off: the panel hides and its
		// added label is removed, leaving one child.
		Run(330);
		Assert.False(top.gameObject.activeSelf);
		Assert.Equal(1, top.Find("Context").childCount);
		hud.QuickChatMessage = new ChatMessage { name = "Ann", message = "hello" };
		// With NewQuickMsg set, the next frames write QuickChatMessage into the chat line, with
		// the name before the message.
		hud.NewQuickMsg = true;
		Run();
		Assert.Matches("Ann.*hello", Text("BotLeft/QuickChatBox/ChatContext/Label - ChatMsg"));
		hud.changeQuickChatMode();
		Assert.Equal("Alliance", Text("BotLeft/QuickChatBox/Button - Change/Label"));
	}

	[Fact]
	public void TheDebugPanelsButtonsWorkWhileItIsOpen()
	{
		// Buttons are pressed by their caption; while the debug panel is closed the press does
		// nothing.
		EngineHost.Press("Get Coins");
		Run(2);
		Assert.Equal(0, g.user.coins);
		hud.DebugButtonClicked();
		EngineHost.Press("Get Coins");
		Run(2);
		Assert.Equal("100", Text("TopMid/Coins/Label"));
		// A well still being built comes first and stops nothing.
		g.playerBase.AddNewBuilding(BuildingType.OilWell, new Vector2i(4, 4));
		BuildingBase well = Built(BuildingType.OilWell);
		EngineHost.Press("Fill harvest\nbuildings");
		Run(2);
		// Fill harvest moves the finished well's last harvest back more than four days.
		Assert.True(well.lastTimeHarvested < g.timestamp.AddDays(-4));
		EngineHost.Press("Back");
		Run();
		Assert.Equal(State.Basic, hud.GetCurrentState());
	}

	// The enemy picker, on the short list the server sends, starts a battle on its first cell,
	// which stands chosen until another is.
	[Fact]
	public void TheEnemyPickerStartsABattleOnTheFirstEnemy()
	{
		BuildingBase barracks = Built(BuildingType.Barracks);
		g.playerBase.addUnitSlot(0, UnitBase.UnitType.Rifleman, 1, barracks.id);
		g.loadFromNet = true;
		hud.SelectEnemyButtonClicked();
		// The list is filled only after the picker has opened, and the battle still starts on its
		// first name, Ann.
		g.debugAvailableEnemies = new System.Collections.Generic.List<string> { "Ann", "Bob" };
		EngineHost.Press("START BATTLE");
		Run(2);
		g.loadFromNet = false;
		Assert.Equal("Ann", g.forceLoadEnemyName);
	}

	[Fact]
	public void BackClosesTheMenuThenAsksBeforeQuitting()
	{
		Play();
		hud.ChangeStateTo(State.Shop);
		Transform dialog = hud.uiRoot.transform.Find("Panel - Exit Confirmation");
		// Starting from the shop, the first press goes back to Basic and the second opens the exit
		// dialog; the third closes it and the fourth opens it again, so the dialog is open after
		// each odd press.
		for (int press = 0; press < 4; press++)
		{
			EngineHost.PressKey(KeyCode.Escape);
			Run(20);
			Assert.Equal((State.Basic, press % 2 == 1), (hud.GetCurrentState(), dialog.gameObject.activeSelf));
		}
		Assert.Equal("EXIT GAME", dialog.Find("Label - Topic").GetComponent<UILabel>().text);
		// Claim asks to quit, and EngineHost records the request in QuitRequested.
		dialog.Find("Button - Claim").gameObject.SendMessage("OnClick");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void TheIdleTipOpensOnceTheNoActionTimerHasRunOut()
	{
		Play();
		hud.ChangeStateTo(State.Shop);
		hud.ChangeStateTo(State.Basic);
		// NoActionTimer is private, so it is read by reflection; going from the shop back to Basic
		// is expected to start it.
		FieldInfo timer = typeof(InGameGUIController).GetField("NoActionTimer", BindingFlags.NonPublic | BindingFlags.Instance);
		Assert.True(((System.Timers.Timer)timer.GetValue(hud)).Enabled);
		// What the timer calls after its minute.
		typeof(InGameGUIController).GetMethod("OnTimedNoAction", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(hud, new object[] { null, null });
		// Over the next frames the tip opens and stores ShowNoActionTip as 1 in the prefs.
		Run();
		Assert.Equal(State.NoActionTips, hud.GetCurrentState());
		Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsKeys.ShowNoActionTip, 0));
		// Escape closes the tip and goes back to Basic.
		EngineHost.PressKey(KeyCode.Escape);
		Run();
		Assert.Equal(State.Basic, hud.GetCurrentState());
		Assert.False(hud.NoActionTips.targetParent.activeSelf);
	}
}
