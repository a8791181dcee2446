/*
 * Stores each event tab's red-dot state as a PlayerPrefs int under "DataRed_" plus the tab name. A
 * key that was never set reads as notRead, so after CleanData every dot reads notRead again.
 */
using UnityEngine;

// The red dots of the event menu (EnumDataRed values), kept in PlayerPrefs until the daily reset.
public static class DataRed
{
	/// <summary>
	/// Must list every name the properties use, or CleanData leaves that key behind.
	/// </summary>
	static readonly string[] keys = { "Activity", "SevenLogin", "RechargeDouble", "RechargeCount", "ChannelGift", "RookieGift", "ChariotGift", "RechargeSeven" };

	public static int Activity { get { return Get("Activity"); } set { Set("Activity", value); } }
	public static int SevenLogin { get { return Get("SevenLogin"); } set { Set("SevenLogin", value); } }
	public static int RechargeDouble { get { return Get("RechargeDouble"); } set { Set("RechargeDouble", value); } }
	public static int RechargeCount { get { return Get("RechargeCount"); } set { Set("RechargeCount", value); } }
	public static int ChannelGift { get { return Get("ChannelGift"); } set { Set("ChannelGift", value); } }
	public static int RookieGift { get { return Get("RookieGift"); } set { Set("RookieGift", value); } }
	public static int ChariotGift { get { return Get("ChariotGift"); } set { Set("ChariotGift", value); } }
	public static int RechargeSeven { get { return Get("RechargeSeven"); } set { Set("RechargeSeven", value); } }

	/// <summary>
	/// The keys are deleted rather than set to notRead, so the default in Get takes over.
	/// </summary>
	public static void CleanData()
	{
		foreach (string key in keys)
		{
			PlayerPrefs.DeleteKey("DataRed_" + key);
		}
	}

	static int Get(string key)
	{
		// The default makes a missing or just-deleted key count as notRead.
		return PlayerPrefs.GetInt("DataRed_" + key, (int)EnumDataRed.notRead);
	}

	static void Set(string key, int value)
	{
		PlayerPrefs.SetInt("DataRed_" + key, value);
	}
}
