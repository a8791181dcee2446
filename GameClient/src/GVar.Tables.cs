using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

// The game's tables, read from the CSV files of the data folder: one file for each table of
// CSVDataUpdateV2 (buildingsAmountData -> buildingsAmount.csv), its first line naming the columns.
// A list of values, one for each level, is written in one field with ';' between the values.
public partial class GVar {

	// buildingsAmount.csv: the maximum amount of each building type at HQ level 1..10.
	public Dictionary<Base.BuildingType, int[]> buildingMaximumAmount;
	// buildings.csv: size, cost type and the values by building level (costs, build minutes,
	// storage, production, boost price); an empty field means the building has none.
	private Dictionary<Base.BuildingType, CSVArrayElement> buildings;
	// destroyables.csv: what clearing an obstacle costs and takes, and its size.
	private Dictionary<DestroyableBase.DestroyableType, CSVArrayElement> destroyables;
	// decorations.csv: the experience level that unlocks each decoration.
	private Dictionary<Base.BuildingType, byte> decorationXpUnlockLevels;
	private bool[] isBuildingDecorationArray;
	private List<int> decorationUnlockLevels;
	// reinforcement.csv: the units a reserve building holds, by its level.
	public byte[] reserveBuildingRiflemanAmount;
	public byte[] reserveBuildingGrenadierAmount;
	public byte[] reserveBuildingMissileTrooperAmount;
	// unitUpdates.csv: the slots a unit takes, by its size level.
	private Dictionary<UnitBase.UnitType, byte[]> unitSizes;
	// units.csv: the building that trains each unit, from which level, and in how many seconds;
	// unitPrices.csv: what training it costs; unitUpgradeHq.csv: what researching its next levels
	// costs and takes (the first entry leads to level 2).
	private Dictionary<UnitBase.UnitType, CSVArrayElement> units;
	private Dictionary<UnitBase.UnitType, CSVArrayElement> unitPrices;
	private Dictionary<UnitBase.UnitType, CSVArrayElement> unitUpgrades;
	// leagueValues.csv: the rewards of the alliances ranked 1st to 3rd in a war league.
	private Dictionary<int, WarLeagueRewards> warLeagueRewards;
	// campaigns.csv: the missions of each campaign, in campaign order.
	private List<CampaignProperties> campaigns;
	// blueprintsBonus.csv, achievements.csv, dailyMissions.csv.
	public Dictionary<BlueprintBonusType, BlueprintProperties> blueprintBonusProperties;
	public Dictionary<AchievementType, int[]> achievementTargets;
	public Dictionary<DailyMissionType, int[]> dailyMissionTargets;

	// general.csv: the single values and the lists by HQ level, rank or index.
	public int[] priceOfFindNextEnemy;
	public int[] civilianOfficerCount;
	public int[] civilianChickenCount;
	public int[] civilianVultureCount;
	public int[] civilianButterflyCount;
	public int[] civilianFishCount;
	public float oneBulletPercentage;
	public float twoBulletsPercentage;
	public float threeBulletsPercentage;
	private int[] experienceLevelAmounts;
	private int[] battleTimeRanks;
	private int[] battleTimesOnRank;
	private int[] shieldPrices;
	private int[] shieldDurationDays;
	private int[] shieldCooldownDays;
	private float minutesPerMedal;
	private float speedUpMax;
	public int teslaLoadedAmountMax;
	private int[] unitSlotsByHqLevel;
	// Index 0 is a base without a technology center.
	private int[] battleCardSlotsByTechnologyCenterLevel;
	public double buildingBoostLengthHours;
	public byte joinAllianceRewardAllianceMoney;
	public int likeUsInFacebookRewardMedals;
	public int maxVideosPerDay;
	public double dailyMissionsCooldownHours;
	public double dailyMissionsLengthHours;
	public double cooldownBRBoostInHours;
	public int blueprintsNeededForConvertingToGold;
	public float defenceBuildingDamageBoostFactor;
	public float trainingBuildingBoostFactor;
	public float developBuildingBoostFactor;
	public float productionBuildingBoostFactor;

