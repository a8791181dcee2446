/// <summary>
/// Unit training in the building picked in the context menu, with the free unit slots.
/// </summary>
public class TrainSubMenu : SubMenuBase
{
	public UILabel titleLabel;

	public UILabel freeSlotsLabel;

	private BuildingBase trainingBuilding;

	public void UpdateTrainingMenuItems(BuildingBase building, bool populateNow)
	{
		trainingBuilding = building;
		if (populateNow)
		{
			PopulateSubMenu();
		}
	}

	protected override void PopulateSubMenu()
	{
		// The HUD shows the menu before it names the building.
		if (trainingBuilding != null)
		{
			titleLabel.text = BuildingTitle(trainingBuilding, trainingBuilding.level);
		}
		freeSlotsLabel.text = GVar.Instance.playerBase.GetAmountOfEmptySlots().ToString();
	}

	public void TrainCloseButtonClicked()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
