using System;
using System.Collections.Generic;
using System.IO;

// The game's global state: the player and the bases, the game clock, the flags the network and
// the HUD pass to each other, and the products of the shop.
public partial class GVar {

	private static GVar instance;

	// Created on first use, with the tables of dataFolder loaded.
	public static GVar Instance {
		get {
			if (instance == null) {
				instance = new GVar();
				instance.LoadCsvAndForceInit(null);
			}
			return instance;
		}
	}

	// The CSV tables: the Data folder beside the game's assembly.
	public static string dataFolder = Path.Combine(Path.GetDirectoryName(typeof(GVar).Assembly.Location), "Data");

	public User user = new User();
	public User enemyUser = new User();
	public PlayerBase playerBase;
	// The enemy's or visited player's base, shown in EnemyHq, VisitHq and ReplayHq.
	public PlayerBase enemyBase;
	public PlayerMap playerMap = new PlayerMap();
	public SaveSystem saveSystem = new SaveSystem();
	public AchievementAgent achievementAgent = new AchievementAgent();
	public DailyMissionAgent dailyMissionAgent = new DailyMissionAgent();
	public BattleController battleController = new BattleController();

	public long userId;
	public long additionalId;
	public long visitPlayerId;
	public string userToLoadFromServer;
	public bool useNewUserIdLoading = true;
	public string enemyName;
	public string forceLoadEnemyName;
	public List<string> debugAvailableEnemies;

	// The game clock: server time, moved on by the local time passed since lastTimestamp.
	public DateTime timestamp = DateTime.MinValue;
	public DateTime lastTimestamp;
	public DateTime initEnemyTime;

	public bool loadFromNet;
	public bool isPlaying;
	public bool netLoaded;
	public bool ownBaseLoadedFromNet;
	public bool enemyLoadedFromServer;
	public bool noEnemiesFound;
	public bool revengeBattle;
	public bool revengeEnemyNotAvailable;
	public bool goingToBattle;
	public bool returningToOwnBase;
	public bool lockedUserConnecting;
	public bool attackedUserConnecting;
	public bool bannedUserConnecting;
	public bool olderVersionThanServer;
	public bool personalBreakActive;
	public bool personalBreakJustActivated;
	public bool tooLongInactive;
	public bool syncErrorLogOut;
	public bool requestStopSyncingToServer;
	public static int lockedUserRetryCount;

	public bool shouldOpenMenuAfterVisit;
	public bool shouldDoSomethingInMenuAfterBackFromVisit;
	public InGameGUIController.InGameGUIState backFromVisitInGameGUIState = InGameGUIController.InGameGUIState.Basic;
	public bool NeedToPopUpBuyFinish;
	public string PopUpBuyFinishBodyText = "";
	public bool NeedShowRedeemFail;
	public bool NeedShowRedeemSucs;
	// Name of the child of a building's object where its bubbles and texts are placed.
	public string GUITarget = "GUITarget";
	public float musicVolume = 1f;
	public float sfxVolume = 1f;

	// The shop's products; price (CNY), PayProductName and medalsInIAP are read at the same index.
	// PaySDK finds them by position: 9 medal packs, 3 speed-ups in SpeedUp order, the two VIP
	// cards, then the rookie, chariot and one gifts.
	public static string[] Products = {
		"Medal1", "Medal2", "Medal3", "Medal4", "Medal5", "Medal6", "V2_Medal1", "V2_Medal2", "V3_Medal3",
		"BuildSpeedUp", "GoldSpeedUp", "SteelSpeedUp", "vip", "vipMedal", "RookieGift", "ChariotGift", "OneGift", "TestOneCents" };
	public static float[] price = { 6f, 30f, 68f, 128f, 328f, 648f, 1f, 3f, 12f, 18f, 18f, 18f, 30f, 30f, 6f, 30f, 1f, 0.01f };
	public static string[] PayProductName = {
		"60勋章", "300勋章", "680勋章", "1280勋章", "3280勋章", "6480勋章", "10勋章", "30勋章", "120勋章",
		"建造加速", "黄金加速", "钢材加速", "月卡", "勋章月卡", "新手礼包", "战车礼包", "新手大礼包", "测试一分钱" };
	public int[] medalsInIAP = { 60, 300, 680, 1280, 3280, 6480, 10, 30, 120, 0, 0, 0, 0, 0, 0, 0, 0, 0 };

	public PlayerBase GetPlayerBase()
	{
		return playerBase;
	}

	public PlayerBase GetCurrentBase()
	{
		PlayerMap.MapMode mode = playerMap.GetCurrentMapMode();
		if (mode == PlayerMap.MapMode.EnemyHq || mode == PlayerMap.MapMode.VisitHq || mode == PlayerMap.MapMode.ReplayHq) {
			return enemyBase;
		}
		return playerBase;
	}

	// Speed-ups are the user's factors (1 = none), raised up to speedUpMax.
	public void addSpeedUp(SpeedUp type, float amount)
	{
		float value = Math.Min(GetSpeedUp(type) + amount, speedUpMax);
		if (type == SpeedUp.BuildSpeed) {
			user.BuildSpeedUp = value;
		} else if (type == SpeedUp.GoldSpeed) {
			user.GoldSpeedUp = value;
		} else {
			user.SteelSpeedUp = value;
		}
	}

	public bool isSpeedUpMax(SpeedUp type)
	{
		return GetSpeedUp(type) >= speedUpMax - 0.001f;
	}

	private float GetSpeedUp(SpeedUp type)
	{
		if (type == SpeedUp.BuildSpeed) {
			return user.BuildSpeedUp;
		}
		return type == SpeedUp.GoldSpeed ? user.GoldSpeedUp : user.SteelSpeedUp;
	}

	// Takes the next value out of the user's gift bags from the server: the first bag until it is
	// empty, then the second one moves up. -1 when both are empty.
	public int PickFromGiftBags()
	{
		if (user.firstGiftBag == null || user.firstGiftBag.Length == 0) {
			user.firstGiftBag = user.secondGiftBag;
			user.secondGiftBag = null;
		}
		if (user.firstGiftBag == null || user.firstGiftBag.Length == 0) {
			return -1;
		}
		byte picked = user.firstGiftBag[0];
		byte[] rest = new byte[user.firstGiftBag.Length - 1];
		Array.Copy(user.firstGiftBag, 1, rest, 0, rest.Length);
		user.firstGiftBag = rest;
		return picked;
	}

	// The player's part of an alliance reward, in proportion to his share of the alliance's score.
	public int CalculatePlayerShareFromAllianceReward(int playerScore, int allianceScore, int allianceReward)
	{
		return (int)((long)allianceReward * playerScore / allianceScore);
	}
}
