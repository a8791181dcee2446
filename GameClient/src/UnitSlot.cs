using System;
using System.Collections.Generic;

// A place in the player's army: empty, or a unit type being trained or trained, its units' ids.
[Serializable]
public class UnitSlot
{
	public UnitBase.UnitType unitType = UnitBase.UnitType.NONE;
	public List<int> ids = new List<int>();
	// The building that trains the slot's units.
	public int buildingId = -1;
	public DateTime trainingEndTime;
	public bool isTrained;

	public bool IsEmpty()
	{
		return unitType == UnitBase.UnitType.NONE;
	}
}
