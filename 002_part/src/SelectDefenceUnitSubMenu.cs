/// <summary>
/// Picks the units that defend from the reserve building chosen in the context menu.
/// </summary>
public class SelectDefenceUnitSubMenu : SubMenuBase
{
	public UILabel titleLabel;

	public void DoSelectDefenceUnitAction(BuildingBase building)
	{
		titleLabel.text = BuildingTitle(building, building.level);
	}

	public void SelectDefenceUnitCloseButtonClicked()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
