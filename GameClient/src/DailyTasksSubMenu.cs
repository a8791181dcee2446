/// <summary>
/// Daily tasks popup: it shows the progress text, and closing it returns to the basic HUD.
/// </summary>
public class DailyTasksSubMenu : SubMenuBase
{
	public UILabel progressLabel;

	protected override void PopulateSubMenu()
	{
		progressLabel.text = DailyMissionsProgress(parentScript);
	}

	public void CloseDailyTasksButtonClicked()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
