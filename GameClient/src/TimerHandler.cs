using System;
using UnityEngine;

/// <summary>
/// The countdown label over a building that is being built, upgraded, trained in or developed in,
/// or over a destroyable being cleared. It follows its target, shows the time left, and removes
/// itself once the work is over.
/// </summary>
public class TimerHandler : MonoBehaviour
{
	public enum TimerMode
	{
		Build,
		Upgrade,
		Training,
		Develop,
		Destruct
	}

	public enum DateString
	{
		// Hours, minutes and seconds: 26:03:09.
		TimeHMS,
		// The two largest units with their abbreviations: 1d 2h, 3m 9s.
		TwoLargestUnits
	}

	private UILabel timerLabel;
	private Transform target;
	private Vector3 offset;
	private BuildingBase building;
	private DestroyableBase destroyable;
	private TimerMode timerMode;

	public void InitTimerHandler(Transform newTarget, BuildingBase bb, TimerMode mode, bool isFromLevelStart)
	{
		building = bb;
		timerMode = mode;
		Init(newTarget, Vector3.zero, isFromLevelStart);
	}

	public void InitDestruct(Transform newTarget, DestroyableBase db, Vector3 newOffset, bool isFromLevelStart)
	{
		destroyable = db;
		timerMode = TimerMode.Destruct;
		Init(newTarget, newOffset, isFromLevelStart);
	}

	private void Init(Transform newTarget, Vector3 newOffset, bool isFromLevelStart)
	{
		target = newTarget;
		offset = newOffset;
		timerLabel = transform.Find("Timer").GetComponent<UILabel>();
		transform.position = target.position + offset;
		// A timer the player has just started pops up; the ones of a freshly loaded base are simply there.
		if (!isFromLevelStart)
		{
			Vector3 scale = transform.localScale;
			transform.localScale = Vector3.zero;
			iTween.ScaleTo(gameObject, iTween.Hash("scale", scale, "time", 0.3f));
		}
		UpdateTimer();
	}

	private void Update()
	{
		if (building != null || destroyable != null)
		{
			UpdateTimer();
		}
	}

	private void UpdateTimer()
	{
		TimeSpan timeLeft;
		if (!IsWorkGoingOn(out timeLeft))
		{
			int id = building != null ? building.id : destroyable.id;
			DestroyTimerHandler();
			ControllerHelper.inGameGUIController.RecheckBuildingTextPositionIfNeeded(id);
			return;
		}
		if (target != null)
		{
			transform.position = target.position + offset;
		}
		timerLabel.text = GetStringFromTimeSpan(timeLeft, DateString.TwoLargestUnits);
	}

	private bool IsWorkGoingOn(out TimeSpan timeLeft)
	{
		timeLeft = TimeSpan.Zero;
		switch (timerMode)
		{
		case TimerMode.Build:
			timeLeft = building.GetBuildTimeRemaining();
			return building.IsBuildingUnderWork();
		case TimerMode.Upgrade:
			timeLeft = building.GetUpgradeTimeRemaining();
			return building.IsUpgradeUnderWork();
		case TimerMode.Destruct:
			timeLeft = destroyable.GetDestructTimeRemaining();
			return destroyable.IsDestructionUnderWork();
		}
		// Training and development end with the building's last scheduled event of that kind.
		GameEventType eventType = timerMode == TimerMode.Training ? GameEventType.Training : GameEventType.Development;
		DateTime end = DateTime.MinValue;
		foreach (GameEvent gameEvent in GVar.Instance.GetCurrentBase().gameEventSystem.eventList)
		{
			if (gameEvent.eventType == eventType && gameEvent.buildingId == building.id && gameEvent.completionTime > end)
			{
				end = gameEvent.completionTime;
			}
		}
		timeLeft = end - GVar.Instance.timestamp;
		return end > GVar.Instance.timestamp;
	}

	/// <summary>
	/// Detaches the timer from the building whose upgrade is being cancelled, so the cancel does not
	/// count as a finished upgrade here.
	/// </summary>
	public void ResetUpgradeBuilding()
	{
		building = null;
		timerLabel.text = string.Empty;
	}

	public void DestroyTimerHandler()
	{
		building = null;
		destroyable = null;
		Destroy(gameObject);
	}

	public void HideForMapEditor()
	{
		gameObject.SetActive(false);
	}

	public void ShowForMapEditor()
	{
		gameObject.SetActive(true);
	}

	public static string GetStringFromTimeSpan(TimeSpan timeSpan, DateString dateString)
	{
		if (timeSpan < TimeSpan.Zero)
		{
			timeSpan = TimeSpan.Zero;
		}
		if (dateString == DateString.TimeHMS)
		{
			return string.Format("{0:00}:{1:00}:{2:00}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
		}
		int[] amounts = { timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds };
		string[] keys = { "DAY_ABBREVIATION", "HOUR_ABBREVIATION", "MINUTE_ABBREVIATION", "SECOND_ABBREVIATION" };
		int first = 0;
		while (first < 3 && amounts[first] == 0)
		{
			first++;
		}
		string text = amounts[first] + TextManager.GetText(keys[first]);
		if (first < 3)
		{
			text += " " + amounts[first + 1] + TextManager.GetText(keys[first + 1]);
		}
		return text;
	}
}
