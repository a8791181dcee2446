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
}
