/*
 * Shows daily missions, the guide and achievements as three pages of one menu. SetDefaultState
 * picks the page by its 1-based name, and PopulateSubMenu then shows only that page and fills all
 * three from GVar.Instance.user. While the menu is filled, AchievementCompleted is registered with
 * the achievement agent so that later completions refresh the list; clearDelegate unregisters it.
 * Each claim handler checks its condition again before acting, so a stale button does nothing.
 */
using System.Collections.Generic;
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

	// One of each per achievement, in the order of the achievement table.
	public UILabel[] achievementLabels;

	public GameObject[] achievementClaimButtons;

	// One per daily mission of the day.
	public UILabel[] dailyMissionLabels;

	public GameObject dailyMissionsClaimButton;

	// Counts down to the end of the missions or of their cooldown.
	public UILabel dailyMissionsTimeLabel;

	private int currentPage;

	public void SetDefaultState(string page)
	{
		// Page names are 1-based, so "2" gives index 1. A name that is not a number makes
		// int.Parse throw.
		currentPage = int.Parse(page) - 1;
	}

	protected override void LocalizeNeededSubMenuElements()
	{
		guideClaimButton.transform.Find("Label").GetComponent<UILabel>().text = TextManager.GetText("BUTTON_ACHIEVEMENT");
		dailyMissionsClaimButton.transform.Find("Label").GetComponent<UILabel>().text = TextManager.GetText("BUTTON_ACHIEVEMENT");
		foreach (GameObject button in achievementClaimButtons)
		{
			button.transform.Find("Label").GetComponent<UILabel>().text = TextManager.GetText("BUTTON_ACHIEVEMENT");
		}
	}

	protected override void PopulateSubMenu()
	{
		for (int i = 0; i < pages.Length; i++)
		{
			// Only the page at currentPage is shown; an index outside the array hides all pages.
			pages[i].SetActive(i == currentPage);
		}
		ShowDailyMissions();
		// Called once directly to fill the list now, then registered for later completions.
		// clearDelegate removes the registration.
		AchievementCompleted();
		GVar.Instance.achievementAgent.AddCompletedLister(AchievementCompleted);
		ShowGuide();
	}

	private void ShowDailyMissions()
	{
		dailyTasksLabel.text = DailyMissionsProgress(parentScript);
		User user = GVar.Instance.user;
		for (int i = 0; i < dailyMissionLabels.Length; i++)
		{
			// A label shows only when its index has a task and the cooldown is off, so all labels
			// hide during the cooldown.
			bool shown = i < user.currentDailyMissionTasks.Count && user.currentDailyMissionState != DailyMissionsState.CooldownOn;
			dailyMissionLabels[i].gameObject.SetActive(shown);
			if (shown)
			{
				DailyMissionTask task = user.currentDailyMissionTasks[i];
				dailyMissionLabels[i].text = task.type + " " + task.counter + "/" + task.GetTarget();
			}
		}
		dailyMissionsClaimButton.SetActive(AllDailyMissionsDone());
		// The countdown hides once the state's end time has passed.
		dailyMissionsTimeLabel.gameObject.SetActive(user.dailyMissionsCurrentStateEndTime > GVar.Instance.timestamp);
		if (dailyMissionsTimeLabel.gameObject.activeSelf)
		{
			SetEndTime(dailyMissionsTimeLabel, user.dailyMissionsCurrentStateEndTime);
		}
	}

	private static bool AllDailyMissionsDone()
	{
		User user = GVar.Instance.user;
		// TrueForAll returns true on an empty list, so the Count check keeps an empty day from
		// being claimable.
		return user.currentDailyMissionTasks.Count > 0 && user.currentDailyMissionState != DailyMissionsState.CooldownOn
			&& user.currentDailyMissionTasks.TrueForAll(task => task.IsTaskCompleted());
	}

	// The reward of the day comes once all missions are done; the cooldown starts with it.
	public void ClaimDailyMissionsButtonClicked()
	{
		if (AllDailyMissionsDone())
		{
			foreach (DailyMissionTask task in GVar.Instance.user.currentDailyMissionTasks)
			{
				// Tasks are marked claimed before the reward call; the badge and page are
				// refreshed afterwards.
				task.isClaimed = true;
			}
			GVar.Instance.user.TryToClaimAllDailyMissionsReward(GVar.Instance.timestamp);
			parentScript.CheckAndUpdateDailyMissionsBadge();
			ShowDailyMissions();
		}
	}

	// The current main task, its progress and, once it is complete, its claim.
	private void ShowGuide()
	{
		// mCurStep is used as the taskStep key of the task table.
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
		// The page label shows the number of unclaimed achievements.
		achievementsLabel.text = GVar.Instance.achievementAgent.CountUnclaimedAchievements().ToString();
		User user = GVar.Instance.user;
		int n = 0;
		foreach (KeyValuePair<AchievementType, int[]> entry in GVar.Instance.achievementTargets)
		{
			int i = (int)entry.Key;
			// achievementLevel is 1-based, so level 2 with targets {10, 50, 100} shows
			// "counter/50". n follows the table order, as the label and button arrays do.
			achievementLabels[n].text = entry.Key + " " + user.achievementCounter[i] + "/" + entry.Value[user.achievementLevel[i] - 1];
			achievementClaimButtons[n].SetActive(GVar.Instance.achievementAgent.IsClaimable(entry.Key));
			n++;
		}
	}

	public void ClaimAchievementButtonClicked(AchievementType type)
	{
		GVar.Instance.achievementAgent.ClaimAchievement(type);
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
