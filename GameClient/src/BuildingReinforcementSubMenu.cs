/// <summary>
/// Armour reinforcement of the building picked in the context menu.
/// </summary>
public class BuildingReinforcementSubMenu : SubMenuBase
{
	public UILabel titleLabel;

	public UILabel armourLevelLabel;

	public void DoReinforceButtonAction(BuildingBase building)
	{
		titleLabel.text = BuildingTitle(building, building.level);
		armourLevelLabel.text = building.armourLevel.ToString();
	}

	public void CloseBuildingReinforceButtonClicked()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
