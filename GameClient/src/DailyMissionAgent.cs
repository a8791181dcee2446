/*
 * Builds the day's missions from the types that have daily mission targets; if fewer than three
 * such types exist, the list is shorter.
 */
using System.Collections.Generic;

public class DailyMissionAgent
{
	const int tasksPerDay = 3;

	// Picks tasksPerDay different mission types at random, each at no progress.
	public List<DailyMissionTask> GenerateDailyTasks(int hqLevel)
	{
		List<DailyMissionType> types = new List<DailyMissionType>(GVar.Instance.dailyMissionTargets.Keys);
		List<DailyMissionTask> tasks = new List<DailyMissionTask>();
		while (tasks.Count < tasksPerDay && types.Count > 0)
		{
			// The integer Range excludes its upper bound, so i is always a valid index into types.
			int i = UnityEngine.Random.Range(0, types.Count);
			tasks.Add(new DailyMissionTask(types[i], hqLevel, 0));
			types.RemoveAt(i);
		}
		return tasks;
	}
}
