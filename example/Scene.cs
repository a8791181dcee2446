/*
 * Builds the base screen's objects from the tables, wires the HUD and its submenus by reflection
 * and returns the HUD controller. Build keeps a fixed order: World first, since the tags, the exit
 * buttons and later Find calls look those objects up by name; then the HUD object, its HudPaths
 * children, its bars and its Hud fields; then the context buttons, resources, atlases and base
 * prefabs. Path is how every object comes to exist: it creates only the missing parts of a slash
 * path and remembers top-level objects in roots, so a repeated path reuses them. Wire and Make
 * recurse into each submenu's panel.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The base screen's scene, as the editor saved it: the controllers the scripts find by name, the
// camera rig, the world's sprite panel (tag BuildingSpritesPanel) with the templates the HUD clones,
// and the HUD under its UI root with every submenu on the HUD's own object. The tables name, for a
// public field, the child it points at ("field=path", "a|b" for an array); a path's own components
// follow a colon. A submenu field gets its panel at the path and the submenu's labels, sprites and
// objects that no table names are children of the panel named after the field.
public static class Scene
{
	/// <summary>
	/// Top-level paths, built before anything else; a parent shared by several entries, such as
	/// BuildingSpritesPanel/OkAndCancel, is created once and reused. The four objects Build tags
	/// and the two exit buttons it targets must be among these.
	/// </summary>
	static readonly string[] World = {
		"Main Camera Rig:IsometricCameraJalvovik", "Main Camera Rig/Main Camera:Camera",
		"TouchClicker:TouchClicker", "BuildingController:BuildingController", "ResourceGUI:ResourceGUI",
		"SoundManager:SoundManager", "AtlasHandler:AtlasHandler", "PaySDK:PaySDK",
		"BuildingSpritesPanel/OkAndCancel/Button - Ok/Background:UISprite", "BuildingSpritesPanel/OkAndCancel/Button - Cancel/Background:UISprite",
		"BuildingSpritesPanel/ShowVideo", "BuildingSpritesPanel/TimerObject/Timer:UILabel", "BuildingSpritesPanel/HarvestButton",
		"BuildingSpritesPanel/HarvestAmountText/Label:UILabel,UILabelMover", "BuildingSpritesPanel/Building bubble",
		"BuildingSpritesPanel/HealthBarHolder/Bar_Enemies:BarHandler", "BuildingSpritesPanel/HealthBarHolder/Bar_Enemies/Health:UIProgressBar",
		"BuildingSpritesPanel/HealthBarHolder/Bar_Friendlies:BarHandler", "BuildingSpritesPanel/HealthBarHolder/Bar_Friendlies/Health:UIProgressBar",
		"BuildingSpritesPanel/BuildingTextParent/BuildingText:UILabel", "BuildingSpritesPanel/BuildingTextParent/LevelText:UILabel",
		"UI Root:UIRoot", "UI Root/UICamera:Camera",
		"UI Root/Panel - Exit Confirmation/Label - Topic:UILabel", "UI Root/Panel - Exit Confirmation/Label - Body:UILabel",
		"UI Root/Panel - Exit Confirmation/Button - Claim:UIButtonMessage", "UI Root/Panel - Exit Confirmation/Button - Claim/Label:UILabel",
		"UI Root/Panel - Exit Confirmation/Button - X:UIButtonMessage",
		"UI Root/Panel - Broadcast layer/BotMid/SysMsg_Top/Context:UIWidget", "UI Root/Panel - Broadcast layer/BotMid/SysMsg_Top/Context/Label - ChatMsg:UILabel",
		"UI Root/Panel - Broadcast layer/BotMid/SysMsg_Bot/Context:UIWidget", "UI Root/Panel - Broadcast layer/BotMid/SysMsg_Bot/Context/Label - ChatMsg:UILabel",
	};

	// The HUD's fields, under the HUD object.
	static readonly string[] Hud = {
		"topLeftCorner=TopLeft:UIFrameAnimator", "topMid=TopMid:UIFrameAnimator", "topRightCorner=TopRight:UIFrameAnimator",
		"botLeftCorner=BotLeft:UIFrameAnimator", "botRightCorner=BotRight:UIFrameAnimator",
		"nameLevelParent=TopLeft/NameLevelParent:Animation", "playerName=TopLeft/NameLevelParent/Label - PlayerName",
		"levelNumber=TopLeft/NameLevelParent/Button - Achievements/Label - Level",
		"levelBadge=TopLeft/NameLevelParent/Button - Achievements/Badge", "levelBadgeNumber=TopLeft/NameLevelParent/Button - Achievements/Badge/Label",
		"experienceSliderParent=TopLeft/NameLevelParent/Slider - Exp", "levelUpParticleEffect=TopLeft/NameLevelParent/Particle",
		"allianceParent=TopLeft/AllianceParent:Animation", "allianceName=TopLeft/AllianceParent/Label - AllianceName",
		"allianceBanner=TopLeft/AllianceParent/Sprite - Banner", "allianceFrame=TopLeft/AllianceParent/Sprite - Frame",
		"battleRankParent=TopLeft/BattleRankParent", "rankLabel=TopLeft/BattleRankParent/Label - Rank",
		"rankBadge=TopLeft/BattleRankParent/Button - RankTimer/Badge", "rankBadgeNumber=TopLeft/BattleRankParent/Button - RankTimer/Badge/Label",
		"shieldDuration=TopLeft/Shield/Label - Shield", "shieldIcon=TopLeft/Shield/Sprite - Shield",
		"vipButton=TopLeft/Button - VIP",
		"coinLabel=TopMid/Coins/Label", "coinMaxLabel=TopMid/Coins/Label - Max", "coinSliderParent=TopMid/Coins/Slider",
		"coinIcon=TopMid/Coins/Icon", "coinParticleEffect=TopMid/Coins/Particle",
		"supplyLabel=TopMid/Supplies/Label", "supplyMaxLabel=TopMid/Supplies/Label - Max", "supplySliderParent=TopMid/Supplies/Slider",
		"supplyIcon=TopMid/Supplies/Icon", "supplyParticleEffect=TopMid/Supplies/Particle",
		"medalsParent=TopMid/Medals", "medalLabel=TopMid/Medals/Label", "medalIcon=TopMid/Medals/Icon", "medalParticleEffect=TopMid/Medals/Particle",
		"allianceMoneyParent=TopMid/AllianceMoney", "allianceMoneyLabel=TopMid/AllianceMoney/Label",
		"allianceMoneyMaxLabel=TopMid/AllianceMoney/Label - Max", "allianceMoneySliderParent=TopMid/AllianceMoney/Slider",
		"allianceMoneyIcon=TopMid/AllianceMoney/Icon", "allianceMoneyParticleEffect=TopMid/AllianceMoney/Particle",
		"engineersLabel=TopMid/Engineers/Label",
		"settingsButton=TopRight/Button - Settings", "settingsBadge=TopRight/Button - Settings/Badge", "settingsBadgeNumber=TopRight/Button - Settings/Badge/Label",
		"logsButton=TopRight/Button - Logs", "logBadge=TopRight/Button - Logs/Badge", "logBadgeNumber=TopRight/Button - Logs/Badge/Label",
		"friendsButton=TopRight/Button - Friends", "communityButton=TopRight/Button - Community", "eventButton=TopRight/Button - Event",
		"BlackMarketButton=TopRight/Button - BlackMarket", "giftToR=TopRight/Button - GiftToR", "bagButton=TopRight/Button - Bag",
		"warParent=TopRight/War", "warButton=TopRight/War/Button - War",
		"battleButton=BotRight/Button - Attack", "editorButton=BotRight/Button - Editor", "editorBadge=BotRight/Button - Editor/Badge",
		"editorBadgeNumber=BotRight/Button - Editor/Badge/Label", "leaderBoardButton=BotRight/Button - TopList",
		"dailyTasksButton=BotRight/Button - DailyTasks", "dailyMissionsBadge=BotRight/Button - DailyTasks/Badge",
		"dailyMissionsBadgeNumber=BotRight/Button - DailyTasks/Badge/Label",
		"newBuildingsBadge=BotLeft/Button - Shop/Badge", "newBuildingsBadgeNumber=BotLeft/Button - Shop/Badge/Label",
		"chatButton=BotLeft/Button - Chat", "chatBadge=BotLeft/Button - Chat/Badge", "chatBadgeNumber=BotLeft/Button - Chat/Badge/Label",
		"contextMenuParent=ContextMenu", "contextBuildingLabel=ContextMenu/Label - Building",
		"contextBuildingReinforcementLabel=ContextMenu/Label - Reinforcement",
		"notificationParent=Notifications", "redNotificationText=Notifications/Label - Red:UILabel,NotificationHandler",
		"whiteNotificationText=Notifications/Label - White:UILabel,NotificationHandler",
		"blackVeilParent=BlackVeil", "cinematicBarsParent=CinematicBars", "looneyToonsParent=LooneyToons", "tutorialParent=Tutorial",
		"vignette=Vignette:UISprite", "netContentLoadAnimation=NetLoading", "asianFontLoader=.",
		"visitOtherHud=VisitOtherHud:UIFrameAnimator", "visitPlayerName=VisitOtherHud/TopLeft/NameLevelParent/Label - PlayerName",
		"visitRank=VisitOtherHud/TopLeft/NameLevelParent/Label - Rank", "visitLevel=VisitOtherHud/TopLeft/NameLevelParent/Label - Level",
		"visitXpSliderParent=VisitOtherHud/TopLeft/NameLevelParent/Slider - Exp",
		"visitAllianceName=VisitOtherHud/TopLeft/AllianceParent/Label - AllianceName",
		"shopSubMenu=ShopSubMenu", "trainSubMenu=TrainSubMenu", "battleSubMenu=BattleSubMenu", "messageDialog=MessageDialog",
		"infoBuildingSubMenu=InfoBuildingSubMenu", "buildingUpgradeSubmenu=BuildingUpgradeSubmenu",
		"findMatchSubMenu=FindMatchSubMenu:UIFrameAnimator", "selectDefenceUnitSubMenu=SelectDefenceUnitSubMenu",
		"techCenterSubMenu=TechCenterSubMenu", "allianceSubMenu=AllianceSubMenu", "allianceWarSubMenu=AllianceWarSubMenu",
		"achievementsSubMenu=AchievementsSubMenu", "tutorialSubMenu=Tutorial/TutorialGUI", "finishWithMedalsPopup=FinishWithMedalsPopup",
		"chatSubMenu=ChatSubMenu", "topListSubmenu=TopListSubMenu", "attackDefenceLogSubMenu=AttackDefenceLogSubMenu",
		"warStartedEndedSubMenu=WarStartedEndedSubMenu", "settingsSubMenu=SettingsSubMenu", "replaySubMenu=ReplaySubMenu",
		"creditsSubMenu=CreditsSubMenu", "rankTimerSubMenu=RankTimerSubMenu", "allianceInfoSubMenu=AllianceInfoSubMenu",
		"levelUpSubMenu=LevelUpSubMenu", "discountSubMenu=DiscountSubmenu", "announcementSubMenu=AnnouncementSubMenu",
		"buildingReinforcementSubMenu=BuildingReinforcementSubMenu", "researchCenterSubMenu=ResearchCenterSubMenu",
		"dailyTasksSubMenu=DailyTasksSubMenu", "NoActionTips=NoActionTipsSubMenu", "BagMenu=BagSubMenu", "SpItemMenu=SpItemSubMenu",
		"EventMenu=EventSubMenu", "VipTimeoutMenu=VipTimeoutSubMenu", "missionsCombineMenu=MissionsCombineSubMenu",
		"GiftToBigR=SubMenuGiftToR", "dlgMonthCard=DlgMonthCard", "oneGiftMenu=OneGiftMenu", "buffPushMenu=BuffPushMenu",
		"blackMarket=BlackMarketSubMenu", "facebookLikeSubMenu=FacebookLikeSubMenu",
	};

	// Children the HUD finds by path; the three-part bars get their parts below.
	static readonly string[] HudPaths = {
		"TopLeft/NameLevelParent/Button - Achievements:UIButton", "TopLeft/NameLevelParent/Button - Achievements/Sprite (HD_hud2_levelBall):UISprite",
		"TopLeft/NameLevelParent/Sprite (HD_hud2_barPointy):UISprite", "TopLeft/NameLevelParent/Slider - Exp/Background:UISprite",
		"TopLeft/BattleRankParent/Label - RankTitle:UILabel", "TopLeft/Shield/Label - ShieldText:UILabel",
		"TopLeft/Button - VIP/BtnDis", "TopLeft/Button - VIP/BtnShine",
		"TopMid/Engineers/Label - EngineersText:UILabel", "TopRight/Button - Bag/ParentNew",
		"TopRight/War/Button - War/Label - WarTimeLeft:UILabel", "BotRight/Button - Attack/Label:UILabel", "BotLeft/Button - Shop/Label:UILabel",
		"BotLeft/QuickChatBox/ChatContext/Label - ChatMsg:UILabel,UIFrameAnimator", "BotLeft/QuickChatBox/ChatContext/Label - ChatMsg1:UILabel,UIFrameAnimator",
		"BotLeft/QuickChatBox/Button - Change/Label:UILabel",
		"BlackVeil/Sprite (white_16x16_transparency):UISprite", "CinematicBars/Top:UISprite", "CinematicBars/Bottom:UISprite",
		"LooneyToons/IAPblack/rotatingEdge", "LooneyToons/IAPblack/Sprite veil:UISprite", "LooneyToons/LooneyToonsEnd/circle:SceneChangeCircleAnimation",
		"Tutorial/TutorialGUI/Info",
		"VisitOtherHud/BotLeft/Button - ReturnToBase/Label:UILabel", "VisitOtherHud/TopLeft/NameLevelParent/Label - RankTitle:UILabel",
		"VisitOtherHud/TopLeft/NameLevelParent/Sprite (HD_hud2_barPointy) 2:UISprite",
		"VisitOtherHud/TopLeft/NameLevelParent/Sprite (HD_hud2_battleRank_icon):UISprite",
		"VisitOtherHud/TopLeft/AllianceParent/Sprite - Banner:UISprite", "VisitOtherHud/TopLeft/AllianceParent/Sprite - Frame:UISprite",
		// The missions menu's openers (MissionsCombineButtonClicked reads the page from the name).
		"BotRight/Button - guide",
	};

	/// <summary>
	/// The five bars that Build gives three UISprite children each, Foreground - 1 to Foreground -
	/// 3; the Hud table's slider fields then resolve to these same objects.
	/// </summary>
	static readonly string[] Bars = {
		"TopLeft/NameLevelParent/Slider - Exp", "TopMid/Coins/Slider", "TopMid/Supplies/Slider", "TopMid/AllianceMoney/Slider",
		"VisitOtherHud/TopLeft/NameLevelParent/Slider - Exp",
	};

	/// <summary>
	/// The recharge level template, used by several EventSubMenu entries. The "Scroll
	/// View(ReChange) " segment ends in a space that is part of the object's name, so every entry
	/// must spell it the same way or Path makes a second object.
	/// </summary>
	const string Achievement = "Panel - EvnetRechage/Scroll View(ReChange) /Grid/Achievement";
	/// <summary>
	/// The children of one bag item slot, each starting with a slash so Many can add them after a
	/// numbered prefix: with the prefix "Panel - UC/title/SpriteItem/BagItem_" the first path is
	/// "Panel - UC/title/SpriteItem/BagItem_0/bg:UISprite".
	/// </summary>
	static readonly string[] BagItem = { "/bg:UISprite", "/Icon:UISprite", "/timenum:UILabel", "/timeText:UILabel", "/amount:UILabel", "/bot", "/Icon-double", "/select" };

	// Submenus' fields and the children they find, under their panels.
	static readonly Dictionary<Type, string[]> Panels = new Dictionary<Type, string[]> {
		{ typeof(TutorialGUI), new[] { "tutorialStepInfoObject=Info" } },
		{ typeof(FinishWithMedalsPopup), new[] { "iconSprite=Sprite - Flag" } },
		{ typeof(ShopSubMenu), new[] { "categoryParents=Main|Treasure" } },
		{ typeof(MissionsCombineSubMenu), new[] { "pages=DailyTasks|Guide|Achievements",
			"guideTitleLabel=Guide/Label - Title", "guideInfoLabel=Guide/Label - Info", "guideProgressLabel=Guide/Label - Progress",
			"guideClaimButton=Guide/Button - Claim", "Guide/Button - Claim/Label:UILabel",
			"achievementLabels=Achievements/PlayerLevel/Label|Achievements/GreatAlly/Label|Achievements/BlueprintHoarder/Label",
			"achievementClaimButtons=Achievements/PlayerLevel/Button - Claim|Achievements/GreatAlly/Button - Claim|Achievements/BlueprintHoarder/Button - Claim",
			"Achievements/PlayerLevel/Button - Claim/Label:UILabel", "Achievements/GreatAlly/Button - Claim/Label:UILabel",
			"Achievements/BlueprintHoarder/Button - Claim/Label:UILabel",
			"dailyMissionLabels=DailyTasks/Mission 1|DailyTasks/Mission 2|DailyTasks/Mission 3",
			"dailyMissionsClaimButton=DailyTasks/Button - Claim", "DailyTasks/Button - Claim/Label:UILabel",
			"dailyMissionsTimeLabel=DailyTasks/Label - Time",
		} },
		{ typeof(SpItemSubMenu), new[] { "itemAmountLabels=Item 1|Item 2|Item 3|Item 4" } },
		{ typeof(SettingsSubMenu), Join(new[] {
			"tabButton1=Tabs/Button - Tab1", "tabButton2=Tabs/Button - Tab2", "tabButton3=Tabs/Button - Tab3", "tabButton4=Tabs/Button - Tab4",
			"Sprite (HD_window_inner):UISprite", "AboutSectionParent/Label0:UILabel", "AboutSectionParent/Label - banshu:UILabel",
			"defaultView/Label - UserID:UILabel", "defaultView/Label - UserID_ID:UILabel", "defaultView/Button - CopyID/Label:UILabel",
			"defaultView/Button - ChangeCode/Label:UILabel", "defaultView/ChangeCodeBg/Input/Label:UILabel", "defaultView/Label - Music:UILabel",
			"defaultView/Label - Sound Effects:UILabel", "musicMuteButton:UIButton", "musicMuteButton/Label:UILabel",
			"musicMuteButton/Background:UISprite", "soundsMuteButton:UIButton", "soundsMuteButton/Label:UILabel", "soundsMuteButton/Background:UISprite",
			"Tabs/PayInfoView/text:UILabel", "Tabs/PayInfoView/ScrollView:UIScrollView", "Tabs/PayInfoView/ScrollView/UIGrid:UIGrid",
			"Tabs/PayInfoView/ScrollView/UIGrid/item0/text:UILabel", "Tabs/PayInfoView/ScrollView/UIGrid/item0/time:UILabel",
			"newsSectionParent/NewsScroll:UIScrollView", "newsSectionParent/NewsScroll/CloneableNewsItem",
			"settingsSectionParent/Languages/Flag 0",
		}, Many("Tabs/Button - Tab", 4, ":UIButton", "/TabText:UILabel", "/Background:UISprite"), Many("settingsSectionParent/Languages/Flag ", 8, ""),
			Many("newsSectionParent/NewsScroll/CloneableNewsItem/", 1, "News Topic:UILabel", "News Content:UILabel", "News ContentExtra:UILabel",
				"news image:UISprite", "BG Content:UISprite", "BG Topic:UISprite")) },
		{ typeof(BlackMarketSubMenu), Join(new[] {
			"ItemTransforms=Items/Item 1|Items/Item 2|Items/Item 3|Items/Item 4|Items/Item 5|Items/Item 6",
			"blackMarketRefreshTimeLabel=Items/RefreshTime/Time", "refreshPriceLabel=RefreshButton/Label", "RefreshButton:BoxCollider", "Talk",
		}, Many("Items/Item ", 6, "/ItemName:UILabel", "/ItemRemain:UILabel", "/ItemIcon:UISprite", "/BuyButton:UIButton,BoxCollider",
			"/BuyButton/Label:UILabel", "/BuyButton/Background:UISprite")) },
		{ typeof(BagSubMenu), Join(new[] {
			"ItemList=Items/Item_0|Items/Item_1|Items/Item_2|Items/Item_3|Items/Item_4|Items/Item_5|Items/Item_6|Items/Item_7",
			"TabText:UILabel", "btnPrePage/Text:UILabel", "btnNextpage/Text:UILabel",
		}, Many("Items/Item_", 8, "/bg:UISprite", "/Icon:UISprite", "/timenum:UILabel", "/timeText:UILabel", "/amount:UILabel", "/bot", "/Icon-double", "/select")) },
		{ typeof(DlgMonthCard), new[] {
			"Label_Title:UILabel", "VIP/Label_1:UILabel", "VIP/Label_2:UILabel", "VIP2/Label_1:UILabel", "VIP2/Label_2:UILabel",
			"Sprite (HD_window_base):UISprite", "Button - X", "Btn_Buy=VIP/Btn_Buy", "Btn_Reward_Right=VIP/Btn_Reward_Right",
			"Btn_Buy_vip2=VIP2/Btn_Buy", "Btn_Reward_Right_vip2=VIP2/Btn_Reward_Right", "VIP/Btn_Buy/Label:UILabel",
			"VIP/Btn_Reward_Right/Label:UILabel", "VIP2/Btn_Buy/Label:UILabel", "VIP2/Btn_Reward_Right/Label:UILabel",
		} },
		{ typeof(FacebookLikeSubMenu), new[] { "DudeAndBubble/TextWrapper/FacebookLikeText:UILabel", "Button - Like/Label:UILabel" } },
		{ typeof(EventSubMenu), Join(new[] {
			"clonableEventListItem=Tabs/Grid/Item:UIToggledObjects,UIToggle", "clonableEventAchievement=" + Achievement,
			"TabText:UILabel", "Tabs:UIScrollView", "Tabs/Grid:UIGrid", "Tabs/Grid/Item/TabText:UILabel", "Tabs/Grid/Item/DataRed",
			Achievement + "/btnGet:UISprite", "Panel - RechangeFirst", "Panel - EvnetRechage", "Panel - UC", "Panel - RooikeGift",
			"Panel - ChariotGift", "Panel - SevenLogin/Panel/btnGet:UISprite,UIButtonMessage", "Panel - SevenLogin/Panel/btnGet/Label:UILabel",
		}, Many("Panel - SevenLogin/Panel/BaseIcon/Item", 7, "/Block:UISprite", "/HaveReceive", "/HaveMiss"), new[] {
			// The pages of the promotions the phone runs, and the recharge levels' template.
			"Panel - EvnetRechage/Scroll View(ReChange) :UIScrollView", "Panel - EvnetRechage/Scroll View(ReChange) /Grid:UIGrid",
			"Panel - EvnetRechage/Scroll View(ReChange) /title/label(totalRechage):UILabel",
			"Panel - EvnetRechage/Scroll View(ReChange) /title/label(totalRechageTime):UILabel",
			Achievement + "/btnGet:UIButtonMessage", Achievement + "/btnGet/Label:UILabel", Achievement + "/Label(RechangeLevel):UILabel",
			Achievement + "/Label(RechageAlready):UILabel", "Panel - UC/Exchage", "Panel - UC/title/label(totalRechageTime):UILabel",
			"Panel - UC/title/SpriteItem/Label:UILabel", "Panel - UC/title/SpriteItem/LabItem_1:UILabel", "Panel - UC/title/SpriteItem/LabItem_2:UILabel",
			"Panel - UC/title/SpriteItem/LabItem_3:UILabel", "Panel - RooikeGift/date:UILabel", "Panel - ChariotGift/date:UILabel",
		}, Many(Achievement + "/BagItem_", 3, BagItem), Many("Panel - UC/title/SpriteItem/BagItem_", 3, BagItem)) },
	};

	/// <summary>
	/// Concatenates the tables in the order given, so a combined table is wired top to bottom as
	/// written.
	/// </summary>
	static string[] Join(params string[][] parts)
	{
		List<string> all = new List<string>();
		foreach (string[] part in parts)
			all.AddRange(part);
		return all.ToArray();
	}

	// The children of count numbered objects (prefix + 1, 2...).
	static string[] Many(string prefix, int count, params string[] children)
	{
		// Paths are grouped by number: all children of item 1, then all of item 2. A prefix ending
		// in an underscore counts from 0, another prefix from 1, and a count of 1 adds no number;
		// so Many("Tabs/Button - Tab", 4, ":UIButton", "/TabText:UILabel") starts "Tabs/Button -
		// Tab1:UIButton", "Tabs/Button - Tab1/TabText:UILabel", and the CloneableNewsItem/ prefix
		// with count 1 gives "newsSectionParent/NewsScroll/CloneableNewsItem/News Topic:UILabel".
		List<string> paths = new List<string>();
		for (int i = 1; i <= count; i++)
			foreach (string child in children)
				paths.Add(prefix + (prefix.EndsWith("_") ? i - 1 : count > 1 ? i : (object)"") + child);
		return paths.ToArray();
	}

	/// <summary>
	/// Top-level objects by name. Transform.Find needs a parent, so a path with no root is matched
	/// here instead; without this map, "BuildingSpritesPanel/ShowVideo" would create a second
	/// BuildingSpritesPanel after an earlier World entry made one.
	/// </summary>
	static readonly Dictionary<string, Transform> roots = new Dictionary<string, Transform>();

	/// <summary>
	/// The returned controller sits at UI Root/InGameGUIController, so its parent is UI Root, which
	/// Program reads as the UI root. Each object is created once, however many entries name it.
	/// </summary>
	public static InGameGUIController Build()
	{
		// Forgets the previous build's top-level objects, so this build's paths are not hung under
		// them.
		roots.Clear();
		foreach (string path in World)
			Path(null, path);
		// Tags are set only now, after World has made the objects that GameObject.Find looks up by
		// name.
		GameObject.Find("Main Camera").tag = "MainCamera";
		GameObject.Find("UICamera").tag = "SecondCamera";
		GameObject.Find("BuildingSpritesPanel").tag = "BuildingSpritesPanel";
		GameObject.Find("PaySDK").tag = "PaySDK";

		// The HUD object goes under the UI Root that World made, found through roots.
		GameObject hudObject = Path(null, "UI Root/InGameGUIController");
		// Both exit buttons already carry the UIButtonMessage World gave them; Path returns them
		// unchanged and their messages now go to the HUD object.
		foreach (string button in new[] { "Button - Claim", "Button - X" })
			Path(null, "UI Root/Panel - Exit Confirmation/" + button).GetComponent<UIButtonMessage>().target = hudObject;
		InGameGUIController hud = hudObject.AddComponent<InGameGUIController>();
		Transform root = hudObject.transform;
		// Children that no field points at but the HUD looks up by path, made with the components
		// it expects.
		foreach (string path in HudPaths)
			Path(root, path);
		// Three foreground sprites per bar, e.g. "TopMid/Coins/Slider/Foreground - 2:UISprite";
		// five bars give fifteen sprites.
		foreach (string bar in Bars)
			for (int i = 1; i <= 3; i++)
				Path(root, bar + "/Foreground - " + i + ":UISprite");
		// Sets every HUD field of the table; each submenu component lands on the HUD object
		// itself, where Program's plain method lines reach it.
		Wire(hud, root, Hud);
		// Seven context buttons; button i + 1 sends "ContextButton" + (i + 1) + "Clicked" to the
		// HUD, so i = 0 makes "ContextMenu/Button 1" send ContextButton1Clicked. ContextMenu
		// itself already exists from the Hud table.
		GameObject[] buttons = new GameObject[7];
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i] = Path(root, "ContextMenu/Button " + (i + 1) + ":UIButton,BoxCollider,UIButtonMessage");
			buttons[i].GetComponent<UIButtonMessage>().target = hudObject;
			buttons[i].GetComponent<UIButtonMessage>().functionName = "ContextButton" + (i + 1) + "Clicked";
			// The Sprite child with a UISprite is what Program's Snapshot reports as the button's
			// icon.
			Path(buttons[i].transform, "Sprite:UISprite");
			Path(buttons[i].transform, "Label - Top:UILabel");
			Path(buttons[i].transform, "Label - Bottom:UILabel");
		}
		// The Hud table has no entry for this array, so it is set here from the buttons just made.
		hud.contextButtons = buttons;
		// The building prefabs (Resources/Buildings) and their buttons on the shop's building page.
		foreach (Base.BuildingType type in Enum.GetValues(typeof(Base.BuildingType)))
		{
			// Each building type gets a prefab object under Prefabs, registered at the prefab
			// folder plus the type's name, and a button of that name on the shop's Main page,
			// which the Hud table already made as one of the shop's category parents.
			EngineHost.AddResource(ResourceGUI.buildingPrefabFolder + type, Path(null, "Prefabs/" + type));
			Path(root, "ShopSubMenu/Main/" + type + ":UIButtonMessage").GetComponent<UIButtonMessage>().functionName = "BuildingButtonClicked";
		}
		// The map editor's UI root (Resources/UI/MapEditorUIRoot) is not part of the project: a blank
		// placeholder whose close button sends CloseEditor to the switcher that opened it.
		GameObject editorRoot = Path(null, "Resources/MapEditorUIRoot");
		// The click finds the switcher by the object name UiRootSwitcher, so that object must
		// exist and be active when the button is pressed.
		UIEventListener.Get(Path(editorRoot.transform, "CloseEditorButton")).onClick = delegate { GameObject.Find("UiRootSwitcher").SendMessage("CloseEditor"); };
		// Registered under the same constant UiRootSwitcher.Init loads, so Init gets this object
		// and instantiates it.
		EngineHost.AddResource(UiRootSwitcher.editorUiRootPath, editorRoot);
		// Deactivates the top-level Resources object, the template's parent, so the template
		// itself stays off screen; Program's Send also refuses taps on an object with an inactive
		// ancestor.
		editorRoot.transform.parent.gameObject.SetActive(false);
		// The medal packs and speed-ups on the shop's Treasure page.
		for (int i = 0; i < PaySDK.vipIndex; i++)
			Path(root, "ShopSubMenu/Treasure/" + GVar.Products[i] + ":UIButtonMessage").GetComponent<UIButtonMessage>().functionName = "ProductButtonClicked";
		// The atlases, each with its grey-scaled and its highlighted copy.
		AtlasHandler atlases = GameObject.Find("AtlasHandler").GetComponent<AtlasHandler>();
		// Each new array is both stored on the AtlasHandler and kept in sets, so filling
		// sets[set][i] fills the handler's arrays: set 0 is normal, 1 grey-scaled, 2 highlighted.
		UIAtlas[][] sets = { atlases.normalAtlases = new UIAtlas[6], atlases.greyScales = new UIAtlas[6], atlases.highlightedAtlases = new UIAtlas[6] };
		// Six atlases in three sets make eighteen objects, named "Atlas i.set": "Atlas 4.1" is
		// atlas 4's grey-scaled copy.
		for (int i = 0; i < 6; i++)
			for (int set = 0; set < sets.Length; set++)
				sets[set][i] = Path(null, "AtlasHandler/Atlas " + i + "." + set + ":UIAtlas").GetComponent<UIAtlas>();
		// The named atlases are the first four normal ones; atlases 4 and 5 exist only in the
		// arrays.
		atlases.Atlas_Banners = atlases.normalAtlases[0];
		atlases.Atlas_Card = atlases.normalAtlases[1];
		atlases.Atlas_Edges = atlases.normalAtlases[2];
		atlases.Atlas_Unit = atlases.normalAtlases[3];
		// The loader is created with its hud field pointing at the controller built above.
		Path(null, "GameLoader:GameLoader").GetComponent<GameLoader>().hud = hud;
		// The base's own prefabs: a radar that turns, a smoke and a flare particle object, a turret that
		// rises as it is placed (its parts hidden until then), a tree whose mesh and shadow sway.
		Path(null, "Radar:RotateObject");
		// A fresh Material so sharedMaterial is not null; Program's look command reads its render
		// queue.
		Path(null, "Smoke:ParticleSystem,Renderer,ParticleRenderOrder").GetComponent<Renderer>().sharedMaterial = new Material();
		Path(null, "Flare:ParticleSystem,Renderer,ParticleRenderOrderSwitcher").GetComponent<Renderer>().sharedMaterial = new Material();
		// Indexes 0 to 2 are Part_01 to Part_03 under the wrapper and index 3 the shadow; all four
		// start hidden and are passed to ActivateTurret in that order.
		Transform[] turret = new Transform[4];
		for (int i = 0; i < turret.Length; i++)
		{
			turret[i] = Path(null, i < 3 ? "Turret/Wrapper/Part_0" + (i + 1) : "Turret/Shadow").transform;
			turret[i].gameObject.SetActive(false);
		}
		Path(null, "Turret:TurretArise").GetComponent<TurretArise>().ActivateTurret(turret[0], turret[1], turret[2], turret[3]);
		// Both tree mesh filters get the same four-vertex quad, top edge (0,1,0) (1,1,0) first,
		// then bottom (0,0,0) (1,0,0); look prints the first two vertices, so a mesh needs at
		// least two.
		foreach (string tree in new[] { "Tree/Shadow/SpriteChild:MeshFilter", "Tree/Wrapper/Pivot/Sprite/SpriteChild:MeshFilter,TreeAnimation" })
			Path(null, tree).GetComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { new Vector3(0, 1, 0), new Vector3(1, 1, 0), new Vector3(0, 0, 0), new Vector3(1, 0, 0) } };
		// What waits hidden until the game shows it.
		foreach (GameObject go in new[] { hud.redNotificationText, hud.whiteNotificationText, hud.BagMenu.dlg_useItem })
			go.SetActive(false);
		// Point at World's UI Root object and the Camera on UICamera.
		hud.uiRoot = GameObject.Find("UI Root");
		hud.uiCam = GameObject.Find("UICamera").GetComponent<Camera>();
		return hud;
	}

	// The objects of the path that are missing, and the components after the colon on its last one.
	static GameObject Path(Transform root, string path)
	{
		// The part before the first colon is the path and the part after it the component list, so
		// object names here cannot contain a colon; anything after a second colon is ignored.
		string[] parts = path.Split(':');
		Transform t = root;
		// "." stands for the root itself: "asianFontLoader=." gives that HUD field a component on
		// the HUD object.
		if (parts[0] != ".")
			foreach (string name in parts[0].Split('/'))
			{
				Transform child = null;
				// Under a parent, Find looks for a direct child of that name; at the top, the
				// roots map is used instead.
				if (t != null)
					child = t.Find(name);
				else
					roots.TryGetValue(name, out child);
				// A missing part is created under the current parent and, at the top, recorded; so
				// "Turret/Wrapper/Part_01" makes Turret and Wrapper once and the next part reuses
				// them.
				if (child == null)
				{
					child = new GameObject(name).transform;
					child.parent = t;
					if (t == null)
						roots[name] = child;
				}
				t = child;
			}
		// Each listed component is fetched or added, so naming a component already on the object
		// never adds a second one.
		if (parts.Length > 1)
			foreach (string type in parts[1].Split(','))
				Component(t.gameObject, TypeNamed(type));
		return t.gameObject;
	}

	static Type TypeNamed(string name)
	{
		// Looks in three assemblies in turn: UnityEngine types with the namespace added (Camera,
		// BoxCollider, Renderer), then bare names in UILabel's assembly, then in the game's own.
		// An unknown name gives null, and MakeGenericMethod then throws.
		return typeof(Camera).Assembly.GetType("UnityEngine." + name) ?? typeof(UILabel).Assembly.GetType(name) ?? typeof(GVar).Assembly.GetType(name);
	}

	static Component Component(GameObject go, Type type)
	{
		// Tries GetComponent<T>() before AddComponent<T>(); Type.EmptyTypes picks the
		// parameterless generic overloads, closed over the type found at run time.
		foreach (string method in new[] { "GetComponent", "AddComponent" })
		{
			object c = typeof(GameObject).GetMethod(method, Type.EmptyTypes).MakeGenericMethod(type).Invoke(go, null);
			if (c != null)
				return (Component)c;
		}
		return null;
	}

	// Sets each field of the table, then the submenu's own unset fields of scene types.
	static void Wire(Component owner, Transform root, string[] table)
	{
		// An entry without "=" only makes its path and components; one with "=" sets the public
		// field of that name, and a name with no such field makes GetField return null and the
		// next call throw.
		foreach (string entry in table)
		{
			string[] pair = entry.Split('=');
			if (pair.Length == 1)
			{
				Path(root, entry);
				continue;
			}
			FieldInfo field = owner.GetType().GetField(pair[0]);
			field.SetValue(owner, Make(owner, root, pair[1], field.FieldType));
		}
	}

	/// <summary>
	/// Builds a field's value by its type, relative to root; owner matters only for submenus, which
	/// go on the owner's object.
	/// </summary>
	static object Make(Component owner, Transform root, string path, Type type)
	{
		if (type.IsArray)
		{
			// "Main|Treasure" gives a two-element array of the field's element type, each element
			// made by these same rules.
			string[] paths = path.Split('|');
			Array array = Array.CreateInstance(type.GetElementType(), paths.Length);
			for (int i = 0; i < paths.Length; i++)
				array.SetValue(Make(owner, root, paths[i], type.GetElementType()), i);
			return array;
		}
		GameObject go = Path(root, path);
		if (type == typeof(GameObject))
			return go;
		if (type == typeof(Transform))
			return go.transform;
		// Any other component type is fetched or added on the object at the path.
		if (!typeof(SubMenuBase).IsAssignableFrom(type))
			return Component(go, type);
		// A submenu is added to the owner's object, not to its panel; because Component reuses an
		// existing one, two fields of one submenu type would share a component.
		SubMenuBase menu = (SubMenuBase)Component(owner.gameObject, type);
		// The panel becomes targetParent; e.g. "tutorialSubMenu=Tutorial/TutorialGUI" makes that
		// object the TutorialGUI's panel, and its Panels entry then sets tutorialStepInfoObject to
		// Tutorial/TutorialGUI/Info, the child HudPaths also made.
		menu.targetParent = go;
		string[] table;
		Wire(menu, go.transform, Panels.TryGetValue(type, out table) ? table : new string[0]);
		// Then the submenu's own public fields, not inherited ones, that hold a Unity object and
		// are still null get a child named after the field: TutorialGUI.infoLabel becomes a
		// UILabel on Tutorial/TutorialGUI/infoLabel. Array fields are not Unity objects, so they
		// are filled only through a table.
		foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			if (typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType) && field.GetValue(menu) == null)
				field.SetValue(menu, Make(menu, go.transform, field.Name, field.FieldType));
		return menu;
	}
}
