/// <summary>
/// The info page of the building picked in the context menu.
/// </summary>
public class InfoBuildingSubMenu : SubMenuBase
{
	public UILabel titleLabel;

	public UILabel maxLevelLabel;

	public void DoInfoButtonAction(BuildingBase building, int level)
	{
		titleLabel.text = BuildingTitle(building, level);
		maxLevelLabel.text = GVar.Instance.GetBuildingMaxLevel(building.buildingType).ToString();
	}

	public void CloseBuildingInfo()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
