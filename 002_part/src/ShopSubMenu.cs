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
