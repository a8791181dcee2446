using UnityEngine;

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

	private BagManager.BagItemType[] Items()
	{
		return itemType == SpItemType.GoldUp ? coinSpeedItems : itemType == SpItemType.SteelUp ? supplySpeedItems : buildSpeedItems;
	}

	protected override void PopulateSubMenu()
	{
		BagManager.BagItemType[] items = Items();
		for (int i = 0; i < itemAmountLabels.Length && i < items.Length; i++)
		{
			itemAmountLabels[i].text = GVar.Instance.user.GetBagItemAmount(items[i]).ToString();
		}
	}

	/// <summary>
	/// A tap on an item ("Item 1".."Item 4", as itemAmountLabels): one of it from the bag goes to the
	/// building (or, for a destruction, the destroyable) the context menu was opened on.
	/// </summary>
	public void SpItemUseClicked(GameObject caller)
	{
		BagManager.BagItemType type = Items()[int.Parse(caller.name.Substring(5)) - 1];
		if (GVar.Instance.user.GetBagItemAmount(type) <= 0)
		{
			return;
		}
		int targetId = itemType == SpItemType.DestructTime ? ControllerHelper.touchClicker.GetLastClickedDestroyable().id : ControllerHelper.touchClicker.GetLastClickedBuilding().id;
		GVar.Instance.user.userBagItem(type, 1, targetId);
		PopulateSubMenu();
	}

	public void SpItemCloseButtonClicked()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
