using System;

// One blueprint boost of the user: its level, and when its last activation started and for how long.
[Serializable]
public class BlueprintBoost
{
	public BlueprintBonusType bonusType;
	public BlueprintType costType;
	public DateTime startTime;
	public int lengthHours;
	public int bonusFactor;
	public byte currentLevel = 1;

	public BlueprintBoost(BlueprintBonusType bonusType, BlueprintType costType, DateTime startTime, int lengthHours, int bonusFactor)
	{
		this.bonusType = bonusType;
		this.costType = costType;
		this.startTime = startTime;
		this.lengthHours = lengthHours;
		this.bonusFactor = bonusFactor;
	}
}
