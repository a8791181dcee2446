using UnityEngine;

/// <summary>
/// Daily tasks, guide and achievements as the pages "1", "2" and "3" of one menu.
/// </summary>
public class MissionsCombineSubMenu : SubMenuBase
{
	public GameObject[] pages;

	public UILabel dailyTasksLabel;

	public UILabel achievementsLabel;

	public UILabel guideTitleLabel;

	public UILabel guideInfoLabel;

	public UILabel guideProgressLabel;

	public GameObject guideClaimButton;

	private int currentPage;

	public void SetDefaultState(string page)
	{
		currentPage = int.Parse(page) - 1;
	}

	protected override void LocalizeNeededSubMenuElements()
	{
		guideClaimButton.transform.Find("Label").GetComponent<UILabel>().text = TextManager.GetText("BUTTON_ACHIEVEMENT");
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
		ShowGuide();
	}

	// The current main task, its progress and, once it is complete, its claim.
	private void ShowGuide()
	{
		TaskManager.MainTask task = TaskManager.taskList[(TaskManager.taskStep)GVar.Instance.user.mCurStep];
		guideTitleLabel.text = task.taskTitle;
		guideInfoLabel.text = task.taskInfo;
		guideProgressLabel.text = TaskManager.GetCurNum() + "/" + task.target;
		guideClaimButton.SetActive(CanClaimTask());
	}

	// Finish, the entry after the last step, has nothing to claim.
	private static bool CanClaimTask()
	{
		return GVar.Instance.user.mCurStep < (int)TaskManager.taskStep.Finish && TaskManager.CheckTaskIsComplete();
	}

	public void ClaimTaskButtonClicked()
	{
		if (CanClaimTask())
		{
			GVar.Instance.user.UpdateTaskStep();
			ShowGuide();
		}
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
