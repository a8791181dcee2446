using System;
using UnityEngine;

/// <summary>
/// Counts a duration down on its UILabel (game clock): either the time left between a prefix and a
/// suffix, or the medals it costs to finish now.
/// </summary>
public class SimpleTimer : MonoBehaviour
{
	private UILabel label;
	private DateTime endTime;
	private string prefix;
	private string suffix;
	private bool showMedals;

	public void InitToDuration(TimeSpan duration, string newPrefix, string newSuffix)
	{
		label = GetComponent<UILabel>();
		ReinitToDuration(duration, newPrefix, newSuffix);
	}

	public void ReinitToDuration(TimeSpan duration, string newPrefix, string newSuffix)
	{
		prefix = newPrefix;
		suffix = newSuffix;
		Restart(duration, false);
	}

	public void InitToFinishNowDurationWithMedals(TimeSpan duration)
	{
		label = GetComponent<UILabel>();
		ReinitToFinishNowDurationWithMedals(duration);
	}

	public void ReinitToFinishNowDurationWithMedals(TimeSpan duration)
	{
		Restart(duration, true);
	}

	private void Restart(TimeSpan duration, bool withMedals)
	{
		endTime = GVar.Instance.timestamp + duration;
		showMedals = withMedals;
		Update();
	}

	private void Update()
	{
		TimeSpan timeLeft = endTime - GVar.Instance.timestamp;
		if (timeLeft < TimeSpan.Zero)
		{
			timeLeft = TimeSpan.Zero;
		}
		label.text = showMedals
			? StringHelper.GetSpaceToResourceAmount(GVar.Instance.ConvertTimeToMedals(timeLeft)) + StringHelper.medalsTag
			: prefix + TimerHandler.GetStringFromTimeSpan(timeLeft, TimerHandler.DateString.TwoLargestUnits) + suffix;
	}
}
