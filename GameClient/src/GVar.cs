/*
 * Holds static game-rule tables and answers lookups against them: per-HQ-level building caps,
 * reserve building unit counts, civilian counts, decoration unlock levels and
 * destruction-percentage tiers. Most tables are arrays indexed by a 1-based level minus one. The
 * decoration flags and decoration unlock levels are built on first query and cached in fields. The
 * rest of the file turns server war data into sortable alliance records, applies in-app purchase
 * rewards to the current user, stores server time and loads scenes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class GVar {

    /// <summary>
    /// Returns the decorations that unlock exactly at xpLevel, each mapped to 1. NONE and types
    /// with no entry in buildingMaximumAmount are skipped before the decoration test, so only
    /// configured buildings can appear. The dictionary is empty when nothing unlocks at that level.
    /// </summary>
    public Dictionary<Base.BuildingType, byte> GetDecorationsThatExperienceLevelOpens(int xpLevel)
    {
        Dictionary<Base.BuildingType, byte> returnDictionary =
            new Dictionary<Base.BuildingType, byte>(BuildingTypeComparer.Instance);
        foreach (Base.BuildingType bt in Enum.GetValues(typeof(Base.BuildingType))) {
            if (bt != Base.BuildingType.NONE && buildingMaximumAmount.ContainsKey(bt)) {
                if (IsBuildingDecoration(bt)) {
                    if (GetDecorationXpUnlockLevel(bt) == xpLevel) {
                        returnDictionary[bt] = 1;
                    }
                }
            }
        }
        return returnDictionary;
    }
	
    /// <summary>
    /// True when this building's cap at HQ level 10 (array index 9) is above its cap at hqLevel.
    /// Levels outside 1 to 9 and NONE return false. Example: a cap of 2 at level 3 and 4 at level
    /// 10 gives true. Only the level-10 cap is compared, not the levels in between.
    /// </summary>
    public bool DoesBuildingAmountStillIncreaseViaHqUpgrade(Base.BuildingType bt, byte hqLevel)
    {
        if (hqLevel >= 10 || hqLevel < 1 || bt == Base.BuildingType.NONE) {
            return false;
        }

        int maxForFutureLevels = buildingMaximumAmount[bt][9]; //maximum at 10th hqLevel
        int maxForNowLevel = buildingMaximumAmount[bt][hqLevel - 1];

        return maxForFutureLevels > maxForNowLevel;
    }
	
    public int GetNextBuildingAmountIncreaseLevel(Base.BuildingType bt, byte hqLevel)
    {
        byte maxHqLevel = 10;
        if (hqLevel < 1 || bt == Base.BuildingType.NONE) {
            return -1;
        }

        int maxForNowLevel = buildingMaximumAmount[bt][hqLevel - 1];

        // Scans indices hqLevel through 9, which are HQ levels hqLevel+1 to 10, and returns the
        // first 1-based level whose cap beats the current one. Example: hqLevel 3 with caps
        // 1,1,1,1,2 checks index 3 (cap 1, no) then index 4 (cap 2) and returns 5. At hqLevel 10
        // the loop does not run and -1 is returned.
        for (byte i = hqLevel; i < maxHqLevel; i++)
        {
            if (buildingMaximumAmount[bt][i] > maxForNowLevel) {
                return i + 1;
            }
        }

        return -1;
    }
	
	public int GetPriceOfFindNextEnemy(){
		// Indexed by the current base HQ level minus one, so the HQ must exist and have a level of
		// at least 1.
		return priceOfFindNextEnemy[playerBase.GetHQ().level - 1];
	}
	
	// return fake level if didnot find,
	// meaning the unit not unlocked by this reserve building
	public byte GetReserveUnitUnlockLevel(UnitBase.UnitType ut)
	{
		// Finds the first reserve building level whose count for this unit is above zero, as a
		// 1-based level. Example: counts 0,0,2 give 3. It stays 0 when no level has the unit or
		// the type is not one of the three handled here.
		byte retLevel = 0;
		if (ut == UnitBase.UnitType.Rifleman) {
			for (int i=0; i<reserveBuildingRiflemanAmount.Length; ++ i) {
				if (reserveBuildingRiflemanAmount[i] > 0) {
					retLevel =(byte) (i + 1);
					break;
				}
			}
		} else if (ut == UnitBase.UnitType.Grenadier) {
			for (int i=0; i<reserveBuildingGrenadierAmount.Length; ++ i) {
				if (reserveBuildingGrenadierAmount[i] > 0) {
					retLevel = (byte) (i + 1);
					break;
				}
			}
		} else if (ut == UnitBase.UnitType.MissileTrooper) {
			for (int i=0; i<reserveBuildingMissileTrooperAmount.Length; ++ i) {
				if (reserveBuildingMissileTrooperAmount[i] > 0) {
					retLevel = (byte) (i + 1);
					break;
				}
			}
		}
		
		return retLevel;
	}
	
	public byte GetAmountOfUnitsOfTypeInReserveBuilding(UnitBase.UnitType ut, int reserveBuildingLevel)
	{
		byte res = 0;
		
		if (ut == UnitBase.UnitType.Rifleman) {
			// reserveBuildingLevel is 1-based and must fall within the per-unit array. Unit types
			// other than the three handled give 0.
			res = reserveBuildingRiflemanAmount[reserveBuildingLevel - 1];
		} else if (ut == UnitBase.UnitType.Grenadier) {
			res = reserveBuildingGrenadierAmount[reserveBuildingLevel - 1];
		} else if (ut == UnitBase.UnitType.MissileTrooper) {
			res = reserveBuildingMissileTrooperAmount[reserveBuildingLevel - 1];
		}
		
		return res;
	}
	
	private void InitIsBuildingDecorationArray()
    {
        // Index i holds the flag for enum value i+1, so the array covers values 1 to 74 and
        // IsBuildingDecoration subtracts one to read it.
        isBuildingDecorationArray = new bool[74];
		for (int i=0; i<isBuildingDecorationArray.Length; ++ i) {
			// A building counts as a decoration only by its enum member name starting with
			// Decoration, so renaming a member changes its classification.
			isBuildingDecorationArray[i] = ((Base.BuildingType) (i + 1)).ToString().StartsWith("Decoration");
		}
	}
	
	public bool IsBuildingDecoration(Base.BuildingType bt)
	{
		if (isBuildingDecorationArray == null) {
			InitIsBuildingDecorationArray();
		}
		return isBuildingDecorationArray[(int) bt - 1];
	}
	
	private void InitDecorationUnlockLevels()
    {
		decorationUnlockLevels = new List<int>();
        // Levels 2, 3 and 4 are always present. Every other distinct unlock level above 1 found
        // among the building types is appended, and the Contains check keeps duplicates out.
        decorationUnlockLevels.Add(2);
        decorationUnlockLevels.Add(3);
        decorationUnlockLevels.Add(4);

        foreach (Base.BuildingType bt in Enum.GetValues(typeof(Base.BuildingType)))
        {
            byte xp = GetDecorationXpUnlockLevel(bt);
			if (xp > 1 && !decorationUnlockLevels.Contains(xp)) {
				decorationUnlockLevels.Add(xp);
			}
		}
	}
	
	public bool IsDecorationUnlockLevel(int level)
	{
		if (decorationUnlockLevels == null) {
			InitDecorationUnlockLevels();
		}
		return decorationUnlockLevels.Contains(level);
	}
	
	public void SortWarAllianceWithScoreAndLastAttackTime(ref WarAllianceWithScoreAndLastAttackTime[] array)
	{
		if (array == null) {
			return;
		}
		// Orders highest score first. Equal scores put the latest attack time first, so alliances
		// with no recorded attack (DateTime.MinValue) go last within their score.
		Array.Sort<WarAllianceWithScoreAndLastAttackTime>(array, delegate(WarAllianceWithScoreAndLastAttackTime x, WarAllianceWithScoreAndLastAttackTime y) {
			int scoreCompared = (y.score).CompareTo(x.score);
			if (scoreCompared != 0) {
				return scoreCompared;
			}
			return y.attackTime.CompareTo(x.attackTime);
		});
	}
	
	public WarAllianceWithScoreAndLastAttackTime[] GenerateWarAllianceWithScoreAndLastAttackTimeFromWarInfo(GetWarInfo warInfo)
	{
		if (warInfo.allianceIds == null) {
			return null;
		}
		// One record per alliance id, with score, banner and frame taken from the arrays at the
		// same index, so those arrays must be at least as long as allianceIds.
		WarAllianceWithScoreAndLastAttackTime[] res = new WarAllianceWithScoreAndLastAttackTime[warInfo.allianceIds.Length];
		for (int i=0; i<res.Length; ++ i) {
			res[i].id = warInfo.allianceIds[i];
			res[i].score = warInfo.allianceScores[i];
			res[i].banner = warInfo.allianceFlagBanners[i];
			res[i].frame = warInfo.allianceFlagFrames[i];
		    
            res[i].attackTime = DateTime.MinValue;
			// Each lastAttacks entry is an id, a comma, then a tick count. The whole list is
			// scanned for each alliance and the last matching entry wins. Example: "7,100" for
			// alliance 7 sets attackTime to 100 ticks. With no match the time stays at
			// DateTime.MinValue.
			for (int j=0; j<warInfo.lastAttacks.Length; ++ j) {
				string timestamp = warInfo.lastAttacks[j];
				int commaPosition = timestamp.IndexOf(',');
				long id = long.Parse(timestamp.Substring(0, commaPosition));
				timestamp = timestamp.Substring(commaPosition + 1);
				if (id == warInfo.allianceIds[i]) {
					res[i].attackTime = new DateTime(long.Parse(timestamp));
					Instance.DebugText("Setting attack time: " + res[i].attackTime);
				}
			}
		}
		return res;
	}
	
	/// <summary>
	/// Grants the reward for one purchased product id. Medal bundles grant medals from medalsInIAP,
	/// speed-up products raise a speed-up by 0.1, the vip ids call the user's vip purchases, and
	/// gifts add medals and bag items, passing SendSeverCommand to each addBagItem call. Ids not
	/// listed grant nothing.
	/// </summary>
	public void AddMedalsToPlayer(string iapBundleId, bool SpecialOfferPurchase, bool SendSeverCommand = true)
	{
		UnityEngine.Debug.Log ("yyyyyyyyyyyyyy +++++++++++++++++++++++++++++++++++++++++ AddMedalsToPlayer("+iapBundleId + " ; " +SpecialOfferPurchase + " ; " +SendSeverCommand);
		int multiplyNumber = 1;
		bool needAddSpecialOfferIapCount = SpecialOfferPurchase;
		//if purchase using Special Offer and the user has not used his first special 
		//offer before, he gets the reward twice
		if (needAddSpecialOfferIapCount && !Instance.user.alreadyUsedSpecialOffer)
        {
            // The doubled amount only reaches the medal bundle cases. Gift and speed-up rewards
            // ignore multiplyNumber.
            multiplyNumber = 2;
            Instance.user.currentSpecialOfferId = 1;
            Instance.user.alreadyUsedSpecialOffer = false;
            needAddSpecialOfferIapCount = false;
        }
		
		string payProductName = "";
		// Takes the display name at the index matching the id in the parallel Products and
		// PayProductName arrays. With no match the pop-up body text keeps its previous value.
		for (int i = 0; i < Products.Length; i++){
			if (Products[i].Equals(iapBundleId)){
				payProductName = PayProductName[i];
				PopUpBuyFinishBodyText = " " + payProductName;
			}
		}
		
		switch (iapBundleId){
			case "V2_Medal1":
			case "V2_Medal2":
			case "V3_Medal3":
			case "Medal1":
			case "Medal2":
			case "Medal3":
			case "Medal4":
			case "Medal5":
			case "Medal6":
				GameResource resource = new GameResource(Instance.GetMedalsAmountWithIapBundleId(iapBundleId) * multiplyNumber, GameResource.ResourceType.Medals);
				Instance.user.GiveResource(resource);
				Instance.NeedToPopUpBuyFinish = true;
				break;
			case "BuildSpeedUp":
			    UnityEngine.Debug.Log("--------------------------------------991");
				Instance.NeedToPopUpBuyFinish = true;
				GVar.Instance.addSpeedUp(GVar.SpeedUp.BuildSpeed, 0.1f);
				// Once this speed-up reaches its maximum, the in-game GUI is sent back to its
				// Basic state. The gold and steel cases below do the same.
				if (GVar.Instance.isSpeedUpMax(GVar.SpeedUp.BuildSpeed))
				{
					ControllerHelper.inGameGUIController.ChangeStateTo(InGameGUIController.InGameGUIState.Basic, true);
				}
				break;
            case "GoldSpeedUp":
				Instance.NeedToPopUpBuyFinish = true;
				GVar.Instance.addSpeedUp(GVar.SpeedUp.GoldSpeed, 0.1f);
				
				if (GVar.Instance.isSpeedUpMax(GVar.SpeedUp.GoldSpeed))
				{
					ControllerHelper.inGameGUIController.ChangeStateTo(InGameGUIController.InGameGUIState.Basic, true);
				}
				break;
            case "SteelSpeedUp":
				Instance.NeedToPopUpBuyFinish = true;
				GVar.Instance.addSpeedUp(GVar.SpeedUp.SteelSpeed, 0.1f);
				
				
				if (GVar.Instance.isSpeedUpMax(GVar.SpeedUp.SteelSpeed))
				{
					ControllerHelper.inGameGUIController.ChangeStateTo(InGameGUIController.InGameGUIState.Basic, true);
				}
				break;
            case "vip":
				Instance.NeedToPopUpBuyFinish = true;
				Instance.user.BuyVip();
				break;
            case "vipMedal":
				Instance.NeedToPopUpBuyFinish = true;
				Instance.user.BuyMedalVip();
				break;
            case "RookieGift":
				Instance.NeedToPopUpBuyFinish = true;
				Instance.user.commondGiveMedals(50);
				Instance.user.addBagItem(BagManager.BagItemType.Res_Coins_2k, 10, SendSeverCommand);
				Instance.user.addBagItem(BagManager.BagItemType.Res_Supplies_2k, 10, SendSeverCommand);
				Instance.user.addBagItem(BagManager.BagItemType.BuildSpeed_1h, 2, SendSeverCommand);
				Instance.user.addBagItem(BagManager.BagItemType.BuildSpeed_5m, 20, SendSeverCommand);
				
				Instance.user.addBagItem(BagManager.BagItemType.Unit_Jetpack, 2, SendSeverCommand);
				break;
			case "ChariotGift":
				Instance.NeedToPopUpBuyFinish = true;
				Instance.user.commondGiveMedals(150);
				Instance.user.addBagItem(BagManager.BagItemType.Res_Coins_2k, 30, SendSeverCommand);
				Instance.user.addBagItem(BagManager.BagItemType.Res_Supplies_2k, 30, SendSeverCommand);
				Instance.user.addBagItem(BagManager.BagItemType.BuildSpeed_1h, 5, SendSeverCommand);
				Instance.user.addBagItem(BagManager.BagItemType.BuildSpeed_5m, 50, SendSeverCommand);
				
				Instance.user.addBagItem(BagManager.BagItemType.Unit_ArmouredFightingVehicle, 2, SendSeverCommand);
				Instance.user.addBagItem(BagManager.BagItemType.Unit_AttackHelicopter, 2, SendSeverCommand);
				Instance.user.addBagItem(BagManager.BagItemType.Unit_BombRobot, 2, SendSeverCommand);
				
				Instance.user.addBagItem(BagManager.BagItemType.Card_ArtilleryStrike, 2, SendSeverCommand);
				break;
			case "OneGift":
				Instance.NeedToPopUpBuyFinish = true;
				Instance.user.isBuyOneGift = true;
				ControllerHelper.inGameGUIController.ChangeStateTo(InGameGUIController.InGameGUIState.Basic, true);
				Instance.user.addBagItem(BagManager.BagItemType.Unit_Rifleman, 2, SendSeverCommand);
				Instance.user.addBagItem(BagManager.BagItemType.Unit_Grenadier, 2, SendSeverCommand);
				Instance.user.addBagItem(BagManager.BagItemType.Card_ArtilleryStrike, 2, SendSeverCommand);
				Instance.user.addBagItem(BagManager.BagItemType.Res_Supplies_5k, 1, SendSeverCommand);
				Instance.user.addBagItem(BagManager.BagItemType.Res_Coins_5k, 1, SendSeverCommand);
				Instance.user.addBagItem(BagManager.BagItemType.BuildSpeed_5m, 10, SendSeverCommand);
				break;
			case "TestOneCents":
				Instance.NeedToPopUpBuyFinish = true;
				UnityEngine.Debug.Log("GVar.AddMedalsToPlayer( "+iapBundleId+","+SpecialOfferPurchase+ " )");
				Instance.user.addBagItem(BagManager.BagItemType.Card_Nuke, 1, SendSeverCommand);
				Instance.user.addBagItem(BagManager.BagItemType.Unit_Paratrooper, 1, SendSeverCommand);
				break;
			default:
				break;
		}
        // Set after every call, including for ids that matched no case.
        IAPAgent.shouldWeShowPurchaseSuccessDialog = true;
	}
	
	public int GetMedalsAmountWithIapBundleId(string iapId)
	{
        int index = -1;
		// Returns the medalsInIAP entry at the first index where Products equals the id, or 0 for
		// an unknown id.
		for (int i = 0; i < Products.Length; i++)
        {
			if (Products[i] == iapId) {
				index = i;
				break;
			}
		}
		
		if (index > -1) {
			return medalsInIAP[index];
		} else {
			return 0;
		}
	}
	
	public int TurnDestroyPercentageToBullets(float destroyPercentage)
	{
		// Comparisons are strict, so a value exactly on a threshold earns that tier. This assumes
		// the three thresholds ascend. Anything at or above threeBulletsPercentage gives 3.
		if (destroyPercentage < oneBulletPercentage) {
			return 0;
		}
		if (destroyPercentage < twoBulletsPercentage) {
			return 1;
		}
		if (destroyPercentage < threeBulletsPercentage) {
			return 2;
		}
		
		return 3;
	}
	
	public float TurnDestroyPercentageToBulletsClampedPercentage(float destroyPercentage)
	{
		// Uses the same tiers as TurnDestroyPercentageToBullets, but returns the threshold of the
		// tier reached, rounding the percentage down to it, or 0 below the first threshold.
		if (destroyPercentage < oneBulletPercentage) {
			return 0;
		}
		if (destroyPercentage < twoBulletsPercentage) {
			return oneBulletPercentage;
		}
		if (destroyPercentage < threeBulletsPercentage) {
			return twoBulletsPercentage;
		}
		
		return threeBulletsPercentage;
	}
	
	public int GetCivilianMaxCount (CivilianController.CivilianType civilianType, byte hqLevel) {
		int count = 0;
		
		// hqLevel 1 to 10 reads the per-type table at hqLevel-1. Levels above 10 and unlisted
		// types give 0.
		if (civilianType == CivilianController.CivilianType.Officer && hqLevel <= 10) {
			count = civilianOfficerCount[hqLevel - 1];
		} else if (civilianType == CivilianController.CivilianType.Chicken && hqLevel <= 10) {
			count = civilianChickenCount[hqLevel - 1];
		} else if (civilianType == CivilianController.CivilianType.Vulture && hqLevel <= 10) {
			count = civilianVultureCount[hqLevel - 1];
		} else if (civilianType == CivilianController.CivilianType.Butterfly && hqLevel <= 10) {
			count = civilianButterflyCount[hqLevel - 1];
		} else if (civilianType == CivilianController.CivilianType.Fish && hqLevel <= 10) {
			count = civilianFishCount[hqLevel - 1];
		}
		
		return count;
	}
	
	public void SetTime(DateTime time)
	{
		timestamp = time;
		// Stores the given time together with the local clock reading at the moment it arrived.
		lastTimestamp = DateTime.Now;
		// The activity time is seeded from the time set here only while it still holds
		// DateTime.MinValue. Later calls leave it alone.
		if (UserActiveCheck.lastActivityTime == DateTime.MinValue) {
			UserActiveCheck.lastActivityTime = timestamp;
		}
	}
	
	public void DebugText(string text){
		UnityEngine.Debug.Log(text);
	}
	
	public void LoadLevel(string levelName){
		Application.LoadLevel(levelName);
	}
	
	public void LoadMainMenu()
	{
		// Sound is silenced in both branches before loading. Release builds load the scene by
		// name, while other builds load build index 0.
		if (BuildHelper.isReleaseMode )
		{
			if (ControllerHelper.soundManager != null)
			{
				ControllerHelper.soundManager.ForceSilence();
			}
			Application.LoadLevel("MainMenuNew");
		}
		else {
			if (ControllerHelper.soundManager != null)
			{
				ControllerHelper.soundManager.ForceSilence();
			}
			Application.LoadLevel(0);
		}
	}
	
	/// <summary>
	/// Holds a campaign name with its mission rows as given. The nested MissionProperties only
	/// carries a level name and its coin and supply maxima.
	/// </summary>
	public class CampaignProperties {
		public string campaignName;
		public CSVArrayElement[] missions;

		public CampaignProperties(string campaignName, CSVArrayElement[] missions) {
			this.campaignName = campaignName;
			this.missions = missions;
		}
		
		public class MissionProperties {
			public string levelName;
			public int maxCoins;
			public int maxSupplies;
		}
	}
	
	public enum SpeedUp{
		BuildSpeed,
		GoldSpeed,
		SteelSpeed,
	}

}
