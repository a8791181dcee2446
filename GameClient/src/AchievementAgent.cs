using System.Collections.Generic;

// Counts the user's achievements up and levels them with the achievement table (targets per level).
// User.achievementLevel is the level being worked on and stays at the last level once that is
// reached; User.achievementLevelClaimed is how many levels the player has claimed.
public class AchievementAgent
{
	AchievementCompletedHandler completedListers;

	public void AddCompletedLister(AchievementCompletedHandler handler)
	{
		completedListers += handler;
	}

	public void RemoveCompletedLister(AchievementCompletedHandler handler)
	{
		completedListers -= handler;
	}

	public void AddOneToAchievement(AchievementType type)
	{
		AddXToAchievement(type, 1);
	}

	public void AddXToAchievement(AchievementType type, int amount)
	{
		User user = GVar.Instance.user;
		int i = (int)type;
		SetCounter(type, ref user.achievementCounter[i], ref user.achievementLevel[i], user.achievementCounter[i] + amount);
	}

	// The counter of the player level achievement is the player's XP level.
	public void SetXpLevelAchievement(ref int counter, ref byte level, int xpLevel)
	{
		SetCounter(AchievementType.PlayerLevel, ref counter, ref level, xpLevel);
	}

	public int CountUnclaimedAchievements()
	{
		int count = 0;
		foreach (AchievementType type in GVar.Instance.achievementTargets.Keys)
		{
			if (IsClaimable(type))
			{
				count++;
			}
		}
		return count;
	}

	public bool IsClaimable(AchievementType type)
	{
		User user = GVar.Instance.user;
		int i = (int)type;
		return CompletedLevels(GVar.Instance.achievementTargets[type], user.achievementCounter[i], user.achievementLevel[i]) > user.achievementLevelClaimed[i];
	}

	// Claims the next completed level; the listeners count the unclaimed ones again.
	public void ClaimAchievement(AchievementType type)
	{
		if (IsClaimable(type))
		{
			GVar.Instance.user.achievementLevelClaimed[(int)type]++;
			if (completedListers != null)
			{
				completedListers();
			}
		}
	}

	void SetCounter(AchievementType type, ref int counter, ref byte level, int value)
	{
		int[] targets = GVar.Instance.achievementTargets[type];
		int completedBefore = CompletedLevels(targets, counter, level);
		counter = value;
		while (level < targets.Length && counter >= targets[level - 1])
		{
			level++;
		}
		if (CompletedLevels(targets, counter, level) > completedBefore && completedListers != null)
		{
			completedListers();
		}
	}

	static int CompletedLevels(int[] targets, int counter, byte level)
	{
		return counter >= targets[level - 1] ? level : level - 1;
	}
}
