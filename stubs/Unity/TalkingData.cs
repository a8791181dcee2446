// Stand-in for the TalkingData game analytics SDK (TalkingDataGA, TDGAItem, TDGAVirtualCurrency, TDGAAccount): calls are accepted and dropped.

public static class TalkingDataGA
{
	public static void OnEnd()
	{
	}
}

public static class TDGAItem
{
	public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
	{
	}

	public static void OnUse(string item, int itemNumber)
	{
	}
}

public static class TDGAVirtualCurrency
{
	public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
	{
	}

	public static void OnReward(double virtualCurrencyAmount, string reason)
	{
	}
}

public class TDGAAccount
{
	public void SetLevel(int level)
	{
	}
}
