using System;

// Its level limits the blueprint boosts. It researches one unit level at a time.
[Serializable]
public class ResearchCenter : BuildingBase
{
	// NONE while no research runs.
	public UnitBase.UnitType researchUnitType = UnitBase.UnitType.NONE;
	public ResearchType researchType;
	public DateTime researchEndTime;

	public bool IsResearchUnderWork()
	{
		return researchUnitType != UnitBase.UnitType.NONE;
	}

	/// <summary>
	/// Pays for the unit's next level of the research and starts it.
	/// </summary>
	public ActionResult StartResearch(UnitLevels levels, ResearchType type)
	{
		int nextLevel = levels.GetLevel(type) + 1;
		if (nextLevel > GVar.Instance.GetUnitResearchMaxLevel(levels.type, type))
		{
			return ActionResult.AlreadyAtMaxLevel;
		}
		GameResource price = GVar.Instance.GetUnitResearchPrice(levels.type, nextLevel);
		if (!GVar.Instance.user.CanAfford(price))
		{
			return EnumHelper.GetActionResultFromResourceType(price.type);
		}
		GVar.Instance.user.UseResource(price);
		researchUnitType = levels.type;
		researchType = type;
		researchEndTime = GVar.Instance.timestamp + GVar.Instance.GetUnitResearchTime(levels.type, nextLevel);
		if (GVar.Instance.loadFromNet)
		{
			NetClient.SendResearchUnitCommand(levels.type, type);
		}
		return ActionResult.Success;
	}

	// Called by PlayerBase.UpdateBase when the research time is over: the unit's level rises.
	public void CompleteResearch(PlayerBase owner)
	{
		Array.Find(owner.currentUnitLevels, l => l.type == researchUnitType).RaiseLevel(researchType);
		researchUnitType = UnitBase.UnitType.NONE;
	}
}