	/// <summary>
	/// Reads the tables from csvFolder, or from dataFolder when null; a table without a file keeps
	/// what it held. The decoration unlock levels are worked out again on their next use.
	/// </summary>
	public void LoadCsvAndForceInit(string csvFolder)
	{
		string folder = csvFolder ?? dataFolder;
		Dictionary<string, string> g = ReadPairs(folder, "general", "Name", "Value");
		if (g != null) {
			experienceLevelAmounts = Ints(g["Experience by level"]);
			priceOfFindNextEnemy = Ints(g["Price of find next enemy by HQ level"]);
			civilianOfficerCount = Ints(g["Officers by HQ level"]);
			civilianChickenCount = Ints(g["Chickens by HQ level"]);
			civilianVultureCount = Ints(g["Vultures by HQ level"]);
			civilianButterflyCount = Ints(g["Butterflies by HQ level"]);
			civilianFishCount = Ints(g["Fish by HQ level"]);
			oneBulletPercentage = Float(g["One bullet percentage"]);
			twoBulletsPercentage = Float(g["Two bullets percentage"]);
			threeBulletsPercentage = Float(g["Three bullets percentage"]);
			battleTimeRanks = Ints(g["Battle time from rank"]);
			battleTimesOnRank = Ints(g["Battle time seconds"]);
			shieldPrices = Ints(g["Shield prices"]);
			shieldDurationDays = Ints(g["Shield duration days"]);
			shieldCooldownDays = Ints(g["Shield cooldown days"]);
			minutesPerMedal = Float(g["Minutes per medal"]);
			speedUpMax = Float(g["Speed up max"]);
			teslaLoadedAmountMax = int.Parse(g["Tesla loaded amount max"]);
			unitSlotsByHqLevel = Ints(g["Unit slots by HQ level"]);
			battleCardSlotsByTechnologyCenterLevel = Ints(g["Battle card slots by technology center level"]);
			buildingBoostLengthHours = Float(g["Building boost length hours"]);
			joinAllianceRewardAllianceMoney = byte.Parse(g["Join alliance reward alliance money"]);
			likeUsInFacebookRewardMedals = int.Parse(g["Like us in Facebook reward medals"]);
			maxVideosPerDay = int.Parse(g["Max videos per day"]);
			dailyMissionsCooldownHours = Float(g["Daily missions cooldown hours"]);
			dailyMissionsLengthHours = Float(g["Daily missions length hours"]);
			cooldownBRBoostInHours = Float(g["Battle rank boost cooldown hours"]);
			blueprintsNeededForConvertingToGold = int.Parse(g["Blueprints needed for converting to gold"]);
			defenceBuildingDamageBoostFactor = Float(g["Defence building damage boost factor"]);
			trainingBuildingBoostFactor = Float(g["Training building boost factor"]);
			developBuildingBoostFactor = Float(g["Develop building boost factor"]);
			productionBuildingBoostFactor = Float(g["Production building boost factor"]);
		}

		Dictionary<string, string> pairs = ReadPairs(folder, "buildingsAmount", "Type", "Max amount by HQ level");
		if (pairs != null) {
			buildingMaximumAmount = new Dictionary<Base.BuildingType, int[]>(BuildingTypeComparer.Instance);
			foreach (KeyValuePair<string, string> p in pairs) {
				buildingMaximumAmount[Parse<Base.BuildingType>(p.Key)] = Ints(p.Value);
			}
		}
		CSVArrayElement[] rows = ReadTable(folder, "buildings");
		if (rows != null) {
			buildings = new Dictionary<Base.BuildingType, CSVArrayElement>(BuildingTypeComparer.Instance);
			foreach (CSVArrayElement row in rows) {
				buildings[Parse<Base.BuildingType>(row.GetWithId("Type"))] = row;
			}
		}
		rows = ReadTable(folder, "destroyables");
		if (rows != null) {
			destroyables = new Dictionary<DestroyableBase.DestroyableType, CSVArrayElement>();
			foreach (CSVArrayElement row in rows) {
				destroyables[Parse<DestroyableBase.DestroyableType>(row.GetWithId("Type"))] = row;
			}
		}
		pairs = ReadPairs(folder, "decorations", "Type", "XP unlock level");
		if (pairs != null) {
			decorationXpUnlockLevels = new Dictionary<Base.BuildingType, byte>(BuildingTypeComparer.Instance);
			foreach (KeyValuePair<string, string> p in pairs) {
				decorationXpUnlockLevels[Parse<Base.BuildingType>(p.Key)] = byte.Parse(p.Value);
			}
		}
		decorationUnlockLevels = null;

		pairs = ReadPairs(folder, "reinforcement", "Unit", "Amount by reserve level");
		if (pairs != null) {
			reserveBuildingRiflemanAmount = Bytes(pairs["Rifleman"]);
			reserveBuildingGrenadierAmount = Bytes(pairs["Grenadier"]);
			reserveBuildingMissileTrooperAmount = Bytes(pairs["MissileTrooper"]);
		}
		pairs = ReadPairs(folder, "unitUpdates", "Unit", "Size by size level");
		if (pairs != null) {
			unitSizes = new Dictionary<UnitBase.UnitType, byte[]>(UnitTypeComparer.Instance);
			foreach (KeyValuePair<string, string> p in pairs) {
				unitSizes[Parse<UnitBase.UnitType>(p.Key)] = Bytes(p.Value);
			}
		}
		units = ReadUnitRows(folder, "units") ?? units;
		unitPrices = ReadUnitRows(folder, "unitPrices") ?? unitPrices;
		unitUpgrades = ReadUnitRows(folder, "unitUpgradeHq") ?? unitUpgrades;
		rows = ReadTable(folder, "leagueValues");
		if (rows != null) {
			warLeagueRewards = new Dictionary<int, WarLeagueRewards>();
			foreach (CSVArrayElement row in rows) {
				WarLeagueRewards rewards = new WarLeagueRewards();
				rewards.allianceMedals = Ints(row.GetWithId("Alliance medals by rank"));
				rewards.allianceTokens = Ints(row.GetWithId("Alliance tokens by rank"));
				warLeagueRewards[int.Parse(row.GetWithId("League"))] = rewards;
			}
		}
		rows = ReadTable(folder, "campaigns");
		if (rows != null) {
			// Rows of one campaign follow each other.
			campaigns = new List<CampaignProperties>();
			List<CSVArrayElement> missions = new List<CSVArrayElement>();
			for (int i = 0; i < rows.Length; i++) {
				missions.Add(rows[i]);
				string campaignName = rows[i].GetWithId("Campaign");
				if (i == rows.Length - 1 || rows[i + 1].GetWithId("Campaign") != campaignName) {
					campaigns.Add(new CampaignProperties(campaignName, missions.ToArray()));
					missions.Clear();
				}
			}
		}
		rows = ReadTable(folder, "blueprintsBonus");
		if (rows != null) {
			// Every bonus type has an entry, null when the table does not name it.
			blueprintBonusProperties = new Dictionary<BlueprintBonusType, BlueprintProperties>();
			foreach (BlueprintBonusType type in Enum.GetValues(typeof(BlueprintBonusType))) {
				blueprintBonusProperties[type] = null;
			}
			foreach (CSVArrayElement row in rows) {
				GameResource.ResourceType upgradeType = Parse<GameResource.ResourceType>(row.GetWithId("Upgrade cost type"));
				blueprintBonusProperties[Parse<BlueprintBonusType>(row.GetWithId("Bonus type"))] = new BlueprintProperties(
					Parse<BlueprintType>(row.GetWithId("Cost type")), int.Parse(row.GetWithId("Price")), int.Parse(row.GetWithId("Duration hours")),
					Ints(row.GetWithId("Increase by level")), Ints(row.GetWithId("Research center level by level")),
					Array.ConvertAll(Ints(row.GetWithId("Upgrade cost by level")), amount => new GameResource(amount, upgradeType)));
			}
		}
		pairs = ReadPairs(folder, "achievements", "Achievement", "Targets by level");
		if (pairs != null) {
			achievementTargets = new Dictionary<AchievementType, int[]>();
			foreach (KeyValuePair<string, string> p in pairs) {
				achievementTargets[Parse<AchievementType>(p.Key)] = Ints(p.Value);
			}
		}
		pairs = ReadPairs(folder, "dailyMissions", "Mission", "Targets by HQ level");
		if (pairs != null) {
			dailyMissionTargets = new Dictionary<DailyMissionType, int[]>();
			foreach (KeyValuePair<string, string> p in pairs) {
				dailyMissionTargets[Parse<DailyMissionType>(p.Key)] = Ints(p.Value);
			}
		}
	}

