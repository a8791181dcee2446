/*
 * Opens the HUD's submenus through messages sent to the HUD object and checks their labels, the
 * player's state and the messages queued in NetClient. The submenus are the bag, speed-up items,
 * black market, month cards, events, settings and missions. The constructor points PlayerPrefs at
 * a temp file, loads the game data and installs a fresh User at a fixed start time with the
 * tutorial finished. It then builds the scene, runs its first frames and empties the send queue,
 * so each test sees only its own messages. Dispose drops the HUD, resets purchase, language and
 * news state, and restores the prefs path and GAME_SERVER.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Base;
using ProtoBuf;
using UnityEngine;
using Xunit;
using Item = BagManager.BagItemType;

// The six submenus at work, opened from the HUD of the program's scene (Scene.Build) through its
// frames, offline (GAME_SERVER: a loopback address where no server listens): what they send to the
// server waits in NetClient's queue.
[Collection("Engine")]
public class SubMenuTests : IDisposable
{
	/// <summary>
	/// The fixed clock; tests move it from here by whole days.
	/// </summary>
	static readonly DateTime Day1 = new DateTime(2026, 3, 10, 10, 0, 0);
	readonly string prefsPath = EngineHost.PlayerPrefsPath, tempPrefs = Path.GetTempFileName(), server = Environment.GetEnvironmentVariable("GAME_SERVER");
	readonly GVar g = GVar.Instance;
	readonly User u = new User();
	readonly InGameGUIController hud;

	public SubMenuTests()
	{
		EngineHost.PlayerPrefsPath = tempPrefs;
		EngineHost.Reset();
		Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.2");
		g.LoadCsvAndForceInit(null);
		g.user = u;
		g.playerBase = null;
		g.playerMap = new PlayerMap();
		g.SetTime(Day1);
		// The last login falls on the clock's own day, eight hours later.
		u.LastLoginDate = Day1.AddHours(8);
		g.musicVolume = g.sfxVolume = 1f;
		u.tutorial.tutorialStatus = TutorialStatus.Finished;
		PaySDK.Show_onStart_VIP = PaySDK.Show_onStart_BattleFail = false;
		PaySDK.Show_onStart_Event = 1;
		hud = Scene.Build();
		// Two seconds of frames let the scene finish starting; what it queued meanwhile is
		// cleared, so Sent and Commands see only what the test queues.
		EngineHost.RunFrames(60, 1f / 30f);
		NetClient.containerNames.Clear();
		NetClient.containerDatas.Clear();
	}

	public void Dispose()
	{
		GameRulesTests.DropHud();
		// Offline, a purchase waits for the server's answer: it refuses.
		IAPAgent.DontStartPurchaseAfterServerFail();
		// Language and news are static, so they are reset for the next test.
		TextManager.LoadLanguage(LocalizationLanguages.English);
		ServerGUIBridge.newsMessage = null;
		Environment.SetEnvironmentVariable("GAME_SERVER", server);
		EngineHost.PlayerPrefsPath = prefsPath;
		File.Delete(tempPrefs);
	}

	// A button sends the method to the HUD object; then the time a player takes.
	void Tap(string method, object argument = null)
	{
		hud.gameObject.SendMessage(method, argument);
		// 50 frames, about 1.7 s at 30 frames a second.
		EngineHost.RunFrames(50, 1f / 30f);
	}

	static GameObject Child(SubMenuBase menu, string path)
	{
		return menu.targetParent.transform.Find(path).gameObject;
	}

	static string Text(SubMenuBase menu, string path)
	{
		return Child(menu, path).GetComponent<UILabel>().text;
	}

	string Red(string caller)
	{
		// The red notification's label is named after the template's name followed by the caller,
		// e.g. the template name plus TrainSubMenu.
		return hud.notificationParent.transform.Find(hud.redNotificationText.name + caller).GetComponent<UILabel>().text;
	}

	// The queued messages of that name, as the server reads them.
	static List<T> Sent<T>(string name)
	{
		// Walks the names and datas lists by the same index; each match is deserialized from
		// protobuf as T, in queue order.
		return Enumerable.Range(0, NetClient.containerNames.Count).Where(i => NetClient.containerNames[i] == name)
			.Select(i => Serializer.Deserialize<T>(new MemoryStream((byte[])NetClient.containerDatas[i]))).ToList();
	}

	static string[] Commands()
	{
		// Names of the queued Command messages, in the order they were queued.
		return Sent<Command>("Command").Select(c => c.name).ToArray();
	}

	[Fact]
	public void TheBagPagesItsItemsAndUsesAResourcePackUpToTheStorage()
	{
		u.addBagItem(Item.Res_Coins_2k, 3, false);
		// 6994 supplies make seven stacks of 999 plus one of 1, and that stack lands alone on page
		// two as x1.
		u.addBagItem(Item.Res_Supplies_2k, 999 * 7 + 1, false);
		Tap("OpenBag");
		BagSubMenu bag = hud.BagMenu;
		// Nine groups of at most 999, eight to a page.
		Assert.Equal(new[] { "1 / 2", "x3", "2000 Coins" }, new[] { bag.PageText.text, Text(bag, "Items/Item_0/amount"), bag.curItemName.text });
		Tap("BagNextpageClicked");
		Assert.Equal(new[] { "2 / 2", "x1" }, new[] { bag.PageText.text, Text(bag, "Items/Item_0/amount") });
		Assert.False(Child(bag, "Items/Item_1/amount").activeSelf);
		Tap("BagPrepageClicked");

		// The HQ stores 2000 coins: one pack of the three fills it.
		Tap("BagUseItemClicked");
		// Asking for a second pack shows the warning and keeps the count at 1 of 3.
		Tap("ItemPlus");
		Assert.True(bag.warningObj.activeSelf);
		Assert.EndsWith("1 / 3", bag.ItemNumText.text);
		Tap("UseItem");
		Assert.Equal(2000, u.coins);
		Assert.Equal("x2", Text(bag, "Items/Item_0/amount"));
		BagItemMessage used = Sent<BagItemMessage>("UseBagItem").Single();
		// buildingId is -1 here, where no building is chosen.
		Assert.Equal(new[] { (int)Item.Res_Coins_2k, 1, -1 }, new[] { used.type, used.amount, used.buildingId });

		// The last page's last item used, its page goes.
		Tap("BagNextpageClicked");
		// The lone x1 supply stack is used, so page two empties and one page remains, with the
		// coins at x2.
		Tap("BagUseItemClicked");
		Tap("UseItem");
		Assert.Equal(new[] { "1 / 1", "x2" }, new[] { bag.PageText.text, Text(bag, "Items/Item_0/amount") });
	}

	[Fact]
	public void UnitsAndCardsFromTheBagNeedAFreeSlotAndTheLastOneLeavesTheBag()
	{
		PlayerBase b = g.playerBase;
		u.addBagItem(Item.Unit_Rifleman, 1, false);
		// No barracks, no unit slots.
		Tap("OpenBag");
		Tap("BagUseItemClicked");
		// The refusal shows in the train menu's red notification and the rifleman stays in the
		// bag.
		Assert.Equal(LocalizationHelper.GetActionResultText(ActionResult.NoSpaceInUnitSlots), Red("TrainSubMenu"));
		Assert.Equal(1, u.GetBagItemAmount(Item.Unit_Rifleman));
		b.AddNewBuilding(BuildingType.Barracks, new Vector2i(4, 4)).CompleteBuilding(b);
		u.addBagItem(Item.Card_Medic, 1, false);
		// Both slots are held by drones, so the rifleman is refused again; freeing slot 1 lets it
		// in, trained.
		b.unitSlots[0].unitType = b.unitSlots[1].unitType = UnitBase.UnitType.Drone;
		Tap("OpenBag");
		Tap("BagUseItemClicked");
		Assert.Equal(LocalizationHelper.GetActionResultText(ActionResult.NoSpaceInUnitSlots), Red("TrainSubMenu"));
		b.unitSlots[1].unitType = UnitBase.UnitType.NONE;
		Tap("BagUseItemClicked");
		Assert.True(b.unitSlots[1].unitType == UnitBase.UnitType.Rifleman && b.unitSlots[1].isTrained);
		// The medic moves up into the first place and is selected.
		Assert.Equal("Medic", hud.BagMenu.curItemName.text);
		Assert.False(Child(hud.BagMenu, "Items/Item_1/amount").activeSelf);

		// With no card slots the medic is refused.
		Tap("BagUseItemClicked");
		Assert.Equal(LocalizationHelper.GetActionResultText(ActionResult.NoSpaceInCardSlots), Red("TechCenterSubMenu"));
		// A slot already holding a medic plus an empty one gives ONLY_ONE_CARD_ALLOWED; once the
		// first slot holds a nuke, the medic goes into the empty second slot.
		b.cardSlots.Add(new BattleCardSlot { cardType = BattleCardBase.CardType.Medic });
		b.cardSlots.Add(new BattleCardSlot());
		Tap("BagUseItemClicked");
		Assert.Equal(TextManager.GetText("ONLY_ONE_CARD_ALLOWED"), Red("TechCenterSubMenu"));
		b.cardSlots[0].cardType = BattleCardBase.CardType.Nuke;
		Tap("BagUseItemClicked");
		Assert.Equal(BattleCardBase.CardType.Medic, b.cardSlots[1].cardType);
		// The medic was the last item, so the bag is empty and the use button hidden; only the two
		// successful uses were sent.
		Assert.Empty(u.BagItem);
		Assert.False(hud.BagMenu.btnUseItem.gameObject.activeSelf);
		Assert.Equal(2, Sent<BagItemMessage>("UseBagItem").Count);
	}

	[Fact]
	public void ASpeedUpFromTheBagShortensTheBuildItIsUsedOn()
	{
		BuildingBase barracks = g.playerBase.AddNewBuilding(BuildingType.Barracks, new Vector2i(4, 4));
		DateTime end = barracks.buildingCompletedTime;
		u.addBagItem(Item.BuildSpeed_30m, 2, false);
		// Tapping the barracks through TouchClicker makes it the building the speed-up works on.
		GameObject.Find("TouchClicker").SendMessage("TapBuilding", barracks.id);
		hud.OpenSpItemMenu(SpItemSubMenu.SpItemType.BuildTime);
		// Item 2 is the 30-minute speed-up: using one of the two leaves 1, and the message names
		// the barracks.
		Tap("SpItemUseClicked", Child(hud.SpItemMenu, "Item 2"));
		Assert.Equal(end.AddMinutes(-30), barracks.buildingCompletedTime);
		Assert.Equal("1", Text(hud.SpItemMenu, "Item 2"));
		Assert.Equal(barracks.id, Sent<BagItemMessage>("UseBagItem").Single().buildingId);
		// None of the 5 minute ones.
		Tap("SpItemUseClicked", Child(hud.SpItemMenu, "Item 1"));
		Assert.Equal(end.AddMinutes(-30), barracks.buildingCompletedTime);
	}

	[Fact]
	public void TheBlackMarketGivesItsFreeItemSellsForMedalsAndRefreshesFreeThenAtADoublingPrice()
	{
		// The stored market is reset, so six items appear and the sixth is free.
		BlackMarketSubMenu.ResetBlackMarketData();
		u.medals = 300;
		Tap("BlackMarketButtonClicked");
		BlackMarketSubMenu market = hud.blackMarket;
		List<BlackMarketSubMenu.BMItem> items = market.currentBMItems.items;
		Assert.True(items.Count == 6 && items[5].isfreeFirst);
		// Item 6 is taken free and item 1 bought for medals; only the paid buy queues a command,
		// UseMedal.
		Tap("BlackMarketItemBuyClick", Child(market, "Items/Item 6/BuyButton"));
		Tap("BlackMarketItemBuyClick", Child(market, "Items/Item 1/BuyButton"));
		Assert.Equal(new[] { 1, 1 }, new[] { u.GetBagItemAmount(items[5].type), u.GetBagItemAmount(items[0].type) });
		Assert.Equal(300 - items[0].price, u.medals);
		// The item's remaining stock is one below the catalogue's count.
		Assert.Equal(AllBMItem(market, items[0]).remainCount - 1, items[0].remainCount);
		Assert.Equal(new[] { "UseMedal" }, Commands());

		// The first refresh costs nothing, leaving 5 medals and a price label of 5; the second
		// takes all 5.
		u.medals = 5;
		GameObject refresh = Child(market, "RefreshButton");
		Tap("BlackMarketItemRefreshClick", refresh);
		Assert.Equal(5, u.medals);
		Assert.StartsWith(StringHelper.medalsTag + "5 ", market.refreshPriceLabel.text);
		Tap("BlackMarketItemRefreshClick", refresh);
		Assert.Equal(0, u.medals);
		// Ten medals now, and none left: the shop is offered.
		Tap("BlackMarketItemRefreshClick", refresh);
		Assert.Equal(TextManager.GetText("NOT_ENOUGH_MEDALS"), hud.finishWithMedalsPopup.topicLabel.text);

		// What the PlayerPrefs keep is read back after a restart.
		PlayerPrefs.Save();
		EngineHost.Reset();
		// loadData reads back the saved market: refresh price 10, and the same items and counts as
		// before the restart.
		BlackMarketSubMenu.BMItemManager read = BlackMarketSubMenu.loadData<BlackMarketSubMenu.BMItemManager>();
		Assert.Equal(10, read.refreshPrice);
		Assert.Equal(market.currentBMItems.items.Select(i => i.type + " " + i.remainCount), read.items.Select(i => i.type + " " + i.remainCount));
	}

	[Fact]
	public void TheFirstStartOfANewDayRestocksTheBlackMarketWithItsFreeOffer()
	{
		BlackMarketSubMenu.ResetBlackMarketData();
		Tap("BlackMarketButtonClicked");
		Tap("BlackMarketItemBuyClick", Child(hud.blackMarket, "Items/Item 6/BuyButton"));
		Assert.False(hud.blackMarket.currentBMItems.items[5].isfreeFirst);
		// Two restarts. On day 0, the buy's own day, the free offer does not return; on day 1, a
		// new day, it does, and the login date moves to that day.
		for (int day = 0; day < 2; day++)
		{
			PlayerPrefs.Save();
			EngineHost.Reset();
			g.SetTime(Day1.AddDays(day));
			InGameGUIController restarted = Scene.Build();
			EngineHost.RunFrames(60, 1f / 30f);
			restarted.ChangeStateTo(InGameGUIController.InGameGUIState.Basic);
			restarted.BlackMarketButtonClicked();
			EngineHost.RunFrames(50, 1f / 30f);
			Assert.Equal(day == 1, restarted.blackMarket.currentBMItems.items[5].isfreeFirst);
		}
		Assert.Equal(Day1.AddDays(1).Date, u.LastLoginDate.Date);
	}

	/// <summary>
	/// Finds the catalogue entry of the same type.
	/// </summary>
	static BlackMarketSubMenu.BMItem AllBMItem(BlackMarketSubMenu market, BlackMarketSubMenu.BMItem item)
	{
		return market.AllBMItems.Values.First(i => i.type == item.type);
	}

	[Fact]
	public void TheMonthCardsShowTheirDaysAndRenewalAndGiveTheDailyClaimOnce()
	{
		// Both cards are bought, giving 30 days left, so the buy button stays hidden.
		u.BuyVip();
		u.BuyMedalVip();
		Tap("VipButtonClicked");
		DlgMonthCard card = hud.dlgMonthCard;
		Assert.Equal(string.Format(TextManager.GetText("VIP_TIME_LEFT"), 30), card.labelVipTime.text);
		Assert.False(card.Btn_Buy.gameObject.activeSelf);
		// Each claim is tapped twice. Together they leave 12 five-minute speed-ups and 100 medals,
		// and the right button is disabled and labelled as already claimed.
		foreach (string claim in new[] { "getVipReward", "getVipReward", "getVip2Reward", "getVip2Reward" })
			Tap(claim);
		Assert.Equal(new[] { 12, 100 }, new[] { u.GetBagItemAmount(Item.BuildSpeed_5m), u.medals });
		Assert.False(card.Btn_Reward_Right.isEnabled);
		Assert.Equal(TextManager.GetText("VIP_BTN_ALREADY_GET"), Text(card, "VIP/Btn_Reward_Right/Label"));

		// Three days left: the renewal shows beside the claim.
		g.SetTime(Day1.AddDays(27));
		// Repopulates the open card so it reads the moved clock.
		card.ForcePopulateSubMenu();
		Assert.True(card.Btn_Buy.gameObject.activeSelf);
	}

	[Fact]
	public void TheSevenDayLoginGivesEachDaysRewardOnce()
	{
		Tap("EventButtonClicked");
		EventSubMenu events = hud.EventMenu;
		// A second claim on the same day adds nothing: 5 speed-ups, the received mark and the
		// already-claimed label. Yet two ReceiveSevenLoginReward commands are queued.
		Tap("GetSevenLoginReward");
		Tap("GetSevenLoginReward");
		Assert.Equal(5, u.GetBagItemAmount(Item.BuildSpeed_5m));
		Assert.True(Child(events, "Panel - SevenLogin/Panel/BaseIcon/Item1/HaveReceive").activeSelf);
		Assert.Equal(TextManager.GetText("EVENT_RECHAGE_ALREADY_GET"), Text(events, "Panel - SevenLogin/Panel/btnGet/Label"));
		Assert.Equal(new[] { "SetFirstSevenLoginDate", "ReceiveSevenLoginReward", "ReceiveSevenLoginReward" }, Commands());
		Tap("EventCloseButtonClicked");

		// Day 3, day 2 missed: three missile troopers.
		g.SetTime(Day1.AddDays(2));
		Tap("EventButtonClicked");
		Assert.True(Child(events, "Panel - SevenLogin/Panel/BaseIcon/Item2/HaveMiss").activeSelf);
		Tap("GetSevenLoginReward");
		Assert.Equal(3, u.GetBagItemAmount(Item.Unit_MissileTrooper));
		// No VIP card follows from the day-3 claim.
		Assert.False(u.avalableVip());
	}

	[Fact]
	public void TheEventsMenuShowsTheLoginAndThePhonesFourPromotions()
	{
		Tap("EventButtonClicked");
		Transform tabs = Child(hud.EventMenu, "Tabs/Grid").transform;
		// Five tabs are active: the login and the four promotions.
		Assert.Equal(5, Enumerable.Range(0, tabs.childCount).Count(i => tabs.GetChild(i).gameObject.activeSelf));
		foreach (string page in new[] { "Panel - EvnetRechage", "Panel - UC", "Panel - RooikeGift", "Panel - ChariotGift" })
			Assert.True(Child(hud.EventMenu, page).activeSelf, page);
		// The rookie gift is dated two days before today and the chariot gift three; both are read
		// from DateTime.Today, not the game clock.
		Assert.StartsWith(DateTime.Today.AddDays(-2).ToString("yyyy-MM-dd"), Text(hud.EventMenu, "Panel - RooikeGift/date"));
		Assert.StartsWith(DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd"), Text(hud.EventMenu, "Panel - ChariotGift/date"));
	}

	[Fact]
	public void TheFacebookLikeRewardIsGivenOnce()
	{
		// Shown twice through the debug menu; the like is rewarded only once, while the show
		// counter reaches 2.
		for (int i = 0; i < 2; i++)
		{
			Tap("DebugButtonClicked");
			EngineHost.Press("Show FB like");
			EngineHost.RunFrames(2, 1f / 30f);
			Assert.Equal(string.Format(TextManager.GetText("FACEBOOK_LIKE_DESCRIPTION"), g.likeUsInFacebookRewardMedals), Text(hud.facebookLikeSubMenu, "DudeAndBubble/TextWrapper/FacebookLikeText"));
			Tap("LikeButtonClicked");
			Assert.False(hud.facebookLikeSubMenu.targetParent.activeSelf);
		}
		Assert.Equal((g.likeUsInFacebookRewardMedals, 2), (u.medals, (int)u.howManyTimesFacebookLikeHasBeenShown));
	}

	[Fact]
	public void SettingsMuteSoundAndMusicIntoThePlayerPrefsAndChangeTheLanguage()
	{
		Tap("SettingsButtonClicked");
		SettingsSubMenu settings = hud.settingsSubMenu;
		Tap("SoundMuteButtonClicked");
		Tap("MusicMuteButtonClicked");
		Assert.Equal(TextManager.GetText("SOUND_MUTED"), Text(settings, "soundsMuteButton/Label"));
		Assert.Equal(TextManager.GetText("SOUND_MUTED"), Text(settings, "musicMuteButton/Label"));
		Assert.Equal(0f, GameObject.Find("SoundManager").GetComponent<SoundManager>().musicVolume);
		// Muting is written to the temp prefs file straight away, with no PlayerPrefs.Save call.
		Assert.Contains("f sfxVolume 0", File.ReadAllText(tempPrefs));

		// Flag 8 asks for Chinese through a confirmation popup; the language changes only once
		// that is confirmed.
		Tap("LanguageButtonClicked", Child(settings, "settingsSectionParent/Languages/Flag 8"));
		Assert.Equal("中文", hud.finishWithMedalsPopup.bodyLabel.text);
		Tap("FinishWithMedalsButtonClicked");
		Assert.Equal(LocalizationLanguages.Chinese, TextManager.currentLanguage);

		// After a restart the start reads them back.
		EngineHost.Reset();
		// Volumes and language are set back by hand, so the restored values can only come from
		// PlayerPrefs.
		g.musicVolume = g.sfxVolume = 1f;
		TextManager.currentLanguage = LocalizationLanguages.English;
		InGameGUIController restarted = Scene.Build();
		EngineHost.RunFrames(60, 1f / 30f);
		restarted.SettingsButtonClicked();
		EngineHost.RunFrames(50, 1f / 30f);
		Assert.Equal(TextManager.GetText("SOUND_MUTED"), Text(restarted.settingsSubMenu, "musicMuteButton/Label"));
		Assert.Equal((0f, LocalizationLanguages.Chinese), (g.sfxVolume, TextManager.currentLanguage));
	}

	[Fact]
	public void SettingsShowTheAboutPageItsLinksAndTheNews()
	{
		// Two news items, which the news page lists in reverse order of the arrays.
		ServerGUIBridge.newsMessage = new AnnouncementsMessage { mainTopics = new[] { "Old", "New" }, mainContents = new[] { "a", "b" },
			secondaryContents = new[] { "", "more" }, iconIds = new byte[] { 1, 2 } };
		Tap("SettingsButtonClicked");
		SettingsSubMenu settings = hud.settingsSubMenu;
		Tap("SettingsTabButtonClicked", Child(settings, "Tabs/Button - Tab2"));
		Assert.Equal(TextManager.GetText("ABOUT_LABEL0"), Text(settings, "AboutSectionParent/Label 00"));
		Tap("PrivacyButtonClicked");
		// Console output is captured while the privacy link is confirmed, because the OpenURL line
		// is read from it.
		StringWriter log = new StringWriter();
		TextWriter output = Console.Out;
		Console.SetOut(log);
		Tap("FinishWithMedalsButtonClicked");
		Console.SetOut(output);
		Assert.Contains("OpenURL: " + LocalizationHelper.GetPrivacyPolicyUrl(), log.ToString());

		Tap("SettingsTabButtonClicked", Child(settings, "Tabs/Button - Tab4"));
		Transform scroll = settings.newsSectionParent.transform.Find("NewsScroll");
		Assert.True(scroll.gameObject.activeSelf);
		Assert.Equal(new[] { "New", "Old" }, Enumerable.Range(0, scroll.childCount).Select(scroll.GetChild)
			.Where(t => t.gameObject.activeSelf).Select(t => t.Find("News Topic").GetComponent<UILabel>().text));
	}

	// The missions menu, opened on the page its caller's name picks.
	MissionsCombineSubMenu Missions(string caller)
	{
		// Closing first makes each call open the menu afresh, on the page that the caller object's
		// name picks.
		Tap("CloseMissionsCombineButtonClicked");
		Tap("MissionsCombineButtonClicked", GameObject.Find(caller));
		return hud.missionsCombineMenu;
	}

	/// <summary>
	/// Two oil wells bring the first guide task from 0/2 to 2/2.
	/// </summary>
	void AddOilWells()
	{
		g.playerBase.AddNewBuilding(BuildingType.OilWell, new Vector2i(4, 4));
		g.playerBase.AddNewBuilding(BuildingType.OilWell, new Vector2i(8, 4));
	}

	[Fact]
	public void TheGuideShowsTheMainTaskAndItsClaimGivesTheRewardsAndTheNextTask()
	{
		MissionsCombineSubMenu menu = Missions("Button - guide");
		Assert.Equal("0/2", Text(menu, "Guide/Label - Progress"));
		Assert.False(menu.guideClaimButton.activeSelf);
		// A claim before the task is done gives nothing.
		Tap("ClaimTaskButtonClicked");
		Assert.Equal((0, 0), (u.mCurStep, u.coins));

		AddOilWells();
		menu = Missions("Button - guide");
		Assert.Equal(("2/2", "Claim"), (Text(menu, "Guide/Label - Progress"), Text(menu, "Guide/Button - Claim/Label")));
		Tap("ClaimTaskButtonClicked");
		// The claim gives 40 coins, 60 supplies and 30 xp and moves the guide on to the supply
		// factory task.
		Assert.Equal((1, 40, 60, 30), (u.mCurStep, u.coins, u.supplies, u.xp));
		Assert.Equal(("40", TaskManager.taskList[TaskManager.taskStep.BuildSupplyFactory_2].taskTitle, "0/2"),
			(hud.coinLabel.text, menu.guideTitleLabel.text, menu.guideProgressLabel.text));
		Assert.False(menu.guideClaimButton.activeSelf);
		Assert.Contains("UpdateTask", Commands());
	}

	[Fact]
	public void AGuidesBattleStepReadsTheFirstCampaignsUnlockedMissions()
	{
		// At this step progress counts the first campaign's unlocked missions: none gives no
		// claim, all give 10/2 and the claim button.
		u.mCurStep = (int)TaskManager.taskStep.Fight1_2;
		Assert.False(Missions("Button - guide").guideClaimButton.activeSelf);
		u.singlePlayerCampaigns[0].missions.ForEach(m => m.unlocked = true);
		MissionsCombineSubMenu menu = Missions("Button - guide");
		Assert.Equal(("10/2", true), (menu.guideProgressLabel.text, menu.guideClaimButton.activeSelf));
	}

	[Fact]
	public void ATasksXpRaisesTheHudsLevelAndThePlayerLevelAchievement()
	{
		// 30 xp plus the task's 30 brings the HUD to level 2, which the PlayerLevel counter also
		// records.
		u.xp = 30;
		AddOilWells();
		Missions("Button - guide");
		Assert.Equal("1", hud.levelNumber.text);
		Tap("ClaimTaskButtonClicked");
		Assert.Equal(("2", 2), (hud.levelNumber.text, u.achievementCounter[(int)AchievementType.PlayerLevel]));
	}

	[Fact]
	public void ACompletedAchievementIsClaimedOnceFromTheMissionsMenuAndTheHudsBadgeFollows()
	{
		// 500 xp brings the PlayerLevel achievement to 5/10 with one claim waiting; the second
		// claim adds nothing and the badge clears.
		u.GiveXp(500);
		MissionsCombineSubMenu menu = Missions("Button - Achievements");
		Assert.Equal(("1", "PlayerLevel 5/10", "1"), (hud.levelBadgeNumber.text, menu.achievementLabels[0].text, menu.achievementsLabel.text));
		Assert.Equal(new[] { true, false, false }, menu.achievementClaimButtons.Select(b => b.activeSelf));
		Tap("ClaimAchievementButtonClicked", AchievementType.PlayerLevel);
		Tap("ClaimAchievementButtonClicked", AchievementType.PlayerLevel);
		Assert.Equal(1, u.achievementLevelClaimed[(int)AchievementType.PlayerLevel]);
		Assert.Equal(("", "0"), (hud.levelBadgeNumber.text, menu.achievementsLabel.text));
		Assert.False(menu.achievementClaimButtons[0].activeSelf);
	}

	[Fact]
	public void TheDaysMissionsShowTheirProgressAndAreClaimedOnceAllAreDoneThenTheCooldownRuns()
	{
		// As NetClient takes the server's NewDailyMissions.
		u.currentDailyMissionTasks = new List<DailyMissionTask> { new DailyMissionTask(DailyMissionType.TrainUnits, 1, 5), new DailyMissionTask(DailyMissionType.CollectCoins, 1, 10) };
		u.currentDailyMissionState = DailyMissionsState.MissionsGenerated;
		u.allDailyMissionsCompletedBlueprintReward = BlueprintType.Gold;
		Tap("DailyTasksButtonClicked");
		MissionsCombineSubMenu menu = hud.missionsCombineMenu;
		// Training is done at 5/5 but coins are not, at 10/1000, so one of two is complete.
		// Opening the menu starts the missions and keeps the claim hidden.
		Assert.Equal(new[] { "TrainUnits 5/5", "CollectCoins 10/1000", "1/2" }, new[] { menu.dailyMissionLabels[0].text, menu.dailyMissionLabels[1].text, menu.dailyTasksLabel.text });
		Assert.Equal((DailyMissionsState.MissionsStarted, false, false), (u.currentDailyMissionState, menu.dailyMissionLabels[2].gameObject.activeSelf, menu.dailyMissionsClaimButton.activeSelf));
		Tap("ClaimDailyMissionsButtonClicked");
		// A claim with one task undone gives no blueprint.
		Assert.Empty(u.blueprints);

		// At 1000 coins both tasks are done; the claim gives one gold blueprint and starts the
		// cooldown.
		u.currentDailyMissionTasks[1].counter = 1000;
		Tap("CloseMissionsCombineButtonClicked");
		Tap("DailyTasksButtonClicked");
		Tap("ClaimDailyMissionsButtonClicked");
		Assert.Equal((DailyMissionsState.CooldownOn, BlueprintType.Gold, 1), (u.currentDailyMissionState, u.blueprints.Single().blueprintType, u.blueprints.Single().amount));
		Assert.False(menu.dailyMissionLabels[0].gameObject.activeSelf || menu.dailyMissionsClaimButton.activeSelf);
		// The cooldown end is measured from the fixed clock, within 0.01 hours (36 s).
		Assert.InRange((u.dailyMissionsCurrentStateEndTime - Day1).TotalHours, g.dailyMissionsCooldownHours, g.dailyMissionsCooldownHours + 0.01);
	}
}
