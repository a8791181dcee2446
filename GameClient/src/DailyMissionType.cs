/// <summary>
/// The daily mission kinds. Their names key the targets in dailyMissions.csv.
/// </summary>
public enum DailyMissionType
{
	WinBattles,
	CollectCoins,
	CollectSupplies,
	TrainUnits,
}