	private static CSVArrayElement[] ReadTable(string folder, string table)
	{
		string path = Path.Combine(folder, table + ".csv");
		if (!File.Exists(path)) {
			return null;
		}
		List<CSVArrayElement> rows = new List<CSVArrayElement>();
		string[] ids = null;
		foreach (string line in File.ReadAllLines(path)) {
			if (line.Trim().Length == 0) {
				continue;
			}
			if (ids == null) {
				ids = line.Split(',');
			} else {
				rows.Add(new CSVArrayElement(ids, line.Split(',')));
			}
		}
		return rows.ToArray();
	}

	// The table's rows by their Unit column, in the table's order.
	private static Dictionary<UnitBase.UnitType, CSVArrayElement> ReadUnitRows(string folder, string table)
	{
		CSVArrayElement[] rows = ReadTable(folder, table);
		if (rows == null) {
			return null;
		}
		Dictionary<UnitBase.UnitType, CSVArrayElement> unitRows = new Dictionary<UnitBase.UnitType, CSVArrayElement>(UnitTypeComparer.Instance);
		foreach (CSVArrayElement row in rows) {
			unitRows[Parse<UnitBase.UnitType>(row.GetWithId("Unit"))] = row;
		}
		return unitRows;
	}

	// The table as key column -> value column.
	private static Dictionary<string, string> ReadPairs(string folder, string table, string keyId, string valueId)
	{
		CSVArrayElement[] rows = ReadTable(folder, table);
		if (rows == null) {
			return null;
		}
		Dictionary<string, string> pairs = new Dictionary<string, string>();
		foreach (CSVArrayElement row in rows) {
			pairs[row.GetWithId(keyId)] = row.GetWithId(valueId);
		}
		return pairs;
	}

