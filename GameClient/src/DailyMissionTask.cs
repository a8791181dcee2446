using System;

// One of the day's missions: the server counts the progress, the target comes from the daily
// missions table for the HQ level the mission was made for.
[Serializable]
public class DailyMissionTask
{
	public DailyMissionType type;
	public int hqLevel;
	public int counter;
	public bool isClaimed;

	public DailyMissionTask(DailyMissionType type, int hqLevel, int counter)
	{
		this.type = type;
		this.hqLevel = hqLevel;
		this.counter = counter;
	}

	public int GetTarget()
	{
		int[] targets = GVar.Instance.dailyMissionTargets[type];
		return targets[Math.Min(Math.Max(hqLevel, 1), targets.Length) - 1];
	}

	public bool IsTaskCompleted()
	{
		return counter >= GetTarget();
	}

	public bool IsTaskClaimed()
	{
		return isClaimed;
	}
}
