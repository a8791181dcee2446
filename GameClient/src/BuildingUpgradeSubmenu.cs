/// <summary>
/// The upgrade of the building picked in the context menu: from its level to the next.
/// </summary>
public class BuildingUpgradeSubmenu : SubMenuBase
{
	public UILabel titleLabel;

	public UILabel levelLabel;

	private BuildingBase building;

	public void DoUpgradeButtonAction(BuildingBase building, Base.BuildingType buildingType, int level)
	{
		this.building = building;
		titleLabel.text = BuildingTitle(building, level);
		levelLabel.text = level + " -> " + (level + 1) + " / " + GVar.Instance.GetBuildingMaxLevel(buildingType);
	}

	/// <summary>
	/// The upgrade button: the upgrade starts, with its timer over the building, or the HUD says what
	/// is missing.
	/// </summary>
	public void UpgradeButtonClicked()
	{
		if (!GUIHelper.IsGoodClickTimeFor(ref lastClickTime))
		{
			return;
		}
		ActionResult result = building.StartUpgrade();
		if (result != ActionResult.Success)
		{
			parentScript.ShowRedNotificationText(result);
			return;
		}
		parentScript.ChangeStateTo(InGameGUIController.InGameGUIState.Basic, true);
		if (building.IsUpgradeUnderWork())
		{
			parentScript.SetupTimerToBuilding(ControllerHelper.touchClicker.GetBuildingGuiTargetWithId(building.id), building, TimerHandler.TimerMode.Upgrade, false);
		}
	}

	public void CloseBuildingUpgrade()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
