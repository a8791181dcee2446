using UnityEngine;

/// <summary>
/// The shop: the building pages (Main) and the medal packs (Treasure), one page shown at a time.
/// </summary>
public class ShopSubMenu : SubMenuBase
{
	public enum ShopCategories
	{
		Main,
		Treasure
	}

	/// <summary>
	/// One page per category, in the enum's order.
	/// </summary>
	public GameObject[] categoryParents;

	public UILabel medalsLabel;

	private ShopCategories currentCategory;

	protected override void PopulateSubMenu()
	{
		SwapToCategory(ShopCategories.Main);
	}

	public void SwapToCategory(ShopCategories category)
	{
		currentCategory = category;
		for (int i = 0; i < categoryParents.Length; i++)
		{
			categoryParents[i].SetActive(i == (int)category);
		}
		medalsLabel.text = StringHelper.GetSpaceToResourceAmount(GVar.Instance.user.medals);
	}

	/// <summary>
	/// The HUD's shop button.
	/// </summary>
	public void ShopButtonClicked()
	{
		if (GUIHelper.IsGoodClickTimeFor(ref parentScript.mainHudLastClickTime))
		{
			parentScript.PressCancelIfOkAndCancelIsOpen();
			parentScript.ChangeStateTo(InGameGUIController.InGameGUIState.Shop, true);
		}
	}

	/// <summary>
	/// A building of the Main page, its button named after its Base.BuildingType: the shop closes and
	/// the new building stands on the free place nearest the middle of the map, for the HUD's Ok
	/// (OkButtonClicked) or Cancel button.
	/// </summary>
	public void BuildingButtonClicked(GameObject caller)
	{
		Base.BuildingType type = (Base.BuildingType)System.Enum.Parse(typeof(Base.BuildingType), caller.name);
		int size = GVar.Instance.GetBuildingSize(type);
		Vector2i middle = new Vector2i(BaseMap.mapSize / 2, BaseMap.mapSize / 2);
		Vector2i position = GVar.Instance.playerMap.GetCurrentMap().FindNearestSuitablePositionOfLocation(middle, size);
		parentScript.ChangeStateTo(InGameGUIController.InGameGUIState.Basic, true);
		ControllerHelper.touchClicker.SetupNewBuildingToPosition(ControllerHelper.resourceGUI.GetPrefabByType(type), size, type, Positioner.GetWorldCoordinateFromMapPosition(position));
	}

	/// <summary>
	/// A product of the Treasure page, a medal pack or a speed-up, its button named after the
	/// product (GVar.Products): the purchase goes through IAPAgent.
	/// </summary>
	public void ProductButtonClicked(GameObject caller)
	{
		IAPAgent.StartPurchase(caller.name);
	}

	/// <summary>
	/// Back goes from a category page to the main page, and from there out of the shop.
	/// </summary>
	public void HandleAndroidBackButton()
	{
		if (currentCategory != ShopCategories.Main)
		{
			SwapToCategory(ShopCategories.Main);
		}
		else
		{
			CloseTo(InGameGUIController.InGameGUIState.Basic);
		}
	}
}
