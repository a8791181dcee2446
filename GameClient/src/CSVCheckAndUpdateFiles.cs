using System.IO;

/// <summary>
/// Keeps the data folder's tables as the server sends them: each table of a CSVDataUpdateV2 that
/// is not empty replaces its file, then GVar loads the tables again.
/// </summary>
public static class CSVCheckAndUpdateFiles
{
	public static void UpdateFiles(CSVDataUpdateV2 update)
	{
		Directory.CreateDirectory(GVar.dataFolder);
		WriteTable("units", update.unitsData);
		WriteTable("buildings", update.buildingsData);
		WriteTable("buildingsAmount", update.buildingsAmountData);
		WriteTable("general", update.generalData);
		WriteTable("battleCards", update.battleCardsData);
		WriteTable("campaigns", update.campaignsData);
		WriteTable("unitUpdates", update.unitUpdatesData);
		WriteTable("unitPrices", update.unitPricesData);
		WriteTable("achievements", update.achievementsData);
		WriteTable("destroyables", update.destroyablesData);
		WriteTable("unitUpgradeHq", update.unitUpgradeHqData);
		WriteTable("battleCardsUpgradeHq", update.battleCardsUpgradeHqData);
		WriteTable("decorations", update.decorationsData);
		WriteTable("leagueValues", update.leagueValuesData);
		WriteTable("profanity", update.profanityData);
		WriteTable("reinforcement", update.reinforcementData);
		WriteTable("dailyMissions", update.dailyMissionsData);
		WriteTable("blueprintsBonus", update.blueprintsBonusData);
		GVar.Instance.LoadCsvAndForceInit(null);
	}
	
	private static void WriteTable(string name, string table)
	{
		if (!string.IsNullOrEmpty(table))
			File.WriteAllText(Path.Combine(GVar.dataFolder, name + ".csv"), table);
	}
}
