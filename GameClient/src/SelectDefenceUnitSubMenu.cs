using System;
using System.Collections.Generic;

/// <summary>
/// Picks the units that defend from the reserve building chosen in the context menu.
/// </summary>
public class SelectDefenceUnitSubMenu : SubMenuBase
{
	public UILabel titleLabel;

	// The unit types the building holds at its level, with how many of each.
	public UILabel unitsLabel;

	// The unit type the building holds now.
	public UILabel selectedLabel;

	private Reserve reserve;

	public void DoSelectDefenceUnitAction(BuildingBase building)
	{
		reserve = (Reserve)building;
		titleLabel.text = BuildingTitle(building, building.level);
		List<string> units = new List<string>();
		foreach (UnitBase.UnitType unitType in GetUnitsAtLevel())
		{
			units.Add(LocalizationHelper.GetLocalizedUnitType(unitType) + " x" + GVar.Instance.GetAmountOfUnitsOfTypeInReserveBuilding(unitType, reserve.level));
		}
		unitsLabel.text = string.Join("\n", units.ToArray());
		selectedLabel.text = LocalizationHelper.GetLocalizedUnitType(reserve.reserveUnitType);
	}

	// A tap on a unit type the building's level unlocks: the building keeps it.
	public void SelectDefenceUnitButtonClicked(UnitBase.UnitType unitType)
	{
		if (!GetUnitsAtLevel().Contains(unitType))
		{
			return;
		}
		reserve.reserveUnitType = unitType;
		if (GVar.Instance.loadFromNet)
		{
			NetClient.SendReserveUnitCommand(reserve.id, (int)unitType);
		}
		selectedLabel.text = LocalizationHelper.GetLocalizedUnitType(unitType);
	}

	private List<UnitBase.UnitType> GetUnitsAtLevel()
	{
		List<UnitBase.UnitType> units = new List<UnitBase.UnitType>();
		foreach (UnitBase.UnitType unitType in Enum.GetValues(typeof(UnitBase.UnitType)))
		{
			byte unlockLevel = GVar.Instance.GetReserveUnitUnlockLevel(unitType);
			if (unlockLevel > 0 && unlockLevel <= reserve.level)
			{
				units.Add(unitType);
			}
		}
		return units;
	}

	public void SelectDefenceUnitCloseButtonClicked()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
