/*
 * Holds one player's saved client-side state and the operations that change it, mirroring most
 * changes to the server. Within this class the coin, supply, medal and alliance-money counters
 * change only through GiveResource and UseResource, which also keep the earned and used totals.
 * Purchase, reward and redeem paths first check affordability or storage room, then apply the
 * change locally, then send a NetClient command, usually only when GVar.Instance.loadFromNet is
 * set. Timed features (shields, daily missions, blueprint boosts, login and month-card rewards)
 * compare stored DateTimes with GVar.Instance.timestamp or a passed-in time. The battle log,
 * campaigns, blueprints and bag items are plain lists searched linearly, usually taking the first
 * match.
 */
using System;
using System.Collections.Generic;
using Base;
using UnityEngine;

/// <summary>
/// Marked Serializable so the player state can be serialized as one object; field initializers
/// below are a new player's starting values, and the constructor fills in the rest.
/// </summary>
[Serializable]
public class User

{
	public int showGiftToR ;
	public int Version ;
	public long userID ; // the unique player id. is given by server
	public string name;

	public long allianceId ; // 0 = no alliance. if != 0 then the player is inside the alliance this id describes.
	public int allianceMemberCount ;
	public string allianceName ;
	public byte allianceStatus ; // describes players role in is alliance. (leader, member, ...)
	public short allianceBannerNumber ; // describes the number of alliance insignia (same as leaderboard one)
	public short allianceFrameNumber ; // describes the number of alliance insignia frame (same as leaderboard one)
	public int allianceWarId = 0; // identifies the last alliance war involving this alliance (i.e. the last war started with this alliance participating). This is used in the WarMenu to display war details.
	public int previousAllianceWarId; // identifies the previous alliance war involving this alliance (i.e. the war before "the war").
	public int currentWarLeague ; // only assigned for convenience (don't need to sort algo etc. to find -1)
	/// <summary>
	/// AddAlreadyBeatenWarOpponent appends to this without a duplicate check, so the same opponent
	/// id can appear more than once.
	/// </summary>
	public List<long> alreadyBeatenWarOpponents ;
	public int currentScheduledWarId;
	public int previousScheduledWarId;
	/// <summary>
	/// Both war times start at DateTime.MinValue, which GetCurrentWarEndTime passes through
	/// unchanged.
	/// </summary>
	public System.DateTime currentWarEndTime;
	public System.DateTime nextWarStartTime;
	
	public int coins ; // amount of coins. updated by server
	public int supplies ; // amount of supplies. updated by server
	public int medals ;
	public int allianceMoney;
	
	public int battleRank ; // their amount is used for ranking and matchmaking. is updated by server
	public int xp ; // their amount is used for calculating player level
	/// <summary>
	/// GiveXp recomputes this from xp; only a rise triggers the level achievement update and the
	/// PaySDK level-up call.
	/// </summary>
	public int level = 1; // describes players level. calculated by xp
	public bool levelJustChanged ;
	
	/// <summary>
	/// Entries whose attackerId equals userID count as attack logs, and entries whose defenderId
	/// equals userID count as defence logs. The ForceClean methods trim each kind to ten, removing
	/// the earliest-listed entries first.
	/// </summary>
	public List<BattleLogEntry> battleLog= new List<BattleLogEntry>(); // List of the player attacks defences and revenge opportunities
	public List<SinglePlayerCampaign> singlePlayerCampaigns = new List<SinglePlayerCampaign>(); // Container objects of single player campaign, contains the list of SinglePlayerMission (attack npc base)
	
	public Tutorial tutorial = new Tutorial(); // describes the status of the tutorial for this player

	public bool shieldActivatedInLastBattle ;
	/// <summary>
	/// BuyShield and RedeemShield extend this from the later of the action time and its current
	/// value, so new shield time stacks on a shield that is still running.
	/// </summary>
	public DateTime shieldEndTime ; // until this time the player is immune to be attacked
	
	// this array's size at max TotalAchievementsCount (50) but depends on how many achievements we have
	public int[] achievementCounter = new int[50]; // if the achievement (on achievement description) achievable many times, this counter runs, otherwise it stays at 0. This value count up until the achievement's last level is completed.
	// this array's size at max TotalAchievementsCount (50) but depends on how many achievements we have
	public byte[] achievementLevel = { 1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1 }; // based on the counter comes the current achievement level (1st completion = 1 2nd = 2 etc.) This value is count up when Achievement.GetMaxLevel is not achieved.
	// this array's size at max TotalAchievementsCount (50) but depends on how many achievements we have
	public byte[] achievementLevelClaimed = new byte[50]; // if the achievement (on achievement description) is claimable, the level stays here until the player claims it.

	// this array's size at max TotalAchievementsCount (50) but depends on how many achievements we have
	public bool[] achievementSubmittedToGameCenterOrSimilar = new bool[50]; // achievement results that was not submitted to apple's gamecenter, google's playservice are saved here because the internet connection may be lost
	
	public string currentLayout = "default_level"; // what 3d model the player uses for its base game object
	
	public byte[] firstGiftBag;
	public byte[] secondGiftBag;
	
	/// <summary>
	/// CalculateMyWarRewards sets this and ClaimWarRewards zeroes it; when paying out,
	/// ClaimWarRewards caps it at the free alliance-money storage.
	/// </summary>
	public int lastWarAllianceTokens = 0; // amount of tokens (alliance money) earned offensively in the last alliance war of the alliance. is added to the resource values when claiming rewards
	public int lastWarMedals; // amount of medals earned offensively in the last alliance war of the alliance. is added to the resource values when claiming rewards
	/// <summary>
	/// CalculateMyWarRewards records this alongside the medal and token shares, and ClaimWarRewards
	/// resets it to 0.
	/// </summary>
	public int lastWarScore;
	public DateTime lastTreeGenerationTime = DateTime.MinValue; // last time the player generated a tree. is DateTime.MinValue if he hasn't generated one today yet.
	public int currentGeneratedTreeId = 1000; // tells the next possible id for generating a new tree
	public bool hasActiveAllianceJoinRequest = false; // tells whether this user has already sent a request that hasn't been resolved yet
	public long allianceJoinRequestAlliance; // which alliance id this user has requested
	public DateTime allianceJoinRequestTime = DateTime.MinValue; // when the last join request was sent
	public List<int> baseLayoutRandomSeeds = new List<int>(); // tells how many base layouts the user has, and are used to recalculate the layout for each layout
	public string countryCode = string.Empty; // describes the country this player lives in
	/// <summary>
	/// ClaimWarRewards clears this flag after paying out.
	/// </summary>
	public bool waitingForWarClaim = false; // tells whether the player has enough points to claim the war rewards
	public bool waitingForWarMasterClaim = false; // tells whether the masters of alliance war have started alliance war
	public int receivedAllianceMessages = 0; // tells the amount of alliance messages the player has seen since joining

	// user may have "max shield"-count different shields available, this array tells the user when he can buy the next one for this shield index.
	// on loosing a battle the user doesn't get a shield for some hours but he is allowed to buy an other one for a non cooldown mode
	// instead he has to wait just a few hours before he is allowed to buy an another special shield
	public DateTime[] buyableShieldCooldowns = { DateTime.MinValue, DateTime.MinValue, DateTime.MinValue };
	/// <summary>
	/// Both badge counters subtract viewedLayouts.Count from this and clamp the result at zero.
	/// </summary>
	public int newEditorLayoutsCount = 0; // greater zero if layouts were recieved too late for updating app
	/// <summary>
	/// Normally holds one entry per BuildingType, because AddNewBuildingsAvailable merges into
	/// existing entries and RemoveNewBuildingAmount only zeroes them.
	/// </summary>
	public List<NewBuildingsAvailableEntry> newBuildingsAvailable = new List<NewBuildingsAvailableEntry>();
	public bool getAllianceJoinBonus = false; // server sets this to true when the client can ask are we in an alliance, and if true then we may receive the allianceBonus
	public bool allianceJoinBonusGot;
	
	/// <summary>
	/// AddIdForOneTimeBubbleList keeps this free of duplicates.
	/// </summary>
	public List<int> oneTimeBubbleIds = new List<int>();
	public List<AdditionalInGameTip> alreadyShownInGameTips = new List<AdditionalInGameTip>();
	/// <summary>
	/// Every tip check that passes the HQ and 24-hour gates stamps this, even when no tip is shown,
	/// so tips appear at most once per 24 hours.
	/// </summary>
	public DateTime lastIngameTipShowTime = DateTime.MinValue;
	public int lastSeenBattleRankViewRank = 100;
	
	public List<long> mutedPlayers = new List<long>();
	
	public bool pushNotificationIDSent = false;

	/// <summary>
	/// Both terrain sets start with Sand. CountEditorBadgeNumber subtracts viewedTerrains.Count
	/// from the terrain count, so Sand starts out as already seen.
	/// </summary>
	public HashSet<Base.TerrainType> unlockedTerrains = new HashSet<TerrainType>(){TerrainType.Sand};
	public HashSet<Base.TerrainType> viewedTerrains = new HashSet<TerrainType>(){TerrainType.Sand};
	/// <summary>
	/// Starts with layout 1, which therefore counts as viewed in the badge counters.
	/// </summary>
	public HashSet<int> viewedLayouts = new HashSet<int>(){1};
	
	// used for drawing ur game promo notification when player has leveled up
	public int lastHqLevelUpLevel = 0;
	public int lastLevelUpLevel = 0;

	/// <summary>
	/// RemoveOldBoardReadTimeStamps prunes this to the ticks still present on the board.
	/// </summary>
	public List<long> readBoardMessageTicks = new List<long>();
	
	// one time offer stuff
	public bool alreadyUsedSpecialOffer = false;
	/// <summary>
	/// -1 means no offer; IsOneTimeOfferOn requires an id above zero.
	/// </summary>
	public int currentSpecialOfferId = -1;
	public int currentSpecialOfferLengthHours;
	public DateTime currentSpecialOfferStartTime = DateTime.MinValue;
	
	// debug settings, not to be sent over net
	public bool debugMedalBonusGiven = false;
	public int localizationLanguage = 7;

	// video adding medals
	public DateTime lastDayVideoWatched = DateTime.MinValue;
	public byte videosWatchedToday = 0;

	// user gets medals from liking our facebook page
	public bool facebookLikeBonusClaimed = false;
	public byte howManyTimesFacebookLikeHasBeenShown = 0;

	// tells id of the latest seen announcement from the database
	public int lastSeenAnnouncementID = -1;

	// daily missions
	public List<DailyMissionTask> currentDailyMissionTasks = new List<DailyMissionTask>();
	/// <summary>
	/// Holds the end of whichever daily-mission state is current: the mission window while
	/// MissionsStarted, and the cooldown while CooldownOn.
	/// </summary>
	public DateTime dailyMissionsCurrentStateEndTime = DateTime.MinValue;
	/// <summary>
	/// SetNewDailyMissionsStarted sets MissionsStarted. When the window ends the state becomes
	/// MissionsTimeEndedButClaimable or CooldownOn, and claiming the all-missions reward also moves
	/// it to CooldownOn.
	/// </summary>
	public DailyMissionsState currentDailyMissionState;
	
	/// <summary>
	/// Blueprint type that TryToClaimAllDailyMissionsReward grants once every task is claimed.
	/// </summary>
	public BlueprintType allDailyMissionsCompletedBlueprintReward;
	
	public DeviceOS deviceOs ;

	//======================================
	#region blueprints

	public List<BlueprintItem> blueprints = new List<BlueprintItem>();

	/// <summary>
	/// An entry is created only when none exists for that bonus type, either by
	/// GetBlueprintBoostData or by ActivateBlueprintBoost; entries with start time MinValue read as
	/// inactive.
	/// </summary>
	public List<BlueprintBoost> blueprintBoosts = new List<BlueprintBoost>();
	
	/// <summary>
	/// Only the DoubleBattleRank boost checks this. ActivateBlueprintBoost sets it to the start
	/// time plus GVar.Instance.cooldownBRBoostInHours.
	/// </summary>
	public DateTime nextPossibleBRBoostTime = DateTime.MinValue;
	
	#endregion blueprints
	//======================================
	
	public byte skipAfterBattleAds;

	// Statistics
	public int totalSteelEarned = 750;
	/// <summary>
	/// GiveResource and UseResource keep these totals: steel totals track supplies and gold totals
	/// track coins. The earned totals start from nonzero values, and alliance money has no totals.
	/// </summary>
	public int totalSteelUsed;
	public int totalGoldEarned = 750;
	public int totalGoldUsed;
	public int totalMedalsEarned = 300;
	public int totalMedalsUsed;
	
	/// <summary>
	/// Serves as the day-zero reference for the seven-day login reward and is passed to
	/// PaySDK.UcLevelUp in GiveXp.
	/// </summary>
	public DateTime gameStartedTime = DateTime.MinValue;
	public TimeSpan totalTimeSpentIngame = new TimeSpan(0);
	public int totalSessionsPlayed;
	public bool spender;
	
	/// <summary>
	/// Bag inventory. addBagItem and setBagItemAmount both merge into an existing entry of the same
	/// type before appending a new one.
	/// </summary>
	public List<BagItem> BagItem;
	//新手大礼包参数
	public bool isBuyOneGift; // 是否购买了新手大礼包


    public int mCurStep = 0; // 当前是任务步骤 -1 为开启任务


	#region 7_login_reward
	public DateTime LastLoginDate = DateTime.Parse("1970-01-01");

	/// <summary>
	/// Index 0 holds the login-day offset added to gameStartedTime, with -1 meaning not yet set;
	/// indexes 1 to 7 hold 1 once that day's reward has been taken.
	/// </summary>
	public int[] sLoginState = new int[8] {-1,0,0,0,0,0,0,0};

	public float BuildSpeedUp = 1f ;

	public float GoldSpeedUp = 1f;

