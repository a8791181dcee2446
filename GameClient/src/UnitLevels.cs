/*
 * Holds one unit type's damage, health and unit size research levels, each starting at 1; GetLevel
 * and RaiseLevel pick the field by research type, and any type other than Damage or Health means
 * unit size.
 */
using System;

// The researched levels of one unit type.
[Serializable]
public class UnitLevels
{
	public UnitBase.UnitType type;
	public byte damageLevel = 1;
	public byte healthLevel = 1;
	public byte unitSizeLevel = 1;

	public UnitLevels(UnitBase.UnitType type)
	{
		this.type = type;
	}

	public byte GetLevel(ResearchType researchType)
	{
		return researchType == ResearchType.Damage ? damageLevel : researchType == ResearchType.Health ? healthLevel : unitSizeLevel;
	}

	public void RaiseLevel(ResearchType researchType)
	{
		if (researchType == ResearchType.Damage)
		{
			damageLevel++;
		}
		else if (researchType == ResearchType.Health)
		{
			healthLevel++;
		}
		else
		{
			unitSizeLevel++;
		}
	}
}
