/// <summary>
/// Shows how many achievements can be claimed and refreshes that count on open and on each
/// completion event. Each populate registers the handler once more, and clearDelegate removes one
/// registration.
/// </summary>
public class AchievementsSubMenu : SubMenuBase
{
	public UILabel unclaimedLabel;

	protected override void PopulateSubMenu()
	{
		AchievementCompleted();
		// Achievements completed while the menu is open update it at once.
		GVar.Instance.achievementAgent.AddCompletedLister(AchievementCompleted);
	}

	private void AchievementCompleted()
	{
		unclaimedLabel.text = GVar.Instance.achievementAgent.CountUnclaimedAchievements().ToString();
	}

	public void clearDelegate()
	{
		GVar.Instance.achievementAgent.RemoveCompletedLister(AchievementCompleted);
	}

	public void CloseAchievementsButtonClicked()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