	private static T Parse<T>(string name)
	{
		return (T)Enum.Parse(typeof(T), name);
	}

	private static float Float(string value)
	{
		return float.Parse(value, CultureInfo.InvariantCulture);
	}

	private static int[] Ints(string list)
	{
		return Array.ConvertAll(list.Split(';'), value => int.Parse(value.Trim(), CultureInfo.InvariantCulture));
	}

	private static byte[] Bytes(string list)
	{
		return Array.ConvertAll(Ints(list), value => (byte)value);
	}

	public int GetBuildingMaxAmountInHqLevel(Base.BuildingType bt, int hqLevel)
	{
		int[] amounts;
		return buildingMaximumAmount.TryGetValue(bt, out amounts) ? amounts[hqLevel - 1] : 0;
	}

	public byte GetDecorationXpUnlockLevel(Base.BuildingType bt)
	{
		byte level;
		return decorationXpUnlockLevels.TryGetValue(bt, out level) ? level : (byte)0;
	}

	public GameResource GetBuildingBuildCost(Base.BuildingType bt)
	{
		return GetBuildingUpgradeCost(bt, 1);
	}

	// The cost of rearming a mine of the given level.
	public GameResource GetBuildingRearmCost(Base.BuildingType bt, int level)
	{
		return GetBuildingCost(bt, "Rearm cost by level", level);
	}

