using System;
using UnityEngine;

/// <summary>
/// Base of the HUD's submenus. A submenu sits on the HUD's own object, beside InGameGUIController,
/// and shows and hides its panel, targetParent. Showing fills the panel again from the game data.
/// </summary>
public class SubMenuBase : MonoBehaviour
{
	public InGameGUIController parentScript;

	public GameObject targetParent;

	protected float lastClickTime;

	private Vector3 startPosition;

	public virtual void Init()
	{
		StoreStartPosition();
		parentScript = GetComponent<InGameGUIController>();
		LocalizeNeededSubMenuElements();
	}

	/// <summary>
	/// The panel comes back to this position each time it is shown, wherever it was moved since.
	/// </summary>
	public void StoreStartPosition()
	{
		startPosition = targetParent.transform.localPosition;
	}

	public virtual void ShowSubMenu(bool withAnimation)
	{
		targetParent.transform.localPosition = startPosition;
		targetParent.SetActive(true);
		PopulateSubMenu();
	}

	public virtual void HideSubMenu(bool withAnimation)
	{
		targetParent.SetActive(false);
	}

	public void ForcePopulateSubMenu()
	{
		PopulateSubMenu();
	}

	protected virtual void PopulateSubMenu()
	{
	}

	protected virtual void LocalizeNeededSubMenuElements()
	{
	}

	/// <summary>
	/// The close buttons: a tap too soon after the previous one is ignored.
	/// </summary>
	protected void CloseTo(InGameGUIController.InGameGUIState state)
	{
		if (GUIHelper.IsGoodClickTimeFor(ref lastClickTime))
		{
			parentScript.ChangeStateTo(state, true);
		}
	}

	/// <summary>
	/// The label counts down to endTime; its updater is added once and later only gets the new end.
	/// </summary>
	protected static void SetEndTime(UILabel label, DateTime endTime)
	{
		LabelTimeUpdater updater = label.GetComponent<LabelTimeUpdater>();
		if (updater == null)
		{
			label.gameObject.AddComponent<LabelTimeUpdater>().Init(endTime, false);
		}
		else
		{
			updater.SetNewEndTime(endTime, false);
		}
	}

	/// <summary>
	/// What the price lacks is offered for medals, as for a building; once paid, retry does the job.
	/// </summary>
	protected void OfferLackingForMedals(GameResource price, CallAfterPositiveButton retry)
	{
		GameResource lacking = GVar.Instance.user.HowMuchMoreIsNeededFor(price);
		int medals = Functions.CalculateResourcesToMedals(lacking.amount);
		parentScript.ShowFinishWithMedalsPopup(true);
		if (price.type == GameResource.ResourceType.Coins)
		{
			parentScript.finishWithMedalsPopup.SetNotEnoughCoins(lacking.amount, medals);
		}
		else
		{
			parentScript.finishWithMedalsPopup.SetNotEnoughSupplies(lacking.amount, medals);
		}
		parentScript.finishWithMedalsPopup.SetPayThenCallbackAction(lacking, retry);
	}

	protected static string BuildingTitle(BuildingBase building, int level)
	{
		return LocalizationHelper.GetLocalizedBuildingType(building.buildingType) + " " + TextManager.GetText("LEVEL_CAPITAL") + level;
	}

	/// <summary>
	/// Freshly generated daily missions count as seen once a menu shows them. Returns completed/total.
	/// </summary>
	protected static string DailyMissionsProgress(InGameGUIController hud)
	{
		User user = GVar.Instance.user;
		if (user.currentDailyMissionTasks == null)
		{
			return string.Empty;
		}
		if (user.currentDailyMissionState == DailyMissionsState.MissionsGenerated)
		{
			user.SetNewDailyMissionsStarted();
			hud.CheckAndUpdateDailyMissionsBadge();
		}
		int completed = user.currentDailyMissionTasks.FindAll(task => task.IsTaskCompleted()).Count;
		return completed + "/" + user.currentDailyMissionTasks.Count;
	}
}
