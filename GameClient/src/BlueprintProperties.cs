// A row of the blueprint bonus table. The per-level arrays start at level 1.
public class BlueprintProperties
{
	BlueprintType costType;
	int price;
	int durationHours;
	int[] increaseValues;
	int[] researchCenterLevels;
	GameResource[] upgradeCosts;

	public BlueprintProperties(BlueprintType costType, int price, int durationHours, int[] increaseValues, int[] researchCenterLevels, GameResource[] upgradeCosts)
	{
		this.costType = costType;
		this.price = price;
		this.durationHours = durationHours;
		this.increaseValues = increaseValues;
		this.researchCenterLevels = researchCenterLevels;
		this.upgradeCosts = upgradeCosts;
	}

	public BlueprintType GetCostType()
	{
		return costType;
	}

	// blueprints of the cost type that one activation takes
	public int GetPrice()
	{
		return price;
	}

	public int GetDurationInHours()
	{
		return durationHours;
	}

	public byte GetMaxLevel()
	{
		return (byte)increaseValues.Length;
	}

	public int GetIncreaseValue(int level)
	{
		return increaseValues[level - 1];
	}

	public int GetResearchCenterLevelRequirement(int level)
	{
		return researchCenterLevels[level - 1];
	}

	public GameResource GetUpgradeCost(byte level)
	{
		return upgradeCosts[level - 1];
	}
}
