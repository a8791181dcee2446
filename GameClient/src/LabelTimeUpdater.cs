using System;
using UnityEngine;

/// <summary>
/// Keeps its UILabel showing the time left until an end time of the game clock
/// (GVar.Instance.timestamp). With clearWhenOver the label is emptied once the time is up; otherwise
/// it shows zero.
/// </summary>
public class LabelTimeUpdater : MonoBehaviour
{
	private UILabel label;
	private DateTime endTime;
	private bool clearWhenOver;

	public void Init(DateTime newEndTime, bool newClearWhenOver)
	{
		label = GetComponent<UILabel>();
		SetNewEndTime(newEndTime, newClearWhenOver);
	}

	public void SetNewEndTime(DateTime newEndTime, bool newClearWhenOver)
	{
		endTime = newEndTime;
		clearWhenOver = newClearWhenOver;
		Update();
	}

	private void Update()
	{
		TimeSpan timeLeft = endTime - GVar.Instance.timestamp;
		label.text = clearWhenOver && timeLeft <= TimeSpan.Zero ? string.Empty : TimerHandler.GetStringFromTimeSpan(timeLeft, TimerHandler.DateString.TwoLargestUnits);
	}
}