	public float SteelSpeedUp = 1f;

	#endregion 7_login_reward

	/// <summary>
	/// avalableVip treats the month card as active from this instant until the start date plus
	/// dayMonthCardCount days.
	/// </summary>
	public DateTime timeMonthCardStart= DateTime.MinValue;
	
	/// <summary>
	/// Time of the last daily month-card claim. MinValue means never claimed, which avalableReward
	/// accepts as open.
	/// </summary>
	public DateTime timeMonthCardRecent= DateTime.MinValue;

	/// <summary>
	/// Number of active days counted from timeMonthCardStart's date. BuyVip and AddVipDays extend
	/// it while the card is active and replace it otherwise.
	/// </summary>
	public int dayMonthCardCount= 0;

	/// <summary>
	/// Number of days each BuyVip call adds.
	/// </summary>
	public int MonthCardRewardTotalDay = 30;
	
	/// <summary>
	/// The medal month card mirrors the coin and supply card fields above; avalableVipMedal and the
	/// methods after it read these.
	/// </summary>
	public DateTime MedalMonthCardStart = DateTime.MinValue;
	
	public DateTime MedalMonthCardRecent = DateTime.MinValue;
	
	public int dayMonthMedalCardCount = 0;
		
	/// <summary>
	/// Number of days each BuyMedalVip call adds.
	/// </summary>
	public int MonthMedalCardRewardTotalDay = 30;

	/// <summary>
	/// Medals granted per daily claim of the medal card in getMedalReward.
	/// </summary>
	int MonthCardRewardOneDay = 100;
	
	int MonthCardRewardWhenBuy = 200;
	
	/// <summary>
	/// Gives the remaining fields their starting values: empty strings and lists, -1 for both
	/// scheduled war ids, and DateTime.MinValue for both war times.
	/// </summary>
	public User()
	{
		name = string.Empty;
		allianceName = string.Empty;
		alreadyBeatenWarOpponents = new List<long>();
		currentScheduledWarId = -1;
		previousScheduledWarId = -1;
		currentWarEndTime = DateTime.MinValue;
		nextWarStartTime = DateTime.MinValue;
		BagItem = new List<BagItem>();
		LastLoginDate = DateTime.Parse("1970-01-01");
	}
	
	/// <summary>
	/// Pays out the reward of the current task step and advances to the next step. The server is
	/// told first. Then coins, supplies, xp and a bag item are granted from the
	/// TaskManager.taskList entry keyed by mCurStep; addBagItem also sends the bag item to the
	/// server. mCurStep must map to an existing taskList key. The step is incremented before the
	/// statistics call, which is why that call reads mCurStep - 1. Any exception from the
	/// statistics call is swallowed, so the reward stays granted.
	/// </summary>
	public void UpdateTaskStep(){
		NetClient.SendCommand("UpdateTask",0);
		
		GVar.Instance.user.GiveResource( new GameResource (TaskManager.taskList[(TaskManager.taskStep)mCurStep].coin, GameResource.ResourceType.Coins ) );
		GVar.Instance.user.GiveResource( new GameResource (TaskManager.taskList[(TaskManager.taskStep)mCurStep].supplyFactory, GameResource.ResourceType.Supplies ) );
		GVar.Instance.user.GiveXp(TaskManager.taskList[(TaskManager.taskStep)mCurStep].exp);
		GVar.Instance.user.addBagItem(TaskManager.taskList[(TaskManager.taskStep)mCurStep].bagType,TaskManager.taskList[(TaskManager.taskStep)mCurStep].bagNum,true);

		mCurStep++;
		try{
		Statistics.sendSuc(Statistics.MainID_GetRes, Statistics.SubID_TaskReward,"|"+GameResource.ResourceType.Coins.ToString() + "|"+TaskManager.taskList[(TaskManager.taskStep)(mCurStep - 1)].coin + "|"+GameResource.ResourceType.Supplies.ToString() + "|"+TaskManager.taskList[(TaskManager.taskStep)(mCurStep - 1)].supplyFactory);
		}
		catch{};
	}

	/// <summary>
	/// Stores the current GVar timestamp moved forward by eight hours.
	/// </summary>
	public void SetLastLoginDate(){
		LastLoginDate = GVar.Instance.timestamp.AddHours(8) ;
	}

	/// <summary>
	/// Records the login-day offset used by ReceiveSevenLoginReward. The server always receives the
	/// value, but the local slot is written only while it still holds -1, so later calls do not
	/// move the reward calendar.
	/// </summary>
	public void SetFirstSevenLoginDate(int _firstLoginDay){
		NetClient.SendCommand("SetFirstSevenLoginDate",_firstLoginDay);
		if(sLoginState[0] == -1){
			sLoginState[0] = _firstLoginDay;
		}
	}
	
	/// <summary>
	/// Claims today's seven-day login reward if it is still open; the server command is sent before
	/// any check. The day number counts calendar days from gameStartedTime shifted by the offset in
	/// sLoginState[0], starting at 1. Example: with offset 0, a game started on the 3rd and a claim
	/// on the 5th give fix_day = 3. fix_day must be below sLoginState.Length (8 by default), so day
	/// 8 and later grant nothing. A day already marked 1 only writes a debug line.
	/// </summary>
	public void ReceiveSevenLoginReward(){
		NetClient.SendCommand("ReceiveSevenLoginReward",0);
		int fix_day = (GVar.Instance.timestamp.Date - gameStartedTime.AddDays(sLoginState[0]).Date).Days + 1;

		if (fix_day < sLoginState.Length)
		{
			if (sLoginState[fix_day] !=1){
				GiveSevenLoginRewards(fix_day);
				sLoginState[fix_day] = 1;
			}else {
				GVar.Instance.DebugText("Seven Login Have Receive " + fix_day);
				}
		}
	}
	
	/// <summary>
	/// Grants the fixed reward for login days 1 to 7 and shows it as a positive notification: a
	/// congratulation prefix, then the item name and count. Bag items are also sent to the server
	/// through addBagItem. Day 2 grants two VIP days instead of a bag item. Any other day grants
	/// nothing and shows an empty notification text.
	/// </summary>
	public void GiveSevenLoginRewards(int _currentDay){
		string info = string.Empty;
		switch(_currentDay){
			case 1:
				GVar.Instance.user.addBagItem(BagManager.BagItemType.BuildSpeed_5m,5,true);
				info = "恭喜你获得:" +BagSubMenu.GetItemName( BagManager.GetItemInfoByType(BagManager.BagItemType.BuildSpeed_5m))+" [FFFF00]x 5" ;
				break;
			case 3:
				GVar.Instance.user.addBagItem(BagManager.BagItemType.Unit_MissileTrooper,3,true);
				info = "恭喜你获得:" +BagSubMenu.GetItemName(BagManager.GetItemInfoByType(BagManager.BagItemType.Unit_MissileTrooper))+" [FFFF00]x 3" ;
				break;
			case 4:
				GVar.Instance.user.addBagItem(BagManager.BagItemType.Res_Coins_50k,1,true);
				info = "恭喜你获得:" +BagSubMenu.GetItemName(BagManager.GetItemInfoByType(BagManager.BagItemType.Res_Coins_50k))+" [FFFF00]x 1" ;
				break;
			case 5:
				GVar.Instance.user.addBagItem(BagManager.BagItemType.Res_Supplies_50k,1,true);
				info = "恭喜你获得:" +BagSubMenu.GetItemName(BagManager.GetItemInfoByType(BagManager.BagItemType.Res_Supplies_50k))+" [FFFF00]x 1" ;
				break;
			case 6:
				GVar.Instance.user.addBagItem(BagManager.BagItemType.SupplieSpeed_1h_2,5,true);
				GVar.Instance.user.addBagItem(BagManager.BagItemType.CoinsSpeed_1h_2,5,true);
				info = "恭喜你获得:" + BagSubMenu.GetItemName( BagManager.GetItemInfoByType(BagManager.BagItemType.SupplieSpeed_1h_2))+" [FFFF00]x 5" ;
				info += "   " + BagSubMenu.GetItemName( BagManager.GetItemInfoByType(BagManager.BagItemType.CoinsSpeed_1h_2))+" [FFFF00]x 5" ;
				break;
			case 7:
				GVar.Instance.user.addBagItem(BagManager.BagItemType.Card_Nuke,1,true);
				info = "恭喜你获得:" +BagSubMenu.GetItemName(BagManager.GetItemInfoByType(BagManager.BagItemType.Card_Nuke))+" [FFFF00]x 1" ;
				break;
			case 2:
				GVar.Instance.user.AddVipDays(2);
				info = "恭喜你获得:" + "2 天VIP特权" ;
				break;
		}
		ControllerHelper.inGameGUIController.ShowPositiveNotificationText(info, typeof(InGameGUIController).Name,
		                                                                              ColorHelper.positivePopupText);
	}
	/// <summary>
	/// Adds days to the month card. While the card is active, the days are appended to the current
	/// run; otherwise a new run starts now with just these days. Example: a 30-day card started on
	/// the 1st and still active becomes 32 days from the 1st, while an expired card becomes 2 days
	/// from now. The IAPAgent flag is set in both cases.
	/// </summary>
	public void AddVipDays(int _day){
		IAPAgent.shouldWeUpdateVip = true ;
		if(avalableVip() == true){
			dayMonthCardCount += _day;
		}else{
			timeMonthCardStart = GVar.Instance.timestamp ;
			dayMonthCardCount = _day ;
		}
	}
	
	/// <summary>
	/// Returns the stored amount for the four known resource types, and 0 for any other type.
	/// </summary>
	public int GetResourceAmount(GameResource.ResourceType resourceType)
	{
		switch (resourceType)
		{
		case GameResource.ResourceType.Coins:
		{
			return coins;
		} 
		
		case GameResource.ResourceType.Supplies:
		{
			return supplies;
		} 
		
		case GameResource.ResourceType.AllianceMoney:
		{
			return allianceMoney;
		} 
		
		case GameResource.ResourceType.Medals:
		{
			return medals;
		}
			default:
			return 0;
		}
	}
	
	/// <summary>
	/// Returns the shortfall as the target amount minus current holdings, in the target's type. The
	/// result is negative when the player already has more: asking for 500 coins while holding 800
	/// gives -300. Types other than the four handled ones return amount 0.
	/// </summary>
	public GameResource HowMuchMoreIsNeededFor (GameResource target)
	{
		GameResource moreNeeded = new GameResource (0, target.type);
		
		switch (target.type)
		{
		case GameResource.ResourceType.Coins:
		{
			moreNeeded.amount = target.amount - coins;
			break;
		} 
		
		case GameResource.ResourceType.Supplies:
		{
			moreNeeded.amount = target.amount - supplies;
			break;
		} 
			
		case GameResource.ResourceType.AllianceMoney:
		{
			moreNeeded.amount = target.amount - allianceMoney;
			break;
		} 
			
		case GameResource.ResourceType.Medals:
		{
			moreNeeded.amount = target.amount - medals;
			break;
		}
		}
		
		return moreNeeded;
	}
	
	/// <summary>
	/// True when the matching counter covers the amount; an unknown type is never affordable. The
	/// callers in this class check this before UseResource, which does no check of its own.
	/// </summary>
	public bool CanAfford (GameResource package)
	{
		if (package.type == GameResource.ResourceType.Coins)
		{
			return coins >= package.amount;
		}
		
		else if (package.type == GameResource.ResourceType.Supplies)
		{
			return supplies >= package.amount;
		}
		
		else if (package.type == GameResource.ResourceType.Medals)
		{
			return medals >= package.amount;
		}
			
		else if (package.type == GameResource.ResourceType.AllianceMoney)
		{
			return allianceMoney >= package.amount;
		}
		
		return false;
	}
	
	/// <summary>
	/// Subtracts the amount from the matching counter with no floor, and adds it to the used total
	/// for coins, supplies and medals. Its callers in this class (BuyWithMedals, BuyShield,
	/// UpgradeBlueprintBoost) check affordability first.
	/// </summary>
	public void UseResource (GameResource usePackage)
	{
		if (usePackage.type == GameResource.ResourceType.Coins)
		{
			coins -= usePackage.amount;
			totalGoldUsed += usePackage.amount;
		}
		
		else if (usePackage.type == GameResource.ResourceType.Supplies)
		{
			supplies -= usePackage.amount;
			totalSteelUsed += usePackage.amount;
		}
		
		else if (usePackage.type == GameResource.ResourceType.Medals)
		{
			medals -= usePackage.amount;
			totalMedalsUsed += usePackage.amount;
		}
			
		else if (usePackage.type == GameResource.ResourceType.AllianceMoney)
		{
			allianceMoney -= usePackage.amount;
		}
		
		// schedule a notification when this will be filled
		ControllerHelper.inGameGUIController.startNoActionTimer();
	}
	
	/// <summary>
	/// Adds the amount to the matching counter and earned total with no storage cap. Callers that
	/// need a cap clamp first with HowMuchCanStillCollect, as ClaimWarRewards and
	/// ReceiveAllianceJoinBonus do. Alliance money has no earned total.
	/// </summary>
	public void GiveResource (GameResource givePackage)
	{
		if (givePackage.type == GameResource.ResourceType.Coins)
		{
			coins += givePackage.amount;
			totalGoldEarned += givePackage.amount;
		}
		
		if (givePackage.type == GameResource.ResourceType.Supplies)
		{
			supplies += givePackage.amount;
			totalSteelEarned += givePackage.amount;
		}
		
		else if (givePackage.type == GameResource.ResourceType.Medals)
		{
			medals += givePackage.amount;
			totalMedalsEarned += givePackage.amount;
		}
			
		else if (givePackage.type == GameResource.ResourceType.AllianceMoney)
		{
			allianceMoney += givePackage.amount;
		}
	}
	
