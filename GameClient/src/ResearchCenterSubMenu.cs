/*
 * Shows the research center's level, the damage, health and size levels of every unit, and one
 * line per research type for the picked unit, plus any research under way. A unit button changes
 * the pick and redraws. A research button asks ResearchCenter.StartResearch to pay and start, then
 * redraws. When resources are lacking, a medal offer opens, and its callback restores the pick and
 * tries again.
 */
using System;
using System.Collections.Generic;

public class ResearchCenterSubMenu : SubMenuBase
{
	public UILabel levelLabel;

	// Each unit's damage, health and size levels.
	public UILabel unitsLabel;

	// The picked unit's next levels, each with its price and time.
	public UILabel researchLabel;

	// The research under way and the time it has left.
	public UILabel currentResearchLabel;

	public UILabel researchTimeLabel;

	/// <summary>
	/// The unit whose researches are listed. It starts as Rifleman and stays picked across redraws.
	/// </summary>
	private UnitBase.UnitType selectedUnit = UnitBase.UnitType.Rifleman;

	protected override void PopulateSubMenu()
	{
		ResearchCenter researchCenter = GVar.Instance.playerBase.GetResearchCenter();
		levelLabel.text = TextManager.GetText("LEVEL_CAPITAL") + researchCenter.level;
		List<string> units = new List<string>();
		foreach (UnitLevels levels in GVar.Instance.playerBase.currentUnitLevels)
		{
			units.Add(LocalizationHelper.GetLocalizedUnitType(levels.type) + " " + levels.damageLevel + "/" + levels.healthLevel + "/" + levels.unitSizeLevel);
		}
		unitsLabel.text = string.Join("\n", units.ToArray());
		UnitLevels selected = GetLevels(selectedUnit);
		List<string> researches = new List<string>();
		foreach (ResearchType type in Enum.GetValues(typeof(ResearchType)))
		{
			int level = selected.GetLevel(type);
			string research = LocalizationHelper.GetLocalizedUnitType(selectedUnit) + " " + type + " " + level;
			// Only a type below its max level gets the next level's price and time. A maxed type
			// shows just its level. The price depends on the unit and level, not the type.
			// Example: at level 2 with max 3, the line ends in "-> 3", then the price and time
			// GVar gives for level 3.
			if (level < GVar.Instance.GetUnitResearchMaxLevel(selectedUnit, type))
			{
				GameResource price = GVar.Instance.GetUnitResearchPrice(selectedUnit, level + 1);
				research += " -> " + (level + 1) + " " + StringHelper.GetSpaceToResourceAmount(price.amount) + price.GetTypeNguiIcon()
					+ " " + TimerHandler.GetStringFromTimeSpan(GVar.Instance.GetUnitResearchTime(selectedUnit, level + 1), TimerHandler.DateString.TwoLargestUnits);
			}
			researches.Add(research);
		}
		researchLabel.text = string.Join("\n", researches.ToArray());
		if (researchCenter.IsResearchUnderWork())
		{
			currentResearchLabel.text = LocalizationHelper.GetLocalizedUnitType(researchCenter.researchUnitType) + " " + researchCenter.researchType;
			SetEndTime(researchTimeLabel, researchCenter.researchEndTime);
		}
		else
		{
			currentResearchLabel.text = string.Empty;
			// With nothing running, the end time handed over is the current time.
			SetEndTime(researchTimeLabel, GVar.Instance.timestamp);
		}
	}

	public void SelectResearchUnitButtonClicked(UnitBase.UnitType unitType)
	{
		selectedUnit = unitType;
		PopulateSubMenu();
	}

	/// <summary>
	/// Starts the picked unit's research of the type while no other runs, or the HUD says what is
	/// missing.
	/// </summary>
	public void ResearchButtonClicked(ResearchType researchType)
	{
		ResearchCenter researchCenter = GVar.Instance.playerBase.GetResearchCenter();
		// Only one research runs at a time, so a tap while one runs does nothing.
		if (researchCenter.IsResearchUnderWork())
		{
			return;
		}
		UnitLevels levels = GetLevels(selectedUnit);
		ActionResult result = researchCenter.StartResearch(levels, researchType);
		if (result == ActionResult.AlreadyAtMaxLevel)
		{
			parentScript.ShowRedNotificationText(result);
		}
		else if (result != ActionResult.Success)
		{
			// The pick is copied so the retry callback researches the unit picked at this tap,
			// even if another unit is picked meanwhile.
			UnitBase.UnitType unitType = selectedUnit;
			OfferLackingForMedals(GVar.Instance.GetUnitResearchPrice(unitType, levels.GetLevel(researchType) + 1),
				delegate { selectedUnit = unitType; ResearchButtonClicked(researchType); return false; });
		}
		// Redraws in every case, so the levels, prices and running research show the outcome.
		PopulateSubMenu();
	}

	private static UnitLevels GetLevels(UnitBase.UnitType unitType)
	{
		return Array.Find(GVar.Instance.playerBase.currentUnitLevels, l => l.type == unitType);
	}

	public void CloseResearchCenterButtonClicked()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
