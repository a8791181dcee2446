using UnityEngine;

/// <summary>
/// The purchase flow. A purchase asks the game server first; once it answers that purchase
/// validation is up, the phone's pay SDK takes the payment (PaySDK.Pay). The product is credited
/// only when the game server reports that it validated the payment; a refused, failed or
/// cancelled purchase credits nothing.
/// </summary>
public static class IAPAgent
{
	public static bool isSpecialOfferPurchase = false;
	public static bool shouldWeShowPurchaseSuccessDialog = false;
	public static bool shouldWeUpdateVip = false;
	
	// The product being bought, null while no purchase is happening.
	private static string currentProduct = null;
	
	public static void PurchaseVip()
	{
		StartPurchase(PaySDK.GetVipID());
	}
	
	public static void PurchaseVip2()
	{
		StartPurchase(PaySDK.GetVip2ID());
	}
	
	public static void PurchaseRookie()
	{
		StartPurchase(PaySDK.GetRookieID());
	}
	
	public static void PurchaseChariot()
	{
		StartPurchase(PaySDK.GetChariotID());
	}
	
	public static bool IsPurchaseHappening()
	{
		return currentProduct != null;
	}
	
	/// <summary>
	/// The server answers "IapServerAvailable" or "IapServerNotAvailable".
	/// </summary>
	public static void StartPurchase(string product)
	{
		if (currentProduct != null)
			return;
		currentProduct = product;
		NetClient.SendCommand("CheckIapServer");
	}
	
	public static void StartPurchaseAfterServerOk()
	{
		if (currentProduct != null)
			PaySDK.Pay(currentProduct);
	}
	
	public static void DontStartPurchaseAfterServerFail()
	{
		Debug.Log("Purchase validation is not available, purchase not started: " + currentProduct);
		EndPurchase();
	}
	
	public static void PurchaseFail(string channel, int reason)
	{
		Debug.Log("Purchase failed: " + currentProduct + " channel: " + channel + " reason: " + reason);
		EndPurchase();
	}
	
	/// <summary>
	/// The app is back from the pay SDK's screen (PaySDK.onPauseByAndroid set the flag).
	/// </summary>
	public static void ResetNetclientWaiting()
	{
		NetClient.waitingForInAppPurchase = false;
	}
	
	public static void OurServerValidationFailed(string itemID, bool verificationServerConnectionFailed)
	{
		Debug.Log("Server did not validate the purchase of " + itemID + (verificationServerConnectionFailed ? " (no connection to the verification server)" : string.Empty));
		EndPurchase();
	}
	
	/// <summary>
	/// The server validated a stored receipt (PaySDK's "PayList").
	/// </summary>
	public static void OurServerValidationSuccess(InAppPurchaseAndroid purchase)
	{
		GVar.Instance.AddMedalsToPlayer(purchase.itemID, purchase.isSpecialOfferPurchase);
		EndPurchase();
	}
	
	/// <summary>
	/// The server validated a payment that the pay platform reported to it directly.
	/// </summary>
	public static void OurServerValidationSuccessNew(InAppPurchaseAndroid purchase)
	{
		OurServerValidationSuccess(purchase);
	}
	
	private static void EndPurchase()
	{
		currentProduct = null;
		isSpecialOfferPurchase = false;
	}
}
