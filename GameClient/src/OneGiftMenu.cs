/// <summary>
/// The one-time gift pack offer with its price.
/// </summary>
public class OneGiftMenu : SubMenuBase
{
	public UILabel priceLabel;

	protected override void PopulateSubMenu()
	{
		priceLabel.text = PaySDK.GetProductPrice(PaySDK.GetOneGiftID()).ToString();
	}

	public void OneGiftBuy()
	{
		IAPAgent.StartPurchase(PaySDK.GetOneGiftID());
	}

	public void OneGiftClose()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
