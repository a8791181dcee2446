using UnityEngine;

/// <summary>
/// Daily tasks, guide and achievements as the pages "1", "2" and "3" of one menu.
/// </summary>
public class MissionsCombineSubMenu : SubMenuBase
{
	public GameObject[] pages;

	public UILabel dailyTasksLabel;

	public UILabel achievementsLabel;

	private int currentPage;

	public void SetDefaultState(string page)
	{
		currentPage = int.Parse(page) - 1;
	}

	protected override void PopulateSubMenu()
	{
		for (int i = 0; i < pages.Length; i++)
		{
			pages[i].SetActive(i == currentPage);
		}
		dailyTasksLabel.text = DailyMissionsProgress(parentScript);
		AchievementCompleted();
		GVar.Instance.achievementAgent.AddCompletedLister(AchievementCompleted);
	}

	private void AchievementCompleted()
	{
		achievementsLabel.text = GVar.Instance.achievementAgent.CountUnclaimedAchievements().ToString();
	}

	public void clearDelegate()
	{
		GVar.Instance.achievementAgent.RemoveCompletedLister(AchievementCompleted);
	}

	public void CloseMissionsCombineButtonClicked()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
