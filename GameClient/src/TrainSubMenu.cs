using System.Collections.Generic;

/// <summary>
/// Unit training in the building picked in the context menu, with the free unit slots.
/// </summary>
public class TrainSubMenu : SubMenuBase
{
	public UILabel titleLabel;

	public UILabel freeSlotsLabel;

	// The units the building trains at its level, each with its price and training time.
	public UILabel unitsLabel;

	// The building's units in the slots, in training or trained.
	public UILabel slotsLabel;

	// The medals that finish the building's training now.
	public UILabel finishNowLabel;

	private BuildingBase trainingBuilding;

	public void UpdateTrainingMenuItems(BuildingBase building, bool populateNow)
	{
		trainingBuilding = building;
		if (populateNow)
		{
			PopulateSubMenu();
		}
	}

	protected override void PopulateSubMenu()
	{
		// The HUD shows the menu before it names the building.
		if (trainingBuilding != null)
		{
			titleLabel.text = BuildingTitle(trainingBuilding, trainingBuilding.level);
			List<string> units = new List<string>();
			foreach (UnitBase.UnitType unitType in GVar.Instance.GetUnitsTrainedIn(trainingBuilding.buildingType, trainingBuilding.level))
			{
				GameResource price = GVar.Instance.GetUnitPrice(unitType);
				units.Add(LocalizationHelper.GetLocalizedUnitType(unitType) + " " + StringHelper.GetSpaceToResourceAmount(price.amount) + price.GetTypeNguiIcon()
					+ " " + TimerHandler.GetStringFromTimeSpan(GVar.Instance.GetUnitTrainingTime(unitType), TimerHandler.DateString.TwoLargestUnits));
			}
			unitsLabel.text = string.Join("\n", units.ToArray());
			List<string> slots = new List<string>();
			foreach (UnitSlot slot in GVar.Instance.playerBase.unitSlots)
			{
				if (!slot.IsEmpty() && slot.buildingId == trainingBuilding.id)
				{
					slots.Add(LocalizationHelper.GetLocalizedUnitType(slot.unitType) + " x" + slot.ids.Count + (slot.isTrained ? string.Empty : " ..."));
				}
			}
			slotsLabel.text = string.Join("\n", slots.ToArray());
			int medals = GVar.Instance.playerBase.GetFinishTrainingNowMedalsNeed(trainingBuilding.id);
			finishNowLabel.text = medals > 0 ? StringHelper.GetSpaceToResourceAmount(medals) + StringHelper.medalsTag : string.Empty;
		}
		freeSlotsLabel.text = GVar.Instance.playerBase.GetAmountOfEmptySlots().ToString();
	}

	/// <summary>
	/// A tap on a unit the building trains: it goes into a free slot to be trained, its timer over
	/// the building, or the HUD says what is missing.
	/// </summary>
	public void TrainUnitButtonClicked(UnitBase.UnitType unitType)
	{
		if (!GVar.Instance.GetUnitsTrainedIn(trainingBuilding.buildingType, trainingBuilding.level).Contains(unitType))
		{
			return;
		}
		ActionResult result = GVar.Instance.playerBase.StartUnitTraining(unitType, trainingBuilding);
		if (result == ActionResult.NoSpaceInUnitSlots)
		{
			parentScript.ShowRedNotificationText(LocalizationHelper.GetActionResultText(result), typeof(TrainSubMenu).Name);
		}
		else if (result != ActionResult.Success)
		{
			OfferLackingForMedals(GVar.Instance.GetUnitPrice(unitType), delegate { TrainUnitButtonClicked(unitType); return false; });
		}
		else
		{
			parentScript.SetupTimerToTraining(ControllerHelper.touchClicker.GetBuildingGuiTargetWithId(trainingBuilding.id), trainingBuilding, false);
		}
		PopulateSubMenu();
	}

	// Takes back the building's last unit of the type that is not trained yet.
	public void RemoveUnitButtonClicked(UnitBase.UnitType unitType)
	{
		if (GVar.Instance.playerBase.CancelUnitTraining(unitType, trainingBuilding))
		{
			PopulateSubMenu();
		}
	}

	public void FinishTrainingNowButtonClicked()
	{
		int medals = GVar.Instance.playerBase.GetFinishTrainingNowMedalsNeed(trainingBuilding.id);
		if (GVar.Instance.playerBase.FinishUnitTrainingNow(trainingBuilding.id) != ActionResult.Success)
		{
			parentScript.finishWithMedalsPopup.SetGoToShopAction(medals - GVar.Instance.user.medals);
		}
		PopulateSubMenu();
	}

	public void TrainCloseButtonClicked()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
