/// <summary>
/// Game analytics. Events go to the phone's event counter through PaySDK.onEvent as
/// (main id, sub id, value, success flag, details); the player's level goes to TalkingData.
/// </summary>
public static class Statistics
{
	public const string MainID_Pay = "Pay";
	public const string MainID_PayInfo = "PayInfo";
	public const string MainID_PayCancel = "PayCancel";
	public const string MainID_Event = "Event";
	public const string MainID_GetRes = "GetRes";
	public const string MainID_UseRes = "UseRes";
	
	public const string SubID_BagItem = "BagItem";
	public const string SubID_BuyShield = "BuyShield";
	public const string SubID_BuyWithMedals = "BuyWithMedals";
	public const string SubID_CancelBuild = "CancelBuild";
	public const string SubID_ClaimWarRewards = "ClaimWarRewards";
	public const string SubID_MedalVip = "MedalVip";
	public const string SubID_NewBuilding = "NewBuilding";
	public const string SubID_ReceiveAllianceJoinBonus = "ReceiveAllianceJoinBonus";
	public const string SubID_SellDecoration = "SellDecoration";
	public const string SubID_TaskReward = "TaskReward";
	public const string SubID_UpgradeBlueprintBoost = "UpgradeBlueprintBoost";
	public const string SudID_CommondGive = "CommondGive";
	
	public const string Success = "1";
	public const string Failed = "0";
	
	private static TDGAAccount tdAccount;
	
	public static void sendMessage(string mainId, string subId, string value, string flag, string details)
	{
		PaySDK.onEvent(mainId, subId, value, flag, details);
	}
	
	public static void sendSuc(string mainId, string subId, string details)
	{
		sendMessage(mainId, subId, string.Empty, Success, details);
	}
	
	/// <summary>
	/// The TalkingData account of this player, made on first use.
	/// </summary>
	public static TDGAAccount getTdAccount(string accountId)
	{
		if (tdAccount == null)
			tdAccount = new TDGAAccount();
		return tdAccount;
	}
}