	/// <summary>
	/// Adds xp, recomputes level through GVar.Instance.GetExperienceLevel, and reacts only when the
	/// level rose. While the tutorial is started the gain is halved and truncated, so 15 xp becomes
	/// 7. On a rise, the PlayerLevel achievement slot is passed by ref, so the achievement agent
	/// writes straight into achievementCounter and achievementLevel; then PaySDK.UcLevelUp receives
	/// the new level.
	/// </summary>
	public void GiveXp (int amount)
	{
		if (tutorial.tutorialStatus == TutorialStatus.Started)
		{
			// The player shouldn't level too fast in the tutorial stage.
			amount = (int)(amount * 0.5f);
		}
		
		xp += amount;
		int oldLevel = level;
		level = GVar.Instance.GetExperienceLevel (xp);

		if (level > oldLevel)
		{
			int achievementIndex = (int)AchievementType.PlayerLevel;
			GVar.Instance.achievementAgent.SetXpLevelAchievement(ref achievementCounter[achievementIndex], ref achievementLevel[achievementIndex], level);
            PaySDK.UcLevelUp(""+userID, name, level, 1, "游戏一区", gameStartedTime, true);
		}
	}
	
	/// <summary>
	/// Converts the package to its medal price. Alliance money uses its own conversion in
	/// Functions; every other type uses the general resource conversion.
	/// </summary>
	public int CalculateNeededMedalsForResourceBuy (GameResource buyPackage)
	{
		int neededMedals = 0;
		
		if (buyPackage.type == GameResource.ResourceType.AllianceMoney)
		{
			neededMedals = Functions.CalculateAllianceMoneyToMedals (buyPackage.amount);
		}
		else
		{
			neededMedals = Functions.CalculateResourcesToMedals (buyPackage.amount);
		}
		
		return neededMedals;
	}
	