	// The cost of filling a tesla up to teslaLoadedAmountMax charges.
	public GameResource GetBuildingReloadCost(BuildingBase building)
	{
		return GetBuildingCost(building.buildingType, "Reload cost per charge by level", building.level) * (teslaLoadedAmountMax - ((Tesla)building).loadedAmount);
	}

	// The cost of building (level 1) or of upgrading to the level.
	public GameResource GetBuildingUpgradeCost(Base.BuildingType bt, int level)
	{
		return GetBuildingCost(bt, "Cost by level", level);
	}

	private GameResource GetBuildingCost(Base.BuildingType bt, string costsId, int level)
	{
		return new GameResource(GetBuildingValue(bt, costsId, level), Parse<GameResource.ResourceType>(buildings[bt].GetWithId("Cost type")));
	}

	private int GetBuildingValue(Base.BuildingType bt, string valuesId, int level)
	{
		string values = buildings[bt].GetWithId(valuesId);
		return values.Length == 0 ? 0 : Ints(values)[level - 1];
	}

	public TimeSpan GetBuildingBuildTime(Base.BuildingType bt, int level)
	{
		return TimeSpan.FromMinutes(GetBuildingValue(bt, "Build minutes by level", level));
	}

	public int GetBuildingStorage(Base.BuildingType bt, int level, GameResource.ResourceType resource)
	{
		if (resource == GameResource.ResourceType.Coins) {
			return GetBuildingValue(bt, "Coins storage by level", level);
		} else if (resource == GameResource.ResourceType.Supplies) {
			return GetBuildingValue(bt, "Supplies storage by level", level);
		} else if (resource == GameResource.ResourceType.AllianceMoney) {
			return GetBuildingValue(bt, "Alliance money storage by level", level);
		}
		return 0;
	}

	// What a producing building makes in an hour; None for the others.
	public GameResource GetBuildingProductionPerHour(Base.BuildingType bt, int level)
	{
		string type = buildings[bt].GetWithId("Production type");
		return new GameResource(GetBuildingValue(bt, "Production per hour by level", level),
			type.Length == 0 ? GameResource.ResourceType.None : Parse<GameResource.ResourceType>(type));
	}

	// How much a producing building holds until it is harvested.
	public int GetBuildingHarvestCapacity(Base.BuildingType bt, int level)
	{
		return GetBuildingValue(bt, "Harvest capacity by level", level);
	}

	// Alliance money that boosts the building for buildingBoostLengthHours.
	public int GetBuildingBoostPrice(Base.BuildingType bt, int level)
	{
		return GetBuildingValue(bt, "Boost price by level", level);
	}

	// Coins that clear the obstacle.
	public int GetDestroyableDestructPrice(DestroyableBase.DestroyableType type)
	{
		return int.Parse(destroyables[type].GetWithId("Destruct price"));
	}

	public TimeSpan GetDestroyableDestructTime(DestroyableBase.DestroyableType type)
	{
		return TimeSpan.FromMinutes(int.Parse(destroyables[type].GetWithId("Destruct minutes")));
	}

	public int GetDestroyableSize(DestroyableBase.DestroyableType type)
	{
		return int.Parse(destroyables[type].GetWithId("Size"));
	}

	public int GetUnitSlotAmount(int hqLevel)
	{
		return unitSlotsByHqLevel[hqLevel - 1];
	}

	public int GetBattleCardSlotAmount(int technologyCenterLevel)
	{
		return battleCardSlotsByTechnologyCenterLevel[technologyCenterLevel];
	}

	public byte GetBuildingMaxLevel(Base.BuildingType bt)
	{
		return (byte)Ints(buildings[bt].GetWithId("Cost by level")).Length;
	}

	// The side of the building's square on the map.
	public int GetBuildingSize(Base.BuildingType bt)
	{
		return int.Parse(buildings[bt].GetWithId("Size"));
	}

	public byte GetUnitSizeAtLevel(UnitBase.UnitType ut, byte sizeLevel)
	{
		return unitSizes[ut][sizeLevel - 1];
	}

	public byte GetUnitSizeMaxLevel(UnitBase.UnitType ut)
	{
		return (byte)unitSizes[ut].Length;
	}

