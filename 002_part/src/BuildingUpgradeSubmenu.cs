/// <summary>
/// The upgrade of the building picked in the context menu: from its level to the next.
/// </summary>
public class BuildingUpgradeSubmenu : SubMenuBase
{
	public UILabel titleLabel;

	public UILabel levelLabel;

	public void DoUpgradeButtonAction(BuildingBase building, Base.BuildingType buildingType, int level)
	{
		titleLabel.text = BuildingTitle(building, level);
		levelLabel.text = level + " -> " + (level + 1) + " / " + GVar.Instance.GetBuildingMaxLevel(buildingType);
	}

	public void CloseBuildingUpgrade()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
