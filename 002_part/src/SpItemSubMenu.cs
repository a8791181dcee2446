/// <summary>
/// The speed-up items the player has for one job: finishing a build, upgrade or destruction
/// (build speed items), or boosting an oil well (coin speed) or a supply factory (supply speed).
/// The finish-with-medals and boost buttons of the panel call the HUD (FinishBuildNow,
/// FinishUpgradeNow, FinishDestructNow, GoldBoost, SteelBoost).
/// </summary>
public class SpItemSubMenu : SubMenuBase
{
	public enum SpItemType
	{
		BuildTime,
		UpgradeTime,
		DestructTime,
		GoldUp,
		SteelUp
	}

	/// <summary>
	/// How many the player has of each item of the kind, shortest first.
	/// </summary>
	public UILabel[] itemAmountLabels;

	private static readonly BagManager.BagItemType[] buildSpeedItems = { BagManager.BagItemType.BuildSpeed_5m, BagManager.BagItemType.BuildSpeed_30m, BagManager.BagItemType.BuildSpeed_1h, BagManager.BagItemType.BuildSpeed_1d };

	private static readonly BagManager.BagItemType[] coinSpeedItems = { BagManager.BagItemType.CoinsSpeed_1h_2, BagManager.BagItemType.CoinsSpeed_2h_2, BagManager.BagItemType.CoinsSpeed_6h_2, BagManager.BagItemType.CoinsSpeed_1d_2 };

	private static readonly BagManager.BagItemType[] supplySpeedItems = { BagManager.BagItemType.SupplieSpeed_1h_2, BagManager.BagItemType.SupplieSpeed_2h_2, BagManager.BagItemType.SupplieSpeed_6h_2, BagManager.BagItemType.SupplieSpeed_1d_2 };

	private SpItemType itemType;

	public override void Init()
	{
		base.Init();
		targetParent.SetActive(false);
	}

	public void setItemType(SpItemType type)
	{
		itemType = type;
	}

	public void Popup()
	{
		parentScript.ChangeStateTo(InGameGUIController.InGameGUIState.SpItemUse, true);
	}

	protected override void PopulateSubMenu()
	{
		BagManager.BagItemType[] items = itemType == SpItemType.GoldUp ? coinSpeedItems : itemType == SpItemType.SteelUp ? supplySpeedItems : buildSpeedItems;
		for (int i = 0; i < itemAmountLabels.Length && i < items.Length; i++)
		{
			itemAmountLabels[i].text = GVar.Instance.user.GetBagItemAmount(items[i]).ToString();
		}
	}

	public void SpItemCloseButtonClicked()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
