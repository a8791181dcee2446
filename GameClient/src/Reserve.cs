using System;

// The reserve building: the unit type it holds to defend the base, as many as its level gives.
[Serializable]
public class Reserve : BuildingBase
{
	public UnitBase.UnitType reserveUnitType = UnitBase.UnitType.NONE;
}