	// The units a building of the type trains at the level.
	public List<UnitBase.UnitType> GetUnitsTrainedIn(Base.BuildingType bt, int level)
	{
		List<UnitBase.UnitType> trained = new List<UnitBase.UnitType>();
		foreach (KeyValuePair<UnitBase.UnitType, CSVArrayElement> unit in units) {
			if (unit.Value.GetWithId("Building") == bt.ToString() && int.Parse(unit.Value.GetWithId("Building level")) <= level) {
				trained.Add(unit.Key);
			}
		}
		return trained;
	}

	public GameResource GetUnitPrice(UnitBase.UnitType ut)
	{
		return new GameResource(int.Parse(unitPrices[ut].GetWithId("Price")), Parse<GameResource.ResourceType>(unitPrices[ut].GetWithId("Cost type")));
	}

	public TimeSpan GetUnitTrainingTime(UnitBase.UnitType ut)
	{
		return TimeSpan.FromSeconds(int.Parse(units[ut].GetWithId("Training seconds")));
	}

	// The highest level a research of the unit reaches; for its size, no higher than its sizes go.
	public byte GetUnitResearchMaxLevel(UnitBase.UnitType ut, ResearchType researchType)
	{
		int maxLevel = Ints(unitUpgrades[ut].GetWithId("Price by next level")).Length + 1;
		return (byte)(researchType == ResearchType.UnitSize ? Math.Min(maxLevel, GetUnitSizeMaxLevel(ut)) : maxLevel);
	}

	// What researching the unit up to the level (2 or more) costs.
	public GameResource GetUnitResearchPrice(UnitBase.UnitType ut, int level)
	{
		return new GameResource(Ints(unitUpgrades[ut].GetWithId("Price by next level"))[level - 2], Parse<GameResource.ResourceType>(unitUpgrades[ut].GetWithId("Cost type")));
	}

	public TimeSpan GetUnitResearchTime(UnitBase.UnitType ut, int level)
	{
		return TimeSpan.FromSeconds(Ints(unitUpgrades[ut].GetWithId("Seconds by next level"))[level - 2]);
	}

	public WarLeagueRewards GetWarLeagueRewards(int league)
	{
		return warLeagueRewards[league];
	}

	// Null past the last campaign.
	public CampaignProperties GetCampaignProperties(int campaignIndex)
	{
		return campaignIndex < campaigns.Count ? campaigns[campaignIndex] : null;
	}

	// The highest level whose experience amount xp reaches.
	public int GetExperienceLevel(int xp)
	{
		int level = 1;
		while (level < experienceLevelAmounts.Length && xp >= experienceLevelAmounts[level]) {
			level++;
		}
		return level;
	}

	// The experience a level needs; past the last level, the last level's amount.
	public int GetExperienceLevelAmount(int level)
	{
		return experienceLevelAmounts[Math.Min(level, experienceLevelAmounts.Length) - 1];
	}

	// The battle time in seconds of the highest rank step the battle rank reaches.
	public int GetBattleTimeOnRank(int battleRank)
	{
		int seconds = battleTimesOnRank[0];
		for (int i = 0; i < battleTimeRanks.Length; i++) {
			if (battleRank >= battleTimeRanks[i]) {
				seconds = battleTimesOnRank[i];
			}
		}
		return seconds;
	}

	public int GetBuyableShieldPrice(int index)
	{
		return shieldPrices[index];
	}

	public int GetBuyableShieldDuration(int index)
	{
		return shieldDurationDays[index];
	}

	public int GetBuyableShieldCoolDown(int index)
	{
		return shieldCooldownDays[index];
	}

	// Medals that finish a job with the given time left: one for each started minutesPerMedal.
	public int ConvertTimeToMedals(TimeSpan timeLeft)
	{
		if (timeLeft.TotalMinutes <= 0) {
			return 0;
		}
		return (int)Math.Ceiling(timeLeft.TotalMinutes / minutesPerMedal);
	}
}
