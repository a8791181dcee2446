using UnityEngine;

/// <summary>
/// Game-wide conversions: what resources cost in medals when bought with medals.
/// </summary>
public static class Functions
{
	public const int resourcesPerMedal = 100;
	public const int allianceMoneyPerMedal = 10;

	/// <summary>
	/// Rounded up, so any missing amount costs at least one medal: 1 to 100 coins cost 1, 101 cost 2.
	/// </summary>
	public static int CalculateResourcesToMedals(int amount)
	{
		return amount > 0 ? Mathf.CeilToInt(amount / (float)resourcesPerMedal) : 0;
	}

	public static int CalculateAllianceMoneyToMedals(int amount)
	{
		return amount > 0 ? Mathf.CeilToInt(amount / (float)allianceMoneyPerMedal) : 0;
	}

	/// <summary>
	/// Old iPhones are too slow for some effects; the game runs on Android, where this is never so.
	/// </summary>
	public static bool IsLowiPhoneGeneration()
	{
		return false;
	}
}