	/// <summary>
	/// Medals cannot be bought with medals. For any other type, returns true when the converted
	/// medal price fits within the current medals.
	/// </summary>
	public bool CanBuyWithMedals (GameResource buyPackage)
	{
		// can't buy medals with medals
		if (buyPackage.type == GameResource.ResourceType.Medals)
		{
			return false;
		}
		
		// if we don't have enough medals return false. else continue...
		int neededMedals = CalculateNeededMedalsForResourceBuy (buyPackage);
		if (neededMedals > medals)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Buys a resource package with medals in this order: check, spend medals, log statistics, give
	/// the package, then send the server command when online. The statistics key is the type name
	/// followed by the package as a whole percent of that storage's capacity: 2500 coins with
	/// maxCoinsStorage 10000 gives "Coins25". The package is given in full, without the
	/// HowMuchCanStillCollect clamp.
	/// </summary>
	public bool BuyWithMedals (GameResource buyPackage)
	{
		if (!CanBuyWithMedals(buyPackage)) {
			return false;
		}

		int neededMedals = CalculateNeededMedalsForResourceBuy (buyPackage);
		UseResource (new GameResource (neededMedals, GameResource.ResourceType.Medals));
		string key=string.Empty;
		if (buyPackage.type == GameResource.ResourceType.Coins) {
			key=GameResource.ResourceType.Coins.ToString()
					+buyPackage.amount*100/GVar.Instance.playerBase.maxCoinsStorage;
		} else if(buyPackage.type == GameResource.ResourceType.Supplies){
			key=GameResource.ResourceType.Supplies.ToString()
					+buyPackage.amount*100/GVar.Instance.playerBase.maxSupplyStorage;
		}else if (buyPackage.type == GameResource.ResourceType.AllianceMoney) {
			key=GameResource.ResourceType.AllianceMoney.ToString()
					+buyPackage.amount*100/GVar.Instance.playerBase.maxAllianceMoneyStorage;
		}
		
		Statistics.sendSuc(Statistics.MainID_UseRes,Statistics.SubID_BuyWithMedals,key+"|"+GameResource.ResourceType.Medals.ToString()+ "|"+buyPackage.amount);
		TDGAItem.OnPurchase(GameResource.ResourceType.Medals.ToString(), buyPackage.amount,neededMedals);
		Statistics.sendSuc (Statistics.MainID_GetRes, Statistics.SubID_BuyWithMedals, "|" + buyPackage.type.ToString () + "|" + buyPackage.amount);
		
		GiveResource (buyPackage);
		
		// Only coins, supplies and alliance money have server commands; medal packages never get
		// this far because CanBuyWithMedals rejects them.
		if (GVar.Instance.loadFromNet)
		{
			if (buyPackage.type == GameResource.ResourceType.Coins)
			{
				NetClient.SendCommand ("BuyCoinsWithMedals", buyPackage.amount);
			}
			
			else if (buyPackage.type == GameResource.ResourceType.Supplies)
			{
				NetClient.SendCommand ("BuySteelWithMedals", buyPackage.amount);
			}
			
			else if (buyPackage.type == GameResource.ResourceType.AllianceMoney)
			{
				NetClient.SendCommand ("BuyAllianceMoneyWithMedals", buyPackage.amount);
			}
		}
		
		return true;
	}
	
	// if the resource storage holding this resource is full we should not accidentally collect the resource! Therefore use this method to only allow collecting of resources that fit in...
	public int HowMuchCanStillCollect (GameResource.ResourceType resource)
	{
		// Free room is storage capacity minus current holdings, clamped at zero when holdings
		// exceed capacity: capacity 10000 with 10400 held gives 0. Medals have no capacity here
		// and always yield 0, as does any other type.
		int stillCanCollect = 0;
		
		if (resource == GameResource.ResourceType.Coins)
		{
			stillCanCollect = GVar.Instance.playerBase.maxCoinsStorage - coins;
		}
		
		else if (resource == GameResource.ResourceType.Supplies)
		{
			stillCanCollect = GVar.Instance.playerBase.maxSupplyStorage - supplies;
		}
		
		else if (resource == GameResource.ResourceType.AllianceMoney)
		{
			stillCanCollect = GVar.Instance.playerBase.maxAllianceMoneyStorage - allianceMoney;
		}
		
		stillCanCollect = Math.Max (0, stillCanCollect);
		return stillCanCollect;
	}

	/// <summary>
	/// Appends at the end, so the cleanup methods below, which remove the first matching entries,
	/// drop the earliest-added logs.
	/// </summary>
	public void AddBattleLogEntry (BattleLogEntry entry)
	{
		battleLog.Add (entry);
	}
	
	/// <summary>
	/// Returns the first log entry with the given replay id in which this player was not the
	/// attacker, i.e. a battle someone else started. Returns null when nothing matches or the log
	/// is empty.
	/// </summary>
	public BattleLogEntry FindBattleLogEntryWithReplayId (int seekReplayId)
	{
		BattleLogEntry replayIdCorrespondingBattleLogEntry = null;
		
		if (battleLog != null && battleLog.Count > 0)
		{
			for (int i = 0; i < battleLog.Count; i++)
			{
				if (battleLog[i].attackerId != GVar.Instance.user.userID && battleLog[i].replayId == seekReplayId)
				{
					replayIdCorrespondingBattleLogEntry = battleLog[i];
					break;
				}
			}
		}
		
		return replayIdCorrespondingBattleLogEntry;
	}
	
	/// <summary>
	/// Stores an expression id on the log entry for the replay currently loaded in playerBase. The
	/// server command is sent first, whatever the local search finds. Nothing changes locally when
	/// playerBase.replayId is 0 or when no entry attacked by someone else has that replay id.
	/// </summary>
	public void setBattleLogEntryExpression (int expressionID)
	{
		NetClient.SendCommand ("SetBattleExpression", expressionID);
		if (battleLog != null && battleLog.Count > 0)
		{
			if (GVar.Instance.playerBase.replayId != 0)
			{
				for (int i = 0; i < battleLog.Count; i++)
				{
					if (battleLog[i].attackerId != GVar.Instance.user.userID && battleLog[i].replayId == GVar.Instance.playerBase.replayId)
					{
						battleLog[i].ExpressionID = expressionID;
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Finds the first non-war entry whose attacker is userId and whose attack time has exactly the
	/// given ticks, or null. Both must match, so several battles by one attacker are told apart by
	/// time.
	/// </summary>
	public BattleLogEntry FindNonWarBattleLogEntryWithUserId (long userId, long ticks)
	{
		BattleLogEntry battleLogEntryWithMatchingUserId = null;
		
		if (battleLog != null && battleLog.Count > 0)
		{
			for (int i = 0; i < battleLog.Count; i++)
			{
				if (battleLog[i].attackerId == userId && !battleLog[i].wasWarBattle && battleLog[i].attackTime.Ticks == ticks)
				{
					battleLogEntryWithMatchingUserId = battleLog[i];
					break;
				}
			}
		}
		
		return battleLogEntryWithMatchingUserId;
	}

	/// <summary>
	/// Adds a signed amount and clamps the result at zero: 30 plus -50 leaves 0.
	/// </summary>
	public void GiveBattleRank (int amount)
	{
		battleRank += amount;
		if (battleRank < 0)
		{
			battleRank = 0;
		}
	}
	
	/// <summary>
	/// Tops the campaign list up to six campaigns, then refreshes mission data from the campaign
	/// properties. Each block runs only while the list is shorter than its own position, so a saved
	/// list of three campaigns gets campaigns 4 to 6 appended and keeps its first three. Only a
	/// newly created first campaign gets its first mission unlocked; later campaigns open through
	/// UnlockNextCampaign.
	/// </summary>
	public void GenerateCampaigns()
	{
		SinglePlayerCampaign campaign;
		// Add new campaign levels as necessary. This is a temporary solution until campaigns are downloaded from server
		if (singlePlayerCampaigns.Count < 1)
		{
			// Campaign 1
			campaign = new SinglePlayerCampaign("tutorialCampaign");
			campaign.AddMission("level1", 1000, 1000);
			campaign.AddMission("level2", 2000, 2000);
			campaign.AddMission("level3", 3000, 3000);
			campaign.AddMission("level4", 4000, 4000);
			campaign.AddMission("level5", 5000, 5000);
			campaign.AddMission("level5", 6000, 6000);
			campaign.AddMission("level5", 7000, 7000);
			campaign.AddMission("level5", 8000, 8000);
			campaign.AddMission("level5", 8000, 9000);
			campaign.AddMission("level5", 9000, 9000);
			campaign.GetMission(0).unlocked = true;
			singlePlayerCampaigns.Add(campaign);
		}
		
		if (singlePlayerCampaigns.Count < 2)
		{
			// Campaign 2
			campaign = new SinglePlayerCampaign("ttaCampaign2");
			campaign.AddMission("level1", 1000, 1000);
			campaign.AddMission("level2", 2000, 2000);
			campaign.AddMission("level3", 3000, 3000);
			campaign.AddMission("level4", 4000, 4000);
			campaign.AddMission("level5", 5000, 5000);
			campaign.AddMission("level6", 6000, 6000);
			campaign.AddMission("level7", 7000, 7000);
			campaign.AddMission("level8", 8000, 8000);
			campaign.AddMission("level9", 8000, 9000);
			campaign.AddMission("level10", 9000, 9000);
			singlePlayerCampaigns.Add(campaign);
		}
		
		if (singlePlayerCampaigns.Count < 3)
		{
			//	Campaign 3
			campaign = new SinglePlayerCampaign("ttaCampaign3");
			campaign.AddMission("level1", 1000, 1000);
			campaign.AddMission("level2", 2000, 2000);
			campaign.AddMission("level3", 3000, 3000);
			campaign.AddMission("level4", 4000, 4000);
			campaign.AddMission("level5", 5000, 5000);
			campaign.AddMission("level6", 6000, 6000);
			campaign.AddMission("level7", 7000, 7000);
			campaign.AddMission("level8", 8000, 8000);
			campaign.AddMission("level9", 8000, 9000);
			campaign.AddMission("level10", 9000, 9000);
			singlePlayerCampaigns.Add(campaign);
		}
		
		if (singlePlayerCampaigns.Count < 4)
		{
			//	Campaign 4
			campaign = new SinglePlayerCampaign("ttaCampaign4");
			campaign.AddMission("level1", 1000, 1000);
			campaign.AddMission("level2", 2000, 2000);
			campaign.AddMission("level3", 3000, 3000);
			campaign.AddMission("level4", 4000, 4000);
			campaign.AddMission("level5", 5000, 5000);
			campaign.AddMission("level6", 6000, 6000);
			campaign.AddMission("level7", 7000, 7000);
			campaign.AddMission("level8", 8000, 8000);
			campaign.AddMission("level9", 8000, 9000);
			campaign.AddMission("level10", 9000, 9000);
			singlePlayerCampaigns.Add(campaign);
		}
		
		if (singlePlayerCampaigns.Count < 5)
		{
			//	Campaign 5
			campaign = new SinglePlayerCampaign("ttacampaign5");
			campaign.AddMission("level1", 1000, 1000);
			campaign.AddMission("level2", 2000, 2000);
			campaign.AddMission("level3", 3000, 3000);
			campaign.AddMission("level4", 4000, 4000);
			campaign.AddMission("level5", 5000, 5000);
			campaign.AddMission("level6", 6000, 6000);
			campaign.AddMission("level7", 7000, 7000);
			campaign.AddMission("level8", 8000, 8000);
			campaign.AddMission("level9", 8000, 9000);
			campaign.AddMission("level10", 9000, 9000);
			singlePlayerCampaigns.Add(campaign);
		}
		
		if (singlePlayerCampaigns.Count < 6)
		{
			//	Campaign 6
			campaign = new SinglePlayerCampaign("ttaCampaign6");
			campaign.AddMission("level1", 1000, 1000);
			campaign.AddMission("level2", 2000, 2000);
			campaign.AddMission("level3", 3000, 3000);
			campaign.AddMission("level4", 4000, 4000);
			campaign.AddMission("level5", 5000, 5000);
			campaign.AddMission("level6", 6000, 6000);
			campaign.AddMission("level7", 7000, 7000);
			campaign.AddMission("level8", 8000, 8000);
			campaign.AddMission("level9", 8000, 9000);
			campaign.AddMission("level10", 9000, 9000);
			singlePlayerCampaigns.Add(campaign);
		}
		
		// A first campaign with exactly five missions gets the same five extra missions a newly
		// built one has, bringing it to ten.
		if (singlePlayerCampaigns[0].missions.Count == 5)
		{
			singlePlayerCampaigns[0].AddMission("level5", 6000, 6000);
			singlePlayerCampaigns[0].AddMission("level5", 7000, 7000);
			singlePlayerCampaigns[0].AddMission("level5", 8000, 8000);
			singlePlayerCampaigns[0].AddMission("level5", 8000, 9000);
			singlePlayerCampaigns[0].AddMission("level5", 9000, 9000);
		}
		
		// When a second campaign exists, its bucketName is set to this value, whether it was just
		// created or loaded.
		if (singlePlayerCampaigns.Count > 1)
		{
			singlePlayerCampaigns[1].bucketName = "ttaCampaign2";
		}
		
		// Walks campaigns and property sets together until either runs out. Each mission takes its
		// level name and its coin and supply maxima from the property entry at the same position;
		// missions beyond the properties' length keep their values. int.Parse throws if a maximum
		// is not an integer.
		int campaignIndex = 0;
		GVar.CampaignProperties campaignProperties = GVar.Instance.GetCampaignProperties(campaignIndex);
		while (campaignProperties != null && campaignIndex < singlePlayerCampaigns.Count)
		{
			int campaignInfoLevelCount = 0;
			foreach (SinglePlayerMission campaignInfoLevel in singlePlayerCampaigns[campaignIndex].missions)
			{
				if (campaignProperties.missions.Length > campaignInfoLevelCount)
				{
					campaignInfoLevel.levelName = campaignProperties.missions[campaignInfoLevelCount].GetWithId("Level name");
					campaignInfoLevel.maxCoins = int.Parse(campaignProperties.missions[campaignInfoLevelCount].GetWithId("Max coins"));
					campaignInfoLevel.maxSupplies = int.Parse(campaignProperties.missions[campaignInfoLevelCount].GetWithId("Max supplies"));
				}
				campaignInfoLevelCount++;
			}
			campaignIndex++;
			campaignProperties = GVar.Instance.GetCampaignProperties(campaignIndex);
		}
	}
	
	/// <summary>
	/// Returns the position of the first mission with this level name. Returns 0 when the campaign
	/// index is out of range or no name matches, which looks the same as a match at position 0.
	/// </summary>
	public int GetLevelIndex(int campaignIndex, string levelName)
	{
		if (campaignIndex < singlePlayerCampaigns.Count)
		{
			for (int misIndex = 0; misIndex < singlePlayerCampaigns[campaignIndex].missions.Count; misIndex++)
			{
				if (singlePlayerCampaigns[campaignIndex].missions[misIndex].levelName == levelName)
				{
					return misIndex;
				}
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Unlocks the first mission of the campaign after previousCampaign; does nothing when that
	/// campaign does not exist.
	/// </summary>
	public void UnlockNextCampaign (int previousCampaign)
	{
		if (singlePlayerCampaigns.Count > previousCampaign + 1)
		{
			singlePlayerCampaigns[previousCampaign + 1].missions[0].unlocked = true;
		}
	}
	
	/// <summary>
	/// Sums the stars earned across every mission of every campaign.
	/// </summary>
	public int GetTotalBullets()
	{
		int totalBullets = 0;
		for (int i = 0; i < singlePlayerCampaigns.Count; i++)
		{
			SinglePlayerCampaign camp = singlePlayerCampaigns[i];
			for (int x = 0; x < camp.missions.Count; x++)
			{
				totalBullets += camp.missions[x].stars;
			}
		}
		return totalBullets;
	}
	
	/// <summary>
	/// Counts three stars per mission, so six campaigns of ten missions give 180.
	/// </summary>
	public int GetMaxBullets()
	{
		int totalBullets = 0;
		for (int i = 0; i < singlePlayerCampaigns.Count; i++)
		{
			SinglePlayerCampaign camp = singlePlayerCampaigns[i];
			totalBullets += camp.missions.Count * 3;
		}
		return totalBullets;
	}
	
	/// <summary>
	/// Returns true as soon as one entry is unread in the message log, and false for an empty log.
	/// </summary>
	public bool DoesBattleLogContainUnreadMessageLogMessages()
	{
		for (int i = 0; i < battleLog.Count; i++)
		{
			if (!battleLog[i].isCheckedInMessageLog)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Same scan as above but on the battle-log read flag, the same flag
	/// CountUnreadBattleLogMessages counts.
	/// </summary>
	public bool DoesBattleLogContainUnreadBattleLogMessages()
	{
		for (int i = 0; i < battleLog.Count; i++)
		{
			if (!battleLog[i].isCheckedInBattleLog)
			{
				return true;
			}
		}
		return false;
	}
	
	public int CountUnreadBattleLogMessages()
	{
		int numOfUnreadMsgs = 0;
		for (int i = 0; i < battleLog.Count; i++)
		{
			if (!battleLog[i].isCheckedInBattleLog)
			{
				numOfUnreadMsgs++;
			}
		}
		return numOfUnreadMsgs;
	}
	
	// we don't allow too many battle logs to be sent from the server hence we need to manage the battle logs such that while the messages get saved
	// on server those that are too old are removed from the client (but are kept in the database)
	// also note that battle logs are deleted automatically each time the player gains new point
	// in other words when the player opens his application too many times and lets old battle log messages to pile up then some of those
	// will automatically get deleted. currently the limit is 10 attack logs and 10 defence logs. considerations are the mobile screen real-estate
	// and the battle log button pill which shows the current message count and currently has space for a 2-digit number. this limit could however
	// theoretically be increased to about 100.
	public void ForceCleanBattleLogAttackMessagesIfNeeded()
	{
		// The number of surplus attack logs is computed once when the loop starts, and each pass
		// removes the earliest-listed attack entry. With 13 attack logs, the loop runs three times
		// and leaves 10.
		int amount = 10;
		if (CountBattleLogAttackMessages() > amount)
		{
			for (int i = CountBattleLogAttackMessages() - amount; i > 0; i--)
			{
				RemoveFirstAttackMessageIfPossible();
			}
		}
	}
	public void ForceCleanBattleLogDefenceMessagesIfNeeded()
	{
		// Same trimming as above, for entries where this player is the defender.
		int amount = 10;
		if (CountBattleLogDefenceMessages() > amount)
		{
			for (int i = CountBattleLogDefenceMessages() - amount; i > 0; i--)
			{
				RemoveFirstDefenceMessageIfPossible();
			}
		}
	}
	
	private int CountBattleLogAttackMessages()
	{
		int numOfMatchingMsgs = 0;
		for (int i = 0; i < battleLog.Count; i++)
		{
			if (battleLog[i].attackerId == userID)
			{
				numOfMatchingMsgs++;
			}
		}
		return numOfMatchingMsgs;
	}
	
	private int CountBattleLogDefenceMessages()
	{
		int numOfMatchingMsgs = 0;
		for (int i = 0; i < battleLog.Count; i++)
		{
			if (battleLog[i].defenderId == userID)
			{
				numOfMatchingMsgs++;
			}
		}
		return numOfMatchingMsgs;
	}
	
	/// <summary>
	/// Removes the earliest-listed entry where this player is the attacker; does nothing when there
	/// is none.
	/// </summary>
	private void RemoveFirstAttackMessageIfPossible()
	{
		int matchIndex = -1;
		for (int i = 0; i < battleLog.Count; i++)
		{
			if (battleLog[i].attackerId == userID)
			{
				matchIndex = i;
				break;
			}
		}
		if (matchIndex > -1)
		{
			battleLog.RemoveAt(matchIndex);
		}
	}
	
	private void RemoveFirstDefenceMessageIfPossible()
	{
		int matchIndex = -1;
		for (int i = 0; i < battleLog.Count; i++)
		{
			if (battleLog[i].defenderId == userID)
			{
				matchIndex = i;
				break;
			}
		}
		if (matchIndex > -1)
		{
			battleLog.RemoveAt(matchIndex);
		}
	}
	
	public void AddAlreadyBeatenWarOpponent (long userID)
	{
		alreadyBeatenWarOpponents.Add (userID);
	}
	
	/// <summary>
	/// Works out this player's share of the war rewards when a war ends and stores it for
	/// ClaimWarRewards; nothing is paid here. Without alliance ids or scores, it logs and returns.
	/// Alliances are sorted by score, and this alliance's rank is its 1-based position; if the
	/// alliance is not listed, the rank stays 5, which earns nothing.
	/// </summary>
	public void CalculateMyWarRewards (GetWarInfo warEndedInfo)
	{
		if (warEndedInfo.allianceIds == null || warEndedInfo.allianceScores == null)
		{
			GVar.Instance.DebugText ("No alliance id's or scores!");
			return;
		}
		
		WarAllianceWithScoreAndLastAttackTime[] alliances = GVar.Instance.GenerateWarAllianceWithScoreAndLastAttackTimeFromWarInfo (warEndedInfo);
		
		// sort the list based on score
		GVar.Instance.SortWarAllianceWithScoreAndLastAttackTime (ref alliances);
		
		// determine the rank of your alliance and the war score it reached
		int myAllianceRank = 5;
		int myAllianceFinalScore = 0;
		for (int rank = 0; rank < alliances.Length; rank++)
		{
			if (alliances[rank].id == allianceId)
			{
				myAllianceRank = rank + 1;
				myAllianceFinalScore = alliances[rank].score;
			}
		}
		GVar.Instance.DebugText ("my alliance rank: " + myAllianceRank + " score: " + myAllianceFinalScore);
		
		// you only receive rewards if you rank 1st to 3rd
		if (myAllianceRank < 4)
		{
			if (warEndedInfo.playerScores != null)
			{
				// determime the score of the player formatted like this: userID, allianceID, winLossBonus, userScore.
				for (int i = 0; i < warEndedInfo.playerScores.Length; i++)
				{
					// Each score string has five comma-separated parts: user id, alliance id,
					// win/loss bonus, user score and won percent, e.g. "42,7,0,350,60". Each part
					// is cut off the front in turn, leaving the won percent as the remainder.
					string modifiablePlayerScore = warEndedInfo.playerScores[i];
					
					// cut out user id
					int commaIndex = modifiablePlayerScore.IndexOf (',');
					long scoreUserId = long.Parse (modifiablePlayerScore.Substring (0, commaIndex));
					modifiablePlayerScore = modifiablePlayerScore.Substring (commaIndex + 1);
					
					// cut out alliance id
					commaIndex = modifiablePlayerScore.IndexOf (',');
					int scoreAllianceId = int.Parse (modifiablePlayerScore.Substring (0, commaIndex));
					modifiablePlayerScore = modifiablePlayerScore.Substring (commaIndex + 1);
					
					// cut out winLossBonus
					// hmm, could be that winLossBonus is needed here if score is saved to the database...
					commaIndex = modifiablePlayerScore.IndexOf (',');
					long winLossBonus = long.Parse (modifiablePlayerScore.Substring (0, commaIndex));
					modifiablePlayerScore = modifiablePlayerScore.Substring (commaIndex + 1);
					
					// split the rest to userScore and won percentage
					commaIndex = modifiablePlayerScore.IndexOf (',');
					int userScore = int.Parse (modifiablePlayerScore.Substring (0, commaIndex));
					modifiablePlayerScore = modifiablePlayerScore.Substring (commaIndex + 1);
					
					string wonPercent = modifiablePlayerScore;
					
					// Only this player's own entry is used. The loop keeps scanning after a match,
					// so a later entry for the same user would overwrite the stored values.
					if (scoreUserId == userID)
					{
						GVar.Instance.DebugText ("Found my score: " + userScore);
						
						// Rewards come from the league's table at index rank - 1 (0 to 2).
						// GVar.Instance.CalculatePlayerShareFromAllianceReward splits them using
						// the player's score and the alliance's score; myPercentage is used only
						// in the debug text. Example: a score of 350 in an alliance total of 1400
						// is 25 percent.
						if (userScore > 0)
						{
							float myPercentage = (float)userScore / (float)myAllianceFinalScore;
							WarLeagueRewards rewards = GVar.Instance.GetWarLeagueRewards (warEndedInfo.league);
							int rewardMedals = rewards.allianceMedals[myAllianceRank - 1];
							int rewardTokens = rewards.allianceTokens[myAllianceRank - 1];
							int myMedals = GVar.Instance.CalculatePlayerShareFromAllianceReward (userScore, myAllianceFinalScore, rewardMedals);
							int myTokens = GVar.Instance.CalculatePlayerShareFromAllianceReward (userScore, myAllianceFinalScore, rewardTokens);
							GVar.Instance.DebugText ("My percentage: " + myPercentage + "medals: " + myMedals + "/" + rewardMedals + ". Tokens: " + myTokens + "/" + rewardTokens);
							lastWarMedals = myMedals;
							lastWarAllianceTokens = myTokens;
							lastWarScore = userScore;
						}
					}
				}
			}
			else
			{
				GVar.Instance.DebugText ("No user scores found!");
			}
		}
	}
	
	/// <summary>
	/// Pays out what CalculateMyWarRewards stored. Medals are given in full. Alliance tokens are
	/// capped at the free alliance-money room and the rest is dropped, because the stored value is
	/// zeroed anyway: 500 tokens with room for 200 gives 200. The medal amount is captured before
	/// zeroing so statistics can report it. The war score and claim flag are reset at the end.
	/// </summary>
	public void ClaimWarRewards()
	{
		int neededMedalSpace = lastWarMedals;
		if (lastWarMedals > 0)
		{
			GiveResource (new GameResource (lastWarMedals, GameResource.ResourceType.Medals));
			lastWarMedals = 0;
		}
		
		int neededAllianceMoneySpace = 0;
		if (lastWarAllianceTokens > 0)
		{
			neededAllianceMoneySpace = Math.Min (lastWarAllianceTokens, HowMuchCanStillCollect (GameResource.ResourceType.AllianceMoney));
			GiveResource (new GameResource (neededAllianceMoneySpace, GameResource.ResourceType.AllianceMoney));
			lastWarAllianceTokens = 0;
		}

		Statistics.sendSuc (Statistics.MainID_GetRes, Statistics.SubID_ClaimWarRewards, "|" + GameResource.ResourceType.Medals.ToString () + "|" + neededMedalSpace + "|" + GameResource.ResourceType.AllianceMoney.ToString () + "|" + neededAllianceMoneySpace);

		TDGAVirtualCurrency.OnReward (neededMedalSpace, GameResource.ResourceType.Medals.ToString () + Statistics.SubID_ClaimWarRewards);

		lastWarScore = 0;
		waitingForWarClaim = false;
	}

	/// <summary>
	/// Returns the cooldown end for a shield slot, or MinValue (no cooldown) for an index past the
	/// array.
	/// </summary>
	public DateTime GetBuyableShieldCooldownEndTime (int index)
	{
		if (index < buyableShieldCooldowns.Length)
		{
			return buyableShieldCooldowns[index];
		}
		return DateTime.MinValue;
	}
	
	/// <summary>
	/// Buys shield slot index with medals at actionTime. It fails when the index is past the array,
	/// when the slot's cooldown ends after actionTime, or when medals do not cover the price from
	/// GVar. Duration and cooldown are counted in days. The shield is extended from the later of
	/// actionTime and the current shield end, so 10 hours left plus a 1-day shield gives 34 hours.
	/// The slot cooldown runs from actionTime.
	/// </summary>
	public bool BuyShield (int index, DateTime actionTime)
	{
		if (index < buyableShieldCooldowns.Length)
		{
			if (buyableShieldCooldowns[index] > actionTime)
			{
				// a shield gained by this buyable shield is still active! cannot buy another!
				return false;
			}
			
			int price = GVar.Instance.GetBuyableShieldPrice (index);
			int duration = GVar.Instance.GetBuyableShieldDuration (index);
			int coolDown = GVar.Instance.GetBuyableShieldCoolDown (index);
			GameResource package = new GameResource (price, GameResource.ResourceType.Medals);
			
			if (CanAfford(package))
			{
				if (shieldEndTime < actionTime)
				{
					shieldEndTime = actionTime;
				}
				shieldEndTime = shieldEndTime.Add(new TimeSpan(duration * 24, 0, 0));
				UseResource(package);
				
				buyableShieldCooldowns[index] = actionTime.Add(new TimeSpan(coolDown * 24, 0, 0));
				
				if (GVar.Instance.loadFromNet)
				{
					NetClient.SendCommand("BuyShield", index);
				}
				ControllerHelper.inGameGUIController.ShieldTimeUpdated ();
				// The login count is read from PlayerPrefs only for the statistics line; that
				// line's exceptions are swallowed, so the purchase still returns true.
				int opened = PlayerPrefs.GetInt (PlayerPrefsKeys.LoginCount, 0);
				try {
					Statistics.sendSuc (Statistics.MainID_UseRes, Statistics.SubID_BuyShield, coolDown.ToString () + "|" + package.type.ToString () + "|" + package.amount + "|"+ opened+"|"+GVar.Instance.user.level);

					} catch {
										}
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Merges new building counts into newBuildingsAvailable: an existing entry of the same type
	/// gets the count added, otherwise a new entry is appended. The inner loop does not break, so
	/// every matching entry is increased.
	/// </summary>
	public void AddNewBuildingsAvailable (Dictionary<BuildingType, byte> newBuildings)
	{
		// go through all keys
		foreach (KeyValuePair <BuildingType, byte> entry in newBuildings)
		{
			// go through all entries in newBuildingsAvailable comparing the keys
			bool found = false;
			for (int i = 0; i < newBuildingsAvailable.Count; i++)
			{
				if (newBuildingsAvailable[i].buildingType == entry.Key)
				{
					newBuildingsAvailable[i].amountAvailable += entry.Value;
					found = true;
				}
			}
			
			if (!found)
			{
				newBuildingsAvailable.Add (new NewBuildingsAvailableEntry (entry.Key, entry.Value));
			}
		}
	}
	
	public int GetTotalNewBuildingsAvailable()
	{
		int amount = 0;
		for (int i = 0; i < newBuildingsAvailable.Count; i++)
		{
			amount += newBuildingsAvailable[i].amountAvailable;
		}
		return amount;
	}
	
	/// <summary>
	/// Sums the amounts of entries whose type is in filterList. An entry is counted once per
	/// matching filter element, so a type listed twice in the filter counts twice.
	/// </summary>
	public int GetTotalNewBuildingsAvailable (BuildingType[] filterList)
	{
		int amount = 0;
		for (int i = 0; i < newBuildingsAvailable.Count; i++)
		{
			for (int j = 0; j < filterList.Length; j++)
			{
				if (newBuildingsAvailable[i].buildingType == filterList[j])
				{
					amount += newBuildingsAvailable[i].amountAvailable;
				}
			}
		}
		return amount;
	}
	
	/// <summary>
	/// Returns the first matching entry's amount, or 0.
	/// </summary>
	public int GetNewBuildingsAvailableOfType (BuildingType buildingType)
	{
		for (int i = 0; i < newBuildingsAvailable.Count; i++)
		{
			if (newBuildingsAvailable[i].buildingType == buildingType)
			{
				return newBuildingsAvailable[i].amountAvailable;
			}
		}
		return 0;
	}
	
	public void RemoveNewBuildingAmount (BuildingType buildingType)
	{
		for (int i = 0; i < newBuildingsAvailable.Count; i++)
		{
			if (newBuildingsAvailable[i].buildingType == buildingType)
			{
				// sets the amount to zero but leaves the entry there, because it is user again when it travels back from buildingType==hq
				newBuildingsAvailable[i].amountAvailable = 0;
			}
		}
	}
	
	/// <summary>
	/// One-time alliance join bonus. The reward from GVar is capped at the free alliance-money
	/// room, and the flag is set even if that room was zero, so the bonus cannot be claimed again.
	/// The server is told and the GUI notification shown only after the local change.
	/// </summary>
	public void ReceiveAllianceJoinBonus()
	{
		if (!allianceJoinBonusGot)
		{
			int neededAllianceSpace = Math.Min(GVar.Instance.joinAllianceRewardAllianceMoney, HowMuchCanStillCollect(GameResource.ResourceType.AllianceMoney));
			GiveResource(new GameResource(neededAllianceSpace, GameResource.ResourceType.AllianceMoney));
			allianceJoinBonusGot = true;
			Statistics.sendSuc (Statistics.MainID_GetRes, Statistics.SubID_ReceiveAllianceJoinBonus, "|" + GameResource.ResourceType.AllianceMoney.ToString () + "|" + neededAllianceSpace);
			if (GVar.Instance.loadFromNet)
			{
				NetClient.SendCommand("ClaimAllianceJoinBonus");
			}
			ControllerHelper.inGameGUIController.ShowAllianceJoinBonusNotification();
		}
	}

	public void AddIdForOneTimeBubbleList(int buildingId)
	{
		if (!oneTimeBubbleIds.Contains(buildingId))
		{
			oneTimeBubbleIds.Add(buildingId);
		}
	}
	
	public bool DoesOneTimeBubbleListContain(int buildingId)
	{
		return oneTimeBubbleIds.Contains(buildingId);
	}
	
	/// <summary>
	/// Removal is sent to the server when online, while adding through AddIdForOneTimeBubbleList
	/// stays local.
	/// </summary>
	public void RemoveIdFromOneTimeBubbleList(int buildingId)
	{
		oneTimeBubbleIds.Remove(buildingId);
		if (GVar.Instance.loadFromNet)
		{
			NetClient.SendCommand("RemoveIdFromOneTimeBubble", buildingId);
		}
	}
	
	/// <summary>
	/// Returns the war end five minutes early. MinValue is returned unchanged, because subtracting
	/// from DateTime.MinValue would throw an out-of-range exception.
	/// </summary>
	public DateTime GetCurrentWarEndTime()
	{
		if (currentWarEndTime == DateTime.MinValue)
		{
			return DateTime.MinValue;
		}
		else
		{
			return currentWarEndTime - new TimeSpan (0, 5, 0);
		}
	}
	
	/// <summary>
	/// Keeps only the read timestamps that still appear among the board's message timestamps, so
	/// the list does not keep ticks for messages that are gone.
	/// </summary>
	public void RemoveOldBoardReadTimeStamps (List<long> boardMessageTimeStamps)
	{
		readBoardMessageTicks.RemoveAll (item => !boardMessageTimeStamps.Contains (item));
	}
	
	/// <summary>
	/// An offer is on while its id is above zero, it has not been used, and currentTime is before
	/// start plus its length. An offer started at 12:00 with 48 hours runs until 12:00 two days
	/// later.
	/// </summary>
	public bool IsOneTimeOfferOn (DateTime currentTime)
	{
		return currentSpecialOfferId > 0 && currentTime < currentSpecialOfferStartTime.AddHours (currentSpecialOfferLengthHours) && !alreadyUsedSpecialOffer;
	}
	
	public DateTime GetOneTimeOfferEndTime()
	{
		return currentSpecialOfferStartTime.AddHours (currentSpecialOfferLengthHours);
	}
	
	
	// additional tips
	// not in alliance
	// upgrade troops
	// attack enemy
	// develop cards
	// rearm mines +12h
	// attack player
	// attack enemy (at war)
	public void CheckAdditionalIngameTipsAndShowIfNeeded ()
	{
		// A base without an HQ is not blocked by this check; only an HQ below level 3 is.
		if (GVar.Instance.playerBase.GetHQ() != null && GVar.Instance.playerBase.GetHQ().level < 3)
		{
			// no tips before HQ Level  3
			return;
		}
		
		if (GVar.Instance.timestamp < lastIngameTipShowTime.AddDays(1))
		{
			// less than 24 hours since last tip displayed, return
			return;
		}
		
		// In home mode, at most one tip is shown per call, taken in the fixed order of this
		// else-if chain. The UpgradeTroops branch stops the chain whenever that tip is unshown,
		// even if the barracks is below level 2, so no later tip is considered in that case.
		if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.Home)
		{
			if (!alreadyShownInGameTips.Contains (AdditionalInGameTip.NotInAlliance) && GVar.Instance.user.allianceId <= 0)
			{
				ShowTip (AdditionalInGameTip.NotInAlliance);
			}
			
			else if (!alreadyShownInGameTips.Contains (AdditionalInGameTip.UpgradeTroops))
			{
				if (GVar.Instance.playerBase.GetBarracks() != null && GVar.Instance.playerBase.GetBarracks().level > 1)
				{
					ShowTip (AdditionalInGameTip.UpgradeTroops);
				}
			}
			
			else if (!alreadyShownInGameTips.Contains (AdditionalInGameTip.AttackEnemy) && !GVar.Instance.user.singlePlayerCampaigns[0].missions[4].unlocked)
			{
				// The condition for this branch reads mission index 4 of the first campaign, so
				// GenerateCampaigns must have run before tips are checked.
				ShowTip (AdditionalInGameTip.AttackEnemy);
			}
			
			else if (!alreadyShownInGameTips.Contains (AdditionalInGameTip.DevelopCards) && GVar.Instance.playerBase.GetTechnologyCenter() != null)
			{
				ShowTip (AdditionalInGameTip.DevelopCards);
			}
			
			else if (!alreadyShownInGameTips.Contains (AdditionalInGameTip.RearmMines) && GVar.Instance.playerBase.GetAllMinesRearmingPrice().amount > 0)
			{
				ShowTip (AdditionalInGameTip.RearmMines);
			}
			
			else if (!alreadyShownInGameTips.Contains (AdditionalInGameTip.AttackPlayer) && GVar.Instance.user.shieldEndTime < GVar.Instance.timestamp)
			{
				ShowTip (AdditionalInGameTip.AttackPlayer);
			}
			
			else if (!alreadyShownInGameTips.Contains (AdditionalInGameTip.WarAttack) && GVar.Instance.user.allianceWarId > 0)
			{
				ShowTip (AdditionalInGameTip.WarAttack);
			}
		}
		
		// enemy hq
		else if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.EnemyHq)
		{
			// empty for now!
		}
		
		// Stamped even when no tip was shown or the map was not in home mode, which restarts the
		// 24-hour wait.
		lastIngameTipShowTime = GVar.Instance.timestamp;
	}
	
	/// <summary>
	/// Shows a tip and records it so the chain skips it later; the server is told when online.
	/// </summary>
	public void ShowTip (AdditionalInGameTip tip)
	{
		ControllerHelper.inGameGUIController.tutorialSubMenu.ShowAdditionalIngameTip (tip);
		alreadyShownInGameTips.Add (tip);
		if (GVar.Instance.loadFromNet)
		{
			NetClient.SendCommand ("InGameTipShowed", (int)tip);
		}
	}
	
	/// <summary>
	/// Badge count is the layouts announced by the editor minus the layouts viewed, never below
	/// zero: 5 new and 2 viewed give 3.
	/// </summary>
	public int CountLayoutBadgeNumber()
	{
		int newLayoutBadge = Math.Max(0, newEditorLayoutsCount - viewedLayouts.Count);
		
		return newLayoutBadge;
	}
	
	/// <summary>
	/// Adds unviewed terrains to the layout badge. The terrain count is the number of TerrainType
	/// names minus viewed terrains; release builds also subtract the terrains hidden by
	/// BuildHelper. Example: 6 names, 2 hidden and 1 viewed give 3.
	/// </summary>
	public int CountEditorBadgeNumber()
	{
		int newLayoutBadge = Math.Max(0, newEditorLayoutsCount - viewedLayouts.Count);
		
		int newTerrains = Math.Max(0, Enum.GetNames(typeof(TerrainType)).Length - viewedTerrains.Count);
		if (BuildHelper.isReleaseMode && BuildHelper.doNotShowTheseTerrainWithRelease.Length > 0)
		{
			newTerrains = Math.Max(0, Enum.GetNames(typeof(TerrainType)).Length - BuildHelper.doNotShowTheseTerrainWithRelease.Length - viewedTerrains.Count);
		}
		
		return newLayoutBadge + newTerrains;
	}
	
	/// <summary>
	/// One-time reward: the medals from GVar are given on the first call, and later calls return
	/// false.
	/// </summary>
	public bool TryToClaimFacebookLikeBonus()
	{
		if (!facebookLikeBonusClaimed)
		{
			GiveResource(new GameResource(GVar.Instance.likeUsInFacebookRewardMedals, GameResource.ResourceType.Medals));
			facebookLikeBonusClaimed = true;
			if (GVar.Instance.loadFromNet)
			{
				NetClient.SendCommand("ClaimFacebookLikeBonus");
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Adds to the first non-null entry of this type, or appends a new one. With addToAchievement,
	/// the BlueprintHoarder achievement gets one step per call, whatever the amount.
	/// </summary>
	public void AddBlueprint(BlueprintType type, int amount, bool addToAchievement = false)
	{
		if (addToAchievement)
		{
			GVar.Instance.achievementAgent.AddOneToAchievement(AchievementType.BlueprintHoarder);
		}
		
		for (int i = 0; i < blueprints.Count; i++)
		{
			if (blueprints[i] != null && blueprints[i].blueprintType == type)
			{
				GVar.Instance.DebugText("Add to existing blueprints");
				blueprints[i].amount += amount;
				return;
			}
		}
		
		blueprints.Add(new BlueprintItem(type, amount));
	}
	
	/// <summary>
	/// Spends from the first matching entry only if it holds enough. Otherwise nothing changes and
	/// false is returned, which also happens when the type is absent.
	/// </summary>
	public bool UseBlueprint(BlueprintType type, int amount)
	{
		for (int i = 0; i < blueprints.Count; i++)
		{
			if (blueprints[i] != null && blueprints[i].blueprintType == type)
			{
				if (blueprints[i].amount >= amount)
				{
					blueprints[i].amount -= amount;
					return true;
				}
				
				GVar.Instance.DebugText("Cannot afford!!");
				return false;
			}
		}
		
		GVar.Instance.DebugText("Couldn't find blueprint of type " + type);
		return false;
	}
	
	/// <summary>
	/// Same first-match lookup as UseBlueprint, without spending.
	/// </summary>
	public bool CanAffordBlueprint(BlueprintType type, int amount)
	{
		for (int i = 0; i < blueprints.Count; i++)
		{
			if (blueprints[i] != null && blueprints[i].blueprintType == type)
			{
				if (blueprints[i].amount >= amount)
					return true;
				
				return false;
			}
		}
		
		return false;
	}
	
	public int GetAmountOfBlueprints(BlueprintType type)
	{
		for (int i = 0; i < blueprints.Count; i++)
		{
			if (blueprints[i] != null && blueprints[i].blueprintType == type)
			{
				return blueprints[i].amount;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Converts GVar's blueprintsNeededForConvertingToGold blueprints of a non-gold type into one
	/// gold blueprint, once per matching entry per call. The gold is added before the spend, and a
	/// server command follows when online.
	/// </summary>
	public void ConvertBlueprintsToGold(BlueprintType type)
	{
		if (type == BlueprintType.Gold)
			return;
		
		for (int i = 0; i < blueprints.Count; i++)
		{
			if (blueprints[i] != null && blueprints[i].blueprintType == type)
			{
				if (blueprints[i].amount >= GVar.Instance.blueprintsNeededForConvertingToGold)
				{
					AddBlueprint(BlueprintType.Gold, 1, false);
					UseBlueprint(type, GVar.Instance.blueprintsNeededForConvertingToGold);
					
					if (GVar.Instance.loadFromNet)
					{
						NetClient.SendCommand ("ConvertBlueprintsToGold", (int)type);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Starts the boost at the current timestamp and discards the success flag.
	/// </summary>
	public void ActivateBlueprintBoost(BlueprintBonusType bonusType)
	{
		ActivateBlueprintBoost(bonusType, GVar.Instance.timestamp);
	}
	
	/// <summary>
	/// Pays for and starts a blueprint boost at startTime. It refuses when the boost is still
	/// active at the current timestamp, when a DoubleBattleRank boost is still in cooldown at
	/// startTime, when there is no research center, when the boost's level needs a higher research
	/// center, or when blueprints of the cost type do not cover the price. An existing entry is
	/// reused at its current level, and the bonus factor comes from that level.
	/// </summary>
	public bool ActivateBlueprintBoost(BlueprintBonusType boostType, DateTime startTime)
	{
		if (IsBlueprintBoostActive(boostType, GVar.Instance.timestamp))
		{
			GVar.Instance.DebugText("This boost is already active, abort!");
			return false;
		}
		
		if (boostType == BlueprintBonusType.DoubleBattleRank && startTime < nextPossibleBRBoostTime)
		{
			GVar.Instance.DebugText("Cannot enable 2x BR boost since cooldown hasn't yet weared off!");
			return false;
		}
		
		BlueprintProperties properties = GVar.Instance.blueprintBonusProperties[boostType];
		
		ResearchCenter researchCenter = GVar.Instance.playerBase.GetResearchCenter();
		if (researchCenter == null)
		{
			GVar.Instance.DebugText("Cannot find research center, abort!");
			return false;
		}
		
		int rcLevel = researchCenter.level;
		// GetBlueprintBoostData creates an entry with start MinValue when none exists, so the
		// research center level check also applies to a boost that was never bought.
		BlueprintBoost boost = GetBlueprintBoostData(boostType);
		if (boost != null)
		{
			if (properties.GetResearchCenterLevelRequirement(boost.currentLevel) > rcLevel)
			{
				GVar.Instance.DebugText("Research center level not high enough");
				return false;
			}
		}
		
		if (properties != null)
		{
			int price = properties.GetPrice();
			BlueprintType costType = properties.GetCostType();
			if (CanAffordBlueprint(costType, price))
			{
				UseBlueprint(costType, price);
				
				BlueprintBoost existing = blueprintBoosts.Find(item => item.bonusType == boostType);
				int lengthInHours = properties.GetDurationInHours();
				byte level = 1;
				if (existing != null)
				{
					level = existing.currentLevel;
				}
				int boostIncrease = properties.GetIncreaseValue(level);
				
				if (existing != null)
				{
					existing.startTime = startTime;
					existing.lengthHours = lengthInHours;
					existing.bonusFactor = boostIncrease;
				}
				else
				{
					BlueprintBoost boostEntry = new BlueprintBoost(boostType, costType, startTime, lengthInHours, boostIncrease);
					blueprintBoosts.Add(boostEntry);
				}
				
				// The DoubleBattleRank cooldown runs from startTime, not from the boost's end.
				if (boostType == BlueprintBonusType.DoubleBattleRank)
				{
					nextPossibleBRBoostTime = startTime.AddHours(GVar.Instance.cooldownBRBoostInHours);
				}
				
				if (GVar.Instance.loadFromNet)
				{
					NetClient.SendCommand ("ActivateBlueprintBoost", startTime, (int)boostType);
				}
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Only the first entry of the type decides. It is active when its start plus length is after
	/// checkTime, so entries created with start MinValue are inactive.
	/// </summary>
	public bool IsBlueprintBoostActive(BlueprintBonusType boostType, DateTime checkTime)
	{
		for (int i = 0; i < blueprintBoosts.Count; i++)
		{
			if (blueprintBoosts[i].bonusType == boostType)
			{
				if (blueprintBoosts[i].startTime.AddHours(blueprintBoosts[i].lengthHours) > checkTime)
					return true;
				else
					return false;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns MinValue when the player has no entry of this type.
	/// </summary>
	public DateTime GetBlueprintBoostEndTime(BlueprintBonusType boostType)
	{
		for (int i = 0; i < blueprintBoosts.Count; i++)
		{
			if (blueprintBoosts[i].bonusType == boostType)
			{
				return blueprintBoosts[i].startTime.AddHours(blueprintBoosts[i].lengthHours);
			}
		}
		
		return DateTime.MinValue;
	}
	
	public bool IsAnyBlueprintBoostActive()
	{
		for (int i = 0; i < blueprintBoosts.Count; i++)
		{
			if (blueprintBoosts[i].startTime.AddHours(blueprintBoosts[i].lengthHours) > GVar.Instance.timestamp)
				return true;
		}
		
		return false;
	}
	
	public bool IsAnyBlueprintBoostOfBlueprintColorActive(BlueprintType color)
	{
		for (int i = 0; i < blueprintBoosts.Count; i++)
		{
			if (blueprintBoosts[i].startTime.AddHours(blueprintBoosts[i].lengthHours) > GVar.Instance.timestamp && blueprintBoosts[i].costType == color)
				return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns the entry for the bonus type, creating and storing one when it is absent. A new
	/// entry starts at MinValue, so it reads as inactive until activated, and takes the properties'
	/// cost type, duration and level-1 increase. Returns null only when no properties exist.
	/// </summary>
	public BlueprintBoost GetBlueprintBoostData(BlueprintBonusType boostType)
	{
		for (int i = 0; i < blueprintBoosts.Count; i++)
		{
			if (blueprintBoosts[i].bonusType == boostType)
				return blueprintBoosts[i];
		}
		
		BlueprintProperties properties = GVar.Instance.blueprintBonusProperties[boostType];
		if (properties != null)
		{
			BlueprintBoost newBoost = new BlueprintBoost(boostType, properties.GetCostType(), DateTime.MinValue, properties.GetDurationInHours(), properties.GetIncreaseValue(1));
			blueprintBoosts.Add(newBoost);
			return newBoost;
		}
		
		return null;
	}
	
	/// <summary>
	/// Raises a boost's level by one, paying the resource cost GetUpgradeCost gives for the next
	/// level. Returns AlreadyAtMaxLevel once the current level reaches GetMaxLevel, and the
	/// resource-specific ActionResult from EnumHelper when the cost is unaffordable. Otherwise it
	/// spends, logs, updates level and bonus factor, and returns Ok. Example: level 2 with max 5
	/// pays the level-3 cost and ends at level 3.
	/// </summary>
	public ActionResult UpgradeBlueprintBoost(BlueprintBonusType boostType)
	{
		BlueprintProperties props = GVar.Instance.blueprintBonusProperties[boostType];
		BlueprintBoost boost = GetBlueprintBoostData(boostType);
		
		if (props != null)
		{
			byte currentLevel = 1;
			if (boost != null)
				currentLevel = boost.currentLevel;
			
			byte nextLevel = currentLevel;
			nextLevel++;
			
			byte maxLevel = props.GetMaxLevel();
			if (currentLevel >= maxLevel)
				return ActionResult.AlreadyAtMaxLevel;
			
			GameResource package = props.GetUpgradeCost(nextLevel);
			
			if (!CanAfford(package))
			{
				return EnumHelper.GetActionResultFromResourceType(package.type);
			}
			
			UseResource(package);
			Statistics.sendSuc(Statistics.MainID_UseRes, Statistics.SubID_UpgradeBlueprintBoost, boostType.ToString() + currentLevel + "|" + package.type.ToString() + "|" + package.amount);
			TDGAItem.OnUse(package.type.ToString()+ "-"+Statistics.SubID_UpgradeBlueprintBoost, package.amount);
			if (boost != null)
			{
				boost.currentLevel++;
				boost.bonusFactor = props.GetIncreaseValue(boost.currentLevel);
			}
			else
			{
				BlueprintBoost newBoost = new BlueprintBoost(boostType, props.GetCostType(), DateTime.MinValue, props.GetDurationInHours(), props.GetIncreaseValue(2));
				newBoost.currentLevel++;
				newBoost.bonusFactor = props.GetIncreaseValue(newBoost.currentLevel);
				blueprintBoosts.Add(newBoost);
			}
			
			if (GVar.Instance.loadFromNet)
			{
				NetClient.SendCommand("UpgradeBlueprintBoost", (int)boostType);
			}
			
			return ActionResult.Ok;
		}
		else
			return ActionResult.ErrorBoostNotFound;
	}
	
	/// <summary>
	/// Grants the all-missions blueprint only when every task is claimed and the state is
	/// MissionsStarted or MissionsTimeEndedButClaimable; an empty task list passes this check. The
	/// cooldown then runs from claimTime, and the server gets the claim command before the cooldown
	/// command.
	/// </summary>
	public bool TryToClaimAllDailyMissionsReward(DateTime claimTime)
	{
		if (currentDailyMissionTasks != null)
		{
			if (currentDailyMissionState == DailyMissionsState.MissionsStarted || currentDailyMissionState == DailyMissionsState.MissionsTimeEndedButClaimable)
			{
				for (int i = 0; i < currentDailyMissionTasks.Count; i++)
				{
					if (!currentDailyMissionTasks[i].IsTaskClaimed())
					{
						return false;
					}
				}
				
				AddBlueprint(allDailyMissionsCompletedBlueprintReward, 1, true);
				currentDailyMissionState = DailyMissionsState.CooldownOn;
				dailyMissionsCurrentStateEndTime = claimTime.AddHours(GVar.Instance.dailyMissionsCooldownHours);
				
				if (GVar.Instance.loadFromNet)
				{
					NetClient.SendCommand("ClaimAllDailyMissionsReward");
				}
				
				if (GVar.Instance.loadFromNet)
				{
					NetClient.SendCommand("StartDailyMissionsCooldown");
				}
				
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Once the mission window has passed, picks the next state. The window stays claimable while
	/// any task is completed but unclaimed, and also when exactly three tasks are claimed, so the
	/// all-missions reward can still be taken. Otherwise cooldown starts, backdated by how late the
	/// check ran. Example: window end 10:00, check at 13:00 and 20 cooldown hours give an end of
	/// 06:00 the next day, 20 hours after the window end.
	/// </summary>
	public void CheckIfDailyMissionsTimeHasEndedAndSetNewMode (DateTime currentTime)
	{
		// if daily missions running but time has run out we check if there are any missions remaining that are completed but not claimed
		// and we change state accordingly
		if (currentDailyMissionState == DailyMissionsState.MissionsStarted && currentTime > dailyMissionsCurrentStateEndTime)
		{
			bool allTasksFinished = true;
			int claimedCounter = 0;
			for (int i = 0; i < currentDailyMissionTasks.Count; i++)
			{
				if (currentDailyMissionTasks[i].IsTaskCompleted() && !currentDailyMissionTasks[i].isClaimed)
				{
					allTasksFinished = false;
				}
				if (currentDailyMissionTasks[i].isClaimed)
				{
					claimedCounter++;
				}
			}
			if (claimedCounter == 3)
			{
				allTasksFinished = false;
			}
			
			if (allTasksFinished)
			{
				TimeSpan elapsedTime = currentTime - dailyMissionsCurrentStateEndTime;
				currentDailyMissionState = DailyMissionsState.CooldownOn;
				dailyMissionsCurrentStateEndTime = currentTime.AddHours(GVar.Instance.dailyMissionsCooldownHours);
				dailyMissionsCurrentStateEndTime -= elapsedTime.Duration();
				if (GVar.Instance.loadFromNet)
				{
					NetClient.SendCommand("StartDailyMissionsCooldownWithTimeCheck");
				}
			}
			else
			{
				currentDailyMissionState = DailyMissionsState.MissionsTimeEndedButClaimable;
				if (GVar.Instance.loadFromNet)
				{
					NetClient.SendCommand("DailyMissionsEndedButClaimable");
				}
			}
		}
	}
	
	/// <summary>
	/// Leaves the claimable state for cooldown once no completed task is left unclaimed. This check
	/// has no three-claimed case, and its cooldown runs from currentTime.
	/// </summary>
	public void CheckIfWeShouldEndClaimableState (DateTime currentTime)
	{
		if (currentDailyMissionState == DailyMissionsState.MissionsTimeEndedButClaimable)
		{
			bool allTasksFinished = true;
			for (int i = 0; i < currentDailyMissionTasks.Count; i++)
			{
				if (currentDailyMissionTasks[i].IsTaskCompleted() && !currentDailyMissionTasks[i].isClaimed)
				{
					allTasksFinished = false;
				}
			}
			
			if (allTasksFinished)
			{
				currentDailyMissionState = DailyMissionsState.CooldownOn;
				dailyMissionsCurrentStateEndTime = currentTime.AddHours(GVar.Instance.dailyMissionsCooldownHours);
				if (GVar.Instance.loadFromNet)
				{
					NetClient.SendCommand("StartDailyMissionsCooldown");
				}
			}
		}
	}
	
	public void SetNewDailyMissionsStarted()
	{
		SetNewDailyMissionsStarted(GVar.Instance.timestamp);
	}
	
	/// <summary>
	/// Opens a new mission window from actionTime lasting GVar's dailyMissionsLengthHours, and
	/// tells the server the missions were seen.
	/// </summary>
	public void SetNewDailyMissionsStarted(DateTime actionTime)
	{
		currentDailyMissionState = DailyMissionsState.MissionsStarted;
		dailyMissionsCurrentStateEndTime = actionTime.AddHours(GVar.Instance.dailyMissionsLengthHours);
		if (GVar.Instance.loadFromNet)
		{
			NetClient.SendCommand("NewDailyMissionsSeen");
		}
	}
    
	//领取购买月卡土豪奖励
	public void SendReward() {
		// The server command is sent only when getVipReward actually granted the daily reward
		// locally and the client is online.
		if (getVipReward() && GVar.Instance.loadFromNet) {
            NetClient.SendCommand("MonthCardReward");
        }
	}
	
	/// <summary>
	/// Adds MonthCardRewardTotalDay days, appended while the card is active; otherwise a new run
	/// starts now.
	/// </summary>
	public void BuyVip()
	{
		IAPAgent.shouldWeUpdateVip = true ;

		if(avalableVip() == true){
			dayMonthCardCount += MonthCardRewardTotalDay;
		} else {
			timeMonthCardStart = GVar.Instance.timestamp ;
			dayMonthCardCount = MonthCardRewardTotalDay ;
		}
	}
	
	/// <summary>
	/// Active from the start instant through the day before the start date plus dayMonthCardCount.
	/// Example: a card started on the 1st at 10:00 with 30 days is active through the 30th.
	/// </summary>
	public bool avalableVip()
	{
		if (GVar.Instance.timestamp.CompareTo(timeMonthCardStart) >= 0 // 开始时候大于开启
	   && GVar.Instance.timestamp.Date.CompareTo(timeMonthCardStart.Date.AddDays(dayMonthCardCount)) < 0 ) { // 结束时间小于到期时间
			return true;
	   }
		return false;
	}

	/// <summary>
	/// Grants the daily month-card bag items when the card is active and today's claim is open. The
	/// claim time is stored before the items are added, and each addBagItem call sends its own
	/// server update.
	/// </summary>
	public bool getVipReward()
	{	
		if ( avalableVip()==false ) {
			return false;
		}

		if ( avalableReward() ) {
    		timeMonthCardRecent = GVar.Instance.timestamp ;

			addBagItem(BagManager.BagItemType.Res_Coins_2k,1,true);
			addBagItem(BagManager.BagItemType.Res_Supplies_2k,1,true);
			addBagItem(BagManager.BagItemType.BuildSpeed_5m,12,true);
			
			
			addBagItem(BagManager.BagItemType.CoinsSpeed_1h_2,1,true);
			addBagItem(BagManager.BagItemType.SupplieSpeed_1h_2,1,true);
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Open when at least one whole day has passed since midnight of the last claim day, or when
	/// the card was never claimed. A claim on the 5th at 22:00 opens again at midnight at the start
	/// of the 6th.
	/// </summary>
	public bool avalableReward()
	{
		if ( avalableVip()==false )
			return false;

        //第一次大于1天 和第一次进入 时timeMonthCardRecent = DateTime.MinValue
		if(GVar.Instance.timestamp.Subtract(timeMonthCardRecent.Date).Days>=1
		   ||
		   timeMonthCardRecent == DateTime.MinValue){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Days left are the end date minus today's date, and one less is reported once today's reward
	/// has been taken. Example: a card ending on the 31st, checked on the 26th, gives 5, or 4 after
	/// claiming.
	/// </summary>
	public int getDayCountMonthCardLast()
	{
		if(avalableVip()==false)
			return 0;

		TimeSpan dif = timeMonthCardStart.Date.AddDays(dayMonthCardCount).Subtract(GVar.Instance.timestamp.Date);
		int dayMonthCardCountLast =(int) Math.Ceiling(dif.TotalDays);
		if(avalableReward())
			return dayMonthCardCountLast;
		
		return dayMonthCardCountLast-1;
		
	}
	
	//领取购买君令奖励
	public void SendMedalReward() {
		if (getMedalReward() && GVar.Instance.loadFromNet) {
            NetClient.SendCommand("MonthCardRewardMedal");
        }
	}
	
	/// <summary>
	/// Buying the medal card also gives one MissileTank unit item, which goes to the server through
	/// addBagItem's default, then extends or restarts the medal card the same way BuyVip does.
	/// </summary>
	public void BuyMedalVip()
	{
		IAPAgent.shouldWeUpdateVip = true ;
		addBagItem( BagManager.BagItemType.Unit_MissileTank,1);
		if(avalableVipMedal() == true){
			dayMonthMedalCardCount += MonthMedalCardRewardTotalDay;
		} else {
			MedalMonthCardStart = GVar.Instance.timestamp ;
			dayMonthMedalCardCount = MonthMedalCardRewardTotalDay ;
		}
	}
	
	/// <summary>
	/// Same active window as avalableVip, applied to the medal card.
	/// </summary>
	public bool avalableVipMedal()
	{
		if (GVar.Instance.timestamp.CompareTo(MedalMonthCardStart) >= 0 
	   && GVar.Instance.timestamp.Date.CompareTo(MedalMonthCardStart.Date.AddDays(dayMonthMedalCardCount)) < 0 ) {
			return true;
	   }
		return false;
	}

	/// <summary>
	/// Grants MonthCardRewardOneDay medals once per open claim day, storing the claim time before
	/// granting.
	/// </summary>
	public bool getMedalReward()
	{	
		if ( avalableVipMedal()==false ) {
			return false;
		}

		if ( avalableRewardMedal() ) {
    		MedalMonthCardRecent = GVar.Instance.timestamp ;
			GiveResource( new GameResource (MonthCardRewardOneDay, GameResource.ResourceType.Medals ) );
			try{
				Statistics.sendSuc (Statistics.MainID_GetRes, Statistics.SubID_MedalVip, "|" + GameResource.ResourceType.Medals.ToString () + "|" + MonthCardRewardOneDay);
				}
			catch{};
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Same claim-day rule as avalableReward, for the medal card.
	/// </summary>
	public bool avalableRewardMedal()
	{
		if ( avalableVipMedal()==false )
			return false;
		
		if(GVar.Instance.timestamp.Subtract(MedalMonthCardRecent.Date).Days>=1
		   ||
		   MedalMonthCardRecent == DateTime.MinValue){
			return true;
		}
		return false;
	}
	
	public int getDayCountMonthMedalCardLast()
	{
		if(avalableVipMedal()==false)
			return 0;

		TimeSpan dif = MedalMonthCardStart.Date.AddDays(dayMonthMedalCardCount).Subtract(GVar.Instance.timestamp.Date);
		int dayMonthCardCountLast =(int) Math.Ceiling(dif.TotalDays);
		if(avalableRewardMedal())
			return dayMonthCardCountLast;
		
		return dayMonthCardCountLast-1;
		
	}
	
	/// <summary>
	/// Applies a redeem string and builds the message in PaySDK.redoomText. Entries are separated
	/// by '#' and fields by '|'. Example: "Medals|50#1" gives 50 medals and a text of GIFT_LEVEL_B,
	/// the medal line, then GIFT_END. Entries are applied in the order read, so a bad entry returns
	/// false after earlier rewards have already been given. Only medal and bag-item entries add
	/// lines to the text.
	/// </summary>
	public bool pauchaseRedeem(string redeem)
	{		
		PaySDK.redoomText = string.Empty;
		string[] redeemSplit = redeem.Split('#');
		foreach (string redeemItem in redeemSplit)
			{
				string[] redeemArg = redeemItem.Split('|');
				// An entry with anything other than one to three fields fails the whole redeem.
				if (redeemArg.Length!=2 && redeemArg.Length!=3 && redeemArg.Length!=1)
				{
					GVar.Instance.NeedShowRedeemFail = true ;
					return false;
				}
				switch(redeemArg[0])
				{
				case "Medals":
					PaySDK.redoomText = PaySDK.redoomText + TextManager.GetText("SHOP_ITEM_NAME_MEDALS") + " X " + redeemArg[1] + "\n";
					//给客户端奖励
					commondGiveMedals(Convert.ToInt32(redeemArg[1]));
					break;
				case "Coins":
					commondGiveCoins(Convert.ToInt32(redeemArg[1]));
					break;
				case "Supplies":
					commondGiveSupplies(Convert.ToInt32(redeemArg[1]));
					break;
				case "AllianceMoney":
					commondGiveAllianceMoney(Convert.ToInt32(redeemArg[1]));
					break;
				case "vip":
					commondGiveOthers(0);
					break;
				case "BuildSpeedUp":
					commondGiveOthers(1);
					break;
				case "GoldSpeedUp":
					commondGiveOthers(2);
					break;
				case "SteelSpeedUp":
					commondGiveOthers(3);
					break;
				case "vipMedal":
					commondGiveOthers(4);
					break;
				case "vip2Day":
					commondGiveOthers(5);
					break;
				case "shield1":
					commondGiveOthers(6);
					break;
				case "shield2":
					commondGiveOthers(7);
					break;
				case "shield7":
					commondGiveOthers(8);
					break;
				case "BagItem":
					// Bag-item entries carry a type number and a count; any error in them is
					// swallowed and the redeem continues.
					try{
						BagManager.BagItemType type = (BagManager.BagItemType)Convert.ToInt32(redeemArg[1]);
						addBagItem(type,Convert.ToInt32(redeemArg[2]));
						PaySDK.redoomText = PaySDK.redoomText + BagSubMenu.GetItemName(BagManager.GetItemInfoByType(type));
						PaySDK.redoomText = PaySDK.redoomText + " X " + redeemArg[2] + "\n";
					}
					catch(Exception){
					}
					break;
				default:
					// A lone field of 0, 1 or 2 prepends a gift-level heading; any other lone
					// value, or an unknown name with more fields, fails the redeem.
					if (redeemArg.Length==1)
					{
						if (redeemArg[0].Equals("0"))
						{
							PaySDK.redoomText = TextManager.GetText("GIFT_LEVEL_A")+"\n" +PaySDK.redoomText;
						}
						else if (redeemArg[0].Equals("1"))
						{
							PaySDK.redoomText = TextManager.GetText("GIFT_LEVEL_B") +"\n"+ PaySDK.redoomText;
						}
						else if (redeemArg[0].Equals("2"))
						{
							PaySDK.redoomText = TextManager.GetText("GIFT_LEVEL_C") +"\n"+ PaySDK.redoomText;
						}
						else
						{
							GVar.Instance.NeedShowRedeemFail = true ;
							return false;
						}
					}
					else
					{
						GVar.Instance.NeedShowRedeemFail = true ;
						return false;
					}
					break;
				}		
			}
		PaySDK.redoomText += TextManager.GetText("GIFT_END");
		GVar.Instance.NeedShowRedeemSucs= true ;
		return true;
	}
		
	//购买物品所需金币
	public void commondGiveMedals(int amount) {
		// The server command goes out before the local grant. Unlike the coin, supply and
		// alliance-money variants, the medal path logs no statistics.
		if (GVar.Instance.loadFromNet)
		{
			NetClient.SendCommand("commondGiveMedals", amount);
		}
		GiveResource(new GameResource(amount, GameResource.ResourceType.Medals));
	}
	
	public void commondGiveCoins(int amount) {
		if (GVar.Instance.loadFromNet)
		{
			NetClient.SendCommand("commondGiveCoins", amount);
		}
		GiveResource( new GameResource( amount, GameResource.ResourceType.Coins));
		try{
			Statistics.sendSuc(Statistics.MainID_GetRes,Statistics.SudID_CommondGive,"|"+ GameResource.ResourceType.Coins.ToString() + "|" + amount);
		}catch{}
	}

	public void commondGiveSupplies(int amount) {
		if (GVar.Instance.loadFromNet)
		{
			NetClient.SendCommand("commondGiveSupplies", amount);
		}
		GiveResource( new GameResource( amount, GameResource.ResourceType.Supplies));
		try{
		Statistics.sendSuc(Statistics.MainID_GetRes,Statistics.SudID_CommondGive,"|"+ GameResource.ResourceType.Supplies.ToString() + "|" + amount);}
		catch{}
		
	}
		
	public void commondGiveAllianceMoney(int amount) {
		if (GVar.Instance.loadFromNet)
		{
			NetClient.SendCommand("commondGiveAllianceMoney", amount);
		}
		GiveResource( new GameResource( amount, GameResource.ResourceType.AllianceMoney));
		
		try{
		Statistics.sendSuc(Statistics.MainID_GetRes,Statistics.SudID_CommondGive,"|"+ GameResource.ResourceType.AllianceMoney.ToString() + "|" + amount);}
		catch{}
	}
	
	/// <summary>
	/// Grants a non-resource reward by code, after sending the same code to the server: 0 month
	/// card; 1 to 3 add 0.1 to build, gold or steel speed; 4 medal card; 5 two VIP days; 6 to 8
	/// shield slots 0 to 2. Any other code only reaches the server.
	/// </summary>
	public void commondGiveOthers(int amount) {

		if (GVar.Instance.loadFromNet){
			NetClient.SendCommand("commondGiveOthers", amount);
		}

		switch(amount){
		case 0:	BuyVip();break;
		case 1:	GVar.Instance.addSpeedUp(GVar.SpeedUp.BuildSpeed,0.1f);break;
		case 2:	GVar.Instance.addSpeedUp(GVar.SpeedUp.GoldSpeed,0.1f);break;
		case 3:	GVar.Instance.addSpeedUp(GVar.SpeedUp.SteelSpeed,0.1f);break;
		case 4:	BuyMedalVip();break;
		case 5:	AddVipDays(2);break;
		case 6:	GVar.Instance.user.RedeemShield(0 ,GVar.Instance.timestamp );break;
		case 7:	GVar.Instance.user.RedeemShield(1 ,GVar.Instance.timestamp );break;
		case 8:	GVar.Instance.user.RedeemShield(2 ,GVar.Instance.timestamp );break;
		default:break;
		}
		
	}

	/// <summary>
	/// Grants shield slot index with no price and no cooldown check, but otherwise extends the
	/// shield and sets the slot cooldown exactly as BuyShield does.
	/// </summary>
	public bool RedeemShield (int index, DateTime actionTime)
	{
		if (index < buyableShieldCooldowns.Length)
		{
			int duration = GVar.Instance.GetBuyableShieldDuration (index);
			int coolDown = GVar.Instance.GetBuyableShieldCoolDown (index);
			
			if (shieldEndTime < actionTime)
			{
				shieldEndTime = actionTime;
			}
			shieldEndTime = shieldEndTime.Add(new TimeSpan(duration * 24, 0, 0));
			
			buyableShieldCooldowns[index] = actionTime.Add(new TimeSpan(coolDown * 24, 0, 0));
			
			if (GVar.Instance.loadFromNet)
			{
				NetClient.SendCommand("RedeemShield", index);
			}
			ControllerHelper.inGameGUIController.ShieldTimeUpdated ();
			int opened = PlayerPrefs.GetInt (PlayerPrefsKeys.LoginCount, 0);
			try {
				Statistics.sendSuc (Statistics.MainID_UseRes, Statistics.SubID_BuyShield, coolDown.ToString () + "|" + opened+"|"+GVar.Instance.user.level);
			} catch {
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Gives the resource locally, then reports it through NetClient.commonGiveResource whether or
	/// not loadFromNet is set.
	/// </summary>
	public void sendRewardOnSever(int amount,GameResource.ResourceType type ) {
		
		GiveResource( new GameResource( amount, type));
		NetClient.commonGiveResource(amount,type);
	}
	
	//buyItem on bag
	//set item amount
	public void setBagItemAmount(BagManager.BagItemType type , int Amount)
	{
		// Sets an exact count. Negative amounts are ignored, 0 removes an existing entry, and a
		// type not yet held is appended with the given amount, even 0.
		if (Amount < 0) {
			return;
		}
		int size = BagItem.Count;
		bool isHave = false;
		for(int i=0;i<size ; ++i)
		{
			if(BagItem[i].type == type)
			{
				if(Amount == 0)
				{
					BagItem.RemoveAt(i);
					
				}else{
					BagItem[i].amount = Amount;
				}
				isHave = true;
				break;
			}
		}
		if(!isHave)
		{
			BagItem.Add( new BagItem( type , Amount ) ) ;
		}
	}
	
	//GetBagItemAmount	
	public int GetBagItemAmount(BagManager.BagItemType type )
	{
		// Returns the first matching entry's amount, or 0.
		int size = this.BagItem.Count;
		for(int i=0;i<size ; ++i)
		{
			if(this.BagItem[i].type == type)
			{
				return this.BagItem[i].amount;
			}
		}
		return 0;
		
	}

	//addBagItem
	public void addBagItem(BagManager.BagItemType type , int amount ,bool sendSever = true)
	{
		// Non-positive amounts are ignored before anything is sent. With sendSever, the server is
		// told first; then the amount is merged into the first entry of the type or appended as a
		// new entry. An entry that ends at zero or below is removed.
		if(amount <= 0)
			return ;
		if(sendSever){
			NetClient.sendAddBagItem((int)type,amount);
		}
		
		int size = this.BagItem.Count;
		bool isHave = false ;
		for(int i=0 ; i<size ; ++i)
		{
			if(BagItem[i].type == type)
			{
				BagItem[i].amount += amount;
				if( BagItem[i].amount <= 0){
					BagItem.RemoveAt(i);
				}
				isHave = true ;
				break;
			}
		}
		if(!isHave){
			this.BagItem.Add(new BagItem(type,amount));
		}

	}
	
	//using BagItem
	public void userBagItem(BagManager.BagItemType type , int amount, int buildingId)
	{
		//send data to server
		NetClient.sendUseBagItem((int)type , amount , buildingId);
		//update item mount
		int size = this.BagItem.Count ;
		// The server was told before this local lookup. A type not held leaves everything
		// unchanged locally and applies no effect. An entry is removed only when it reaches
		// exactly zero.
		bool isHave = false ;
		for(int i=0 ; i<size ; ++i)
		{
			if(BagItem[i].type == type)
			{
				BagItem[i].amount -= amount;
				if(BagItem[i].amount == 0){
					this.BagItem.RemoveAt(i);
				}
				isHave = true ;
				break;
			}
		}
		if(!isHave)
		{
			return;
		}
		// The effect depends on the item's MainType, and SubType is cast to the enum that matches
		// that MainType.
		BagManager.BagItemInfo itemInfo = BagManager.GetItemInfoByType(type);
		//using
		if(itemInfo.MainType == BagManager.ItemMainType.Resource)
		{
			// Resource items give Param times the amount used: Param 2000 used 3 times gives 6000
			// of the sub-type.
			GameResource.ResourceType resType = (GameResource.ResourceType)itemInfo.SubType;
			switch(resType)
			{
			case GameResource.ResourceType.Coins:
			case GameResource.ResourceType.Supplies:
			case GameResource.ResourceType.Medals:
			case GameResource.ResourceType.AllianceMoney:
				GiveResource(new GameResource(itemInfo.Param*amount , resType));
				try{
					Statistics.sendSuc(Statistics.MainID_GetRes,Statistics.SubID_BagItem,"|"+ resType.ToString() + "|" + itemInfo.Param*amount);}
				catch{}
				break ;
			default:
				break ;
			}
			return;
		}
		
		if(itemInfo.MainType == BagManager.ItemMainType.Speedup)
		{
			GVar.SpeedUp speedup = (GVar.SpeedUp)(itemInfo.SubType);
			BuildingBase PlayerBuilding = GVar.Instance.GetPlayerBase().GetBuildingWithId( buildingId );
			// The total speed-up is the item's time multiplied by the amount; gold and steel items
			// boost the building for that many seconds.
			TimeSpan time = new TimeSpan( itemInfo.time.Ticks * amount );
			if( PlayerBuilding != null)
			{
				switch(speedup)
				{
				case GVar.SpeedUp.GoldSpeed:
					PlayerBuilding.ActivateBoost((Int32)time.TotalSeconds);
					break;
				case GVar.SpeedUp.SteelSpeed:
					PlayerBuilding.ActivateBoost((Int32)time.TotalSeconds);
					break;
				case GVar.SpeedUp.BuildSpeed:
					// Build speed-ups move both start and completion earlier by the same time, so
					// the job keeps its length and finishes sooner.
					if( PlayerBuilding.IsBuildingUnderWork() )
					{
						PlayerBuilding.buildingCompletedTime -= time;
						PlayerBuilding.buildingStartedTime -= time;
					}
					else if( PlayerBuilding.IsUpgradeUnderWork())
					{
						PlayerBuilding.upgradeCompletedTime -= time;
						PlayerBuilding.upgradeStartedTime -= time;
					}
					break;
				}
			}
			else
			{
				// When no building has that id, a build speed-up is applied to the destroyable
				// with that id instead.
				if( speedup == GVar.SpeedUp.BuildSpeed)
				{
					DestroyableBase PlayerObstacle = GVar.Instance.playerBase.GetDestroyableWithId( buildingId );
					if( PlayerObstacle.IsDestructionUnderWork() )
					{
						PlayerObstacle.destructStartTime -= time;
						PlayerObstacle.destructEndTime -= time;
					}
				}
			}
			return;
		}
		
		if(itemInfo.MainType == BagManager.ItemMainType.Unit)
		{
			// Unit items fill the first empty unit slot, using the unit size GVar gives for this
			// type. The producing building is the barracks for infantry, and the vehicle factory,
			// hangar or elite barracks for their units when that building exists, falling back to
			// the barracks otherwise. Unlisted unit types keep -1.
			UnitBase.UnitType unittype = (UnitBase.UnitType)itemInfo.SubType ;
			byte unitsize = GVar.Instance.GetUnitSizeAtLevel(unittype , GVar.Instance.playerBase.GetUnitSizeLevelOfUnit(unittype,1));
			int currentEmptySlot = GVar.Instance.playerBase.FindFirstEmptyUnitSlot();
			VehicleFactory vehicleFactory = GVar.Instance.playerBase.GetVehicleFactory();
			Hangar hangar = GVar.Instance.playerBase.GetHangar();
			EliteBarracks eliteBarracks = GVar.Instance.playerBase.GetEliteBarracks();
			
			int fixbuildingid = -1;
			switch(unittype)
			{
			case UnitBase.UnitType.Rifleman:
			case UnitBase.UnitType.Grenadier :
			case UnitBase.UnitType.MissileTrooper :
			case UnitBase.UnitType.Paratrooper :
				fixbuildingid = GVar.Instance.playerBase.GetBarracks().id;
				break;
			case UnitBase.UnitType.LightArmouredCar :
			case UnitBase.UnitType.ArmouredFightingVehicle  :
			case UnitBase.UnitType.BombRobot:
			case UnitBase.UnitType.MissileTank:
				if(vehicleFactory != null){
					fixbuildingid = vehicleFactory.id;
				}else{
					fixbuildingid = GVar.Instance.playerBase.GetBarracks().id;
				}
				break;
			case UnitBase.UnitType.AttackHelicopter :
			case UnitBase.UnitType.Drone :
			case UnitBase.UnitType.Gunship :
				if(hangar != null){
					fixbuildingid = hangar.id;
				}else{
					fixbuildingid = GVar.Instance.playerBase.GetBarracks().id;
				}
				break;
			case UnitBase.UnitType.Jetpack :
			case UnitBase.UnitType.Hovercraft :
				if(eliteBarracks != null){
					fixbuildingid = eliteBarracks.id;
				}else{
					fixbuildingid = GVar.Instance.playerBase.GetBarracks().id;
				}
				break;
			default:
				break;
			}
			GVar.Instance.playerBase.addUnitSlot(currentEmptySlot,unittype,unitsize,fixbuildingid);
			
			return;
		}
		// Card items add one card slot of the card type.
		if (itemInfo.MainType == BagManager.ItemMainType.Card)
		{
			BattleCardBase.CardType cardtype = (BattleCardBase.CardType)itemInfo.SubType;
			GVar.Instance.playerBase.addCardSlot(cardtype);
			return;
		}		
	 
	}
	
}
