/*
 * Turns context-menu and main HUD button presses into game actions for the in-game GUI controller.
 * DoContextButtonAction switches on the pressed action, reads the last clicked building or
 * destroyable from ControllerHelper.touchClicker, and either acts at once, changes the GUI state,
 * opens an item menu, or fills the shared finishWithMedalsPopup with a medal price for what the
 * player lacks. Several cases store their target in a last… field, which a later confirmation
 * method such as ActualBoostAction or CancelCurrentBuild reads, so the case must run before that
 * method. Most HUD handlers follow one pattern: debounce clicks, refuse during the tutorial, drop
 * any selected building, close an open OK/Cancel, then change state.
 */
using System;
using System.Linq;
using UnityEngine;

public partial class InGameGUIController : MonoBehaviour
{
	/// <summary>
	/// Entry point for every context-menu button. It does nothing unless the context menu is
	/// visible and the medals popup is hidden. Each case works on whatever touchClicker last
	/// recorded as clicked, so the menu's items must match that object's type.
	/// </summary>
	void DoContextButtonAction(ContextMenuButtonAction buttonAction)
	{
		if (!contextMenuVisible)
		{
			Debug.Log("Cannot do action " + buttonAction.ToString() + " since contextMenu isn't visible!");
			return;
		}

		// While the medals popup is up, no further context action runs, so a second popup cannot
		// be configured over the first one.
		if (finishWithMedalsVisible)
		{
			Debug.Log("UGLY HACK to prevent cheating! Via multiple menus visible at the same time.");
			return;
		}

		// Only real actions restart the idle timer; Nothing leaves it running.
		if (buttonAction != ContextMenuButtonAction.Nothing)
		{
			startNoActionTimer();
		}

		switch (buttonAction)
		{
			case ContextMenuButtonAction.Nothing:
				break;
			case ContextMenuButtonAction.Destruct:
				// Destruct is called once and its result picks the branch. Success starts the
				// work, NotEnoughEngineers offers to finish other work, NotEnoughCoins offers to
				// buy the missing coins, and any other result shows a red notification.
				ActionResult result = ControllerHelper.touchClicker.GetLastClickedDestroyable().Destruct();
				if (result == ActionResult.Success)
				{
					// sound
					if (ControllerHelper.soundManager != null)
					{
						ControllerHelper.soundManager.PlaySFX(SoundManager.SoundType.DestroyableStartDestruct);
					}
					// start timer
					Transform destroyableTransform = ControllerHelper.touchClicker.GetDestroyableGuiTargetWithId(ControllerHelper.touchClicker.GetLastClickedDestroyable().id);
					if (destroyableTransform != null)
					{
						this.SetupTimerToDestroyable(destroyableTransform, ControllerHelper.touchClicker.GetLastClickedDestroyable(), false);
					}
				}
				else if (result == ActionResult.NotEnoughEngineers)
				{
					// try to finish an other building
					BuildingBase cheapestToFinish = GVar.Instance.playerBase.GetCheapestToFinishBuildingUnderConstruction();
					if (cheapestToFinish != null)
					{
						this.ShowFinishWithMedalsPopup(true);
						int cheapestToFinishMedalsPrice = 0;
						if (cheapestToFinish.IsBuildingUnderWork())
						{
							cheapestToFinishMedalsPrice = GVar.Instance.ConvertTimeToMedals(cheapestToFinish.GetBuildTimeRemaining());
						}
						else if (cheapestToFinish.IsUpgradeUnderWork())
						{
							cheapestToFinishMedalsPrice = GVar.Instance.ConvertTimeToMedals(cheapestToFinish.GetUpgradeTimeRemaining());
						}

						this.finishWithMedalsPopup.SetNewTopicText(TextManager.GetText("ALL_ENGINEERS_ARE_BUSY"));
						this.finishWithMedalsPopup.SetNewBodyText(TextManager.GetText("ALL_ENGINEERS_ARE_BUSY_BUILDING_DESCRIPTION"));
						this.finishWithMedalsPopup.SetNewButtonText(StringHelper.GetSpaceToResourceAmount(cheapestToFinishMedalsPrice) + StringHelper.medalsTag);
						this.finishWithMedalsPopup.SetCompletePreviousAction(cheapestToFinish);

						// add the coins still missing for the destruction to the price
						int lacking = ControllerHelper.touchClicker.GetLastClickedDestroyable().GetDestructPrice() - GVar.Instance.user.coins;

						if (lacking < 0)
						{
							lacking = 0;
						}
						if (lacking > 0)
						{
							cheapestToFinishMedalsPrice += Functions.CalculateResourcesToMedals(lacking);
							this.finishWithMedalsPopup.SetNewBodyText(string.Format(TextManager.GetText("NOT_ENOUGH_COINS_DESCRIPTION_2"), StringHelper.GetSpaceToResourceAmount(lacking)));
							this.finishWithMedalsPopup.SetNewButtonText(StringHelper.GetSpaceToResourceAmount(cheapestToFinishMedalsPrice) + StringHelper.medalsTag);
						}
						// The destroyable is passed with the clamped coin shortfall, which may be
						// 0.
						this.finishWithMedalsPopup.SetDestroyableAction(
							ControllerHelper.touchClicker.GetLastClickedDestroyable(),
							new GameResource(lacking, GameResource.ResourceType.Coins), true);
					}
					else
					{
						// try to destroy an other destroyable
						this.ShowFinishWithMedalsPopup(true);
						DestroyableBase cheapestToFinishDestroyable = GVar.Instance.playerBase.GetCheapestToFinishDestroyable();
						if (cheapestToFinishDestroyable != null)
						{
							// The price here is based only on the destroyable's remaining
							// destruction time.
							int cheapestToFinishMedalsPrice = GVar.Instance.ConvertTimeToMedals(cheapestToFinishDestroyable.GetDestructTimeRemaining());

							this.finishWithMedalsPopup.SetNewTopicText(TextManager.GetText("ALL_ENGINEERS_ARE_BUSY"));
							this.finishWithMedalsPopup.SetNewBodyText(TextManager.GetText("ALL_ENGINEERS_ARE_BUSY_OBSTACLE_DESCRIPTION"));
							this.finishWithMedalsPopup.SetNewButtonText(StringHelper.GetSpaceToResourceAmount(cheapestToFinishMedalsPrice) + StringHelper.medalsTag);
							this.finishWithMedalsPopup.SetCompletePreviousDestroyable(cheapestToFinishDestroyable);

							// add the coins still missing for the destruction to the price
							int lacking = ControllerHelper.touchClicker.GetLastClickedDestroyable().GetDestructPrice() - GVar.Instance.user.coins;

							if (lacking < 0)
							{
								lacking = 0;
							}
							if (lacking > 0)
							{
								cheapestToFinishMedalsPrice += Functions.CalculateResourcesToMedals(lacking);
								this.finishWithMedalsPopup.SetNewBodyText(string.Format(TextManager.GetText("NOT_ENOUGH_COINS_DESCRIPTION_3"), StringHelper.GetSpaceToResourceAmount(lacking)));
								this.finishWithMedalsPopup.SetNewButtonText(StringHelper.GetSpaceToResourceAmount(cheapestToFinishMedalsPrice) + StringHelper.medalsTag);
							}
							this.finishWithMedalsPopup.SetDestroyableAction(
								ControllerHelper.touchClicker.GetLastClickedDestroyable(),
								new GameResource(lacking, GameResource.ResourceType.Coins), true);
						}
					}
				}
				else if (result == ActionResult.NotEnoughCoins)
				{
					this.ShowFinishWithMedalsPopup(true);
					// This branch has no clamp: the result is taken as positive. Example: price
					// 500 with 300 coins gives 200 coins, priced in medals by
					// CalculateResourcesToMedals.
					int lacking = ControllerHelper.touchClicker.GetLastClickedDestroyable().GetDestructPrice() - GVar.Instance.user.coins;
					int medalsCost = Functions.CalculateResourcesToMedals(lacking);
					this.finishWithMedalsPopup.SetNotEnoughCoins(lacking, medalsCost);
					this.finishWithMedalsPopup.SetDestroyableAction(
						ControllerHelper.touchClicker.GetLastClickedDestroyable(),
						new GameResource(lacking, GameResource.ResourceType.Coins), false);
				}
				else
				{
					this.ShowRedNotificationText(result);
				}

				break;
			case ContextMenuButtonAction.FinishDestructNow:
				OpenSpItemMenu(SpItemSubMenu.SpItemType.DestructTime);
				break;
			case ContextMenuButtonAction.Harvest:
				ControllerHelper.touchClicker.HarvestBuilding();
				// The harvest button is flagged for a refresh 50 ms later by the game timestamp,
				// not by the frame clock.
				doesHarvestButtonNeedTimedUpdate = true;
				this.nextHarvestButtonUpdate = GVar.Instance.timestamp.AddMilliseconds(50);
				break;
			case ContextMenuButtonAction.Upgrade:
				UpgradeBuilding(ControllerHelper.touchClicker.GetLastClickedBuilding());
				break;
			case ContextMenuButtonAction.Reinforce:
				// Order matters here: the building text is hidden, the Reinforce state is entered,
				// the submenu gets the building, and only then is the context menu hidden.
				HideBuildingText(false);
				ChangeStateTo(InGameGUIState.Reinforce, true);
				buildingReinforcementSubMenu.DoReinforceButtonAction(ControllerHelper.touchClicker.GetLastClickedBuilding());
				HideContextMenu(true);
				break;
			case ContextMenuButtonAction.FinishUpgradeNow:
				OpenSpItemMenu(SpItemSubMenu.SpItemType.UpgradeTime);
				break;
			case ContextMenuButtonAction.FinishBuildNow:
				OpenSpItemMenu(SpItemSubMenu.SpItemType.BuildTime);
				break;
			case ContextMenuButtonAction.Train:
				GotoTrain();
				break;
			case ContextMenuButtonAction.Info:
				// Info is ignored while the tutorial has started.
				if (GVar.Instance.user.tutorial.tutorialStatus != TutorialStatus.Started)
				{
					HideBuildingText(false);
					infoBuildingSubMenu.DoInfoButtonAction(ControllerHelper.touchClicker.GetLastClickedBuilding(), ControllerHelper.touchClicker.GetLastClickedBuilding().level);
					ChangeStateTo(InGameGUIState.BuildingInfo, true);
					HideContextMenu(true);
				}
				break;
			case ContextMenuButtonAction.Boost:
				// The target is kept in a field because ActualBoostAction runs later from the
				// confirmation popup and has no argument. Oil wells and supply factories are
				// routed to item menus instead of the popup.
				lastBoostTargetBuilding = ControllerHelper.touchClicker.GetLastClickedBuilding();
				if (lastBoostTargetBuilding.buildingType == Base.BuildingType.OilWell)
				{
					OpenSpItemMenu(SpItemSubMenu.SpItemType.GoldUp);
				}
				else if (lastBoostTargetBuilding.buildingType == Base.BuildingType.SupplyFactory)
				{
					OpenSpItemMenu(SpItemSubMenu.SpItemType.SteelUp);
				}
				else
				{
					finishWithMedalsPopup.ShowBoostConfirmationPopup(GetBoostTextOfBuilding(lastBoostTargetBuilding),
				                                                    lastBoostTargetBuilding.GetBoostPrice(),
				                                                    new CallAfterPositiveButton(ActualBoostAction));
				}
				break;
			case ContextMenuButtonAction.SelectDefence:
				ChangeStateTo(InGameGUIState.SelectDefenceUnit, true);
				selectDefenceUnitSubMenu.DoSelectDefenceUnitAction(ControllerHelper.touchClicker.GetLastClickedBuilding());
				break;
			case ContextMenuButtonAction.SelectShootMode:
				// Precondition: the last clicked building must be a Tesla, or this cast throws
				// InvalidCastException. The mode flag is toggled locally first and sent to the
				// server only when loadFromNet is set.
				Tesla tesla = (Tesla)ControllerHelper.touchClicker.GetLastClickedBuilding();
				tesla.singleOrMultipleFlag = !tesla.singleOrMultipleFlag;
				if (GVar.Instance.loadFromNet)
				{
					NetClient.SendCommand("ChangeTeslaShootMode",tesla.id);
				}
				UpdateContextMenuItems();
				break;
			case ContextMenuButtonAction.Alliance:
				ChangeStateTo(InGameGUIState.Alliance, true);
				break;
			case ContextMenuButtonAction.AllianceWar:
				ChangeStateTo(InGameGUIState.AllianceWar, true);
				break;
			case ContextMenuButtonAction.Develop:
				ChangeStateTo(InGameGUIState.Develop, true);
				break;
			case ContextMenuButtonAction.Research:
				ChangeStateTo(InGameGUIState.Research, true);
				break;
			case ContextMenuButtonAction.Rearm:
				ActionResult rearmResult = ControllerHelper.touchClicker.GetLastClickedBuilding().RearmMine();
				if (rearmResult == ActionResult.Success)
				{
					// now rearmed
					UpdateContextMenuItems();
				}
				else
				{
					this.ShowFinishWithMedalsPopup(true);
					// The shortfall is for the rearm cost of this building's type and level. It is
					// priced in medals and paid in the building's costType.
					int lacking = GVar.Instance.user.HowMuchMoreIsNeededFor(GVar.Instance.GetBuildingRearmCost(ControllerHelper.touchClicker.GetLastClickedBuilding().buildingType, ControllerHelper.touchClicker.GetLastClickedBuilding().level)).amount;
					int medalsCost = Functions.CalculateResourcesToMedals(lacking);

					this.finishWithMedalsPopup.SetNotEnoughResources(lacking, medalsCost);
					this.finishWithMedalsPopup.SetRearmMineAction(
						ControllerHelper.touchClicker.GetLastClickedBuilding(),
						new GameResource(lacking, ControllerHelper.touchClicker.GetLastClickedBuilding().costType));
				}
				break;
			case ContextMenuButtonAction.RearmAll:
				ActionResult rearmAllResult = GVar.Instance.playerBase.RearmAllMines();
				if (rearmAllResult == ActionResult.Success)
				{
					// now rearmed
					UpdateContextMenuItems();
				}
				else
				{
					this.ShowFinishWithMedalsPopup(true);
					// The shortfall covers the combined price of all mines. The resource type is
					// still taken from the last clicked building's costType.
					int lacking = GVar.Instance.user.HowMuchMoreIsNeededFor(GVar.Instance.playerBase.GetAllMinesRearmingPrice()).amount;
					int medalsCost = Functions.CalculateResourcesToMedals(lacking);

					this.finishWithMedalsPopup.SetNotEnoughResources(lacking, medalsCost);
					this.finishWithMedalsPopup.SetRearmAllMinesAction(new GameResource(lacking, ControllerHelper.touchClicker.GetLastClickedBuilding().costType));
				}
				break;
			case ContextMenuButtonAction.Reload:
				ActionResult reloadResult = ControllerHelper.touchClicker.GetLastClickedBuilding().ReloadTesla();
				if (reloadResult == ActionResult.Success)
				{
					// successfully reloaded
					UpdateContextMenuItems();
				}
				else
				{
					this.ShowFinishWithMedalsPopup(true);

					GameResource reloadCost = GVar.Instance.GetBuildingReloadCost(ControllerHelper.touchClicker.GetLastClickedBuilding());
					int lacking = GVar.Instance.user.HowMuchMoreIsNeededFor(reloadCost).amount;
					int medalsCost = Functions.CalculateResourcesToMedals(lacking);

					this.finishWithMedalsPopup.SetNotEnoughResources(lacking, medalsCost);
					// Unlike the rearm cases, the full reload cost is handed to the popup action,
					// not the shortfall.
					this.finishWithMedalsPopup.SetReloadTeslaAction(ControllerHelper.touchClicker.GetLastClickedBuilding(), reloadCost);
				}
				break;
			case ContextMenuButtonAction.ReloadAll:
				ActionResult reloadAllResult = GVar.Instance.playerBase.ReloadAllTeslas();
				if (reloadAllResult == ActionResult.Success)
				{
					// successfully reloaded all
					UpdateContextMenuItems();
				}
				else
				{
					this.ShowFinishWithMedalsPopup(true);

					GameResource reloadPrice = GVar.Instance.playerBase.GetAllTeslasReloadPrice();
					int lacking = GVar.Instance.user.HowMuchMoreIsNeededFor(reloadPrice).amount;
					int medalsCost = Functions.CalculateResourcesToMedals(lacking);

					this.finishWithMedalsPopup.SetNotEnoughResources(lacking, medalsCost);
					this.finishWithMedalsPopup.SetReloadAllTeslasAction(reloadPrice);
				}
				break;
			case ContextMenuButtonAction.CancelBuild:
				// None of the cancel and sell cases changes anything yet. Each stores its target
				// for CancelCurrentBuild, CancelCurrentUpgrade, CancelCurrentDestroyable or
				// SellCurrentDecoration and then shows the popup.
				lastCancelBuildBuilding = ControllerHelper.touchClicker.GetLastClickedBuilding();
				finishWithMedalsPopup.SetCancelBuildingAction(lastCancelBuildBuilding);
				ShowFinishWithMedalsPopup(true);
				break;
			case ContextMenuButtonAction.CancelUpgrade:
				lastCancelUpgradeBuilding = ControllerHelper.touchClicker.GetLastClickedBuilding();
				finishWithMedalsPopup.SetCancelBuildingUpgradeAction(lastCancelUpgradeBuilding);
				ShowFinishWithMedalsPopup(true);
				break;
			case ContextMenuButtonAction.CancelDestruct:
				lastCancelDestroyable = ControllerHelper.touchClicker.GetLastClickedDestroyable();
				finishWithMedalsPopup.SetCancelDestroyable(lastCancelDestroyable);
				ShowFinishWithMedalsPopup(true);
				break;
			case ContextMenuButtonAction.SellDecoration:
				lastSellTargetBuilding = ControllerHelper.touchClicker.GetLastClickedBuilding();
				finishWithMedalsPopup.SetSellDecoration(lastSellTargetBuilding);
				ShowFinishWithMedalsPopup(true);
				break;
		}
	}

	/// <summary>
	/// Confirmation callback for the boost popup; it returns false on all paths. It works on
	/// lastBoostTargetBuilding, which the Boost case sets.
	/// </summary>
	bool ActualBoostAction()
	{
		if (lastBoostTargetBuilding == null)
		{
			return false;
		}

		ActionResult boostResult = lastBoostTargetBuilding.StartBoostNow();
		if (boostResult == ActionResult.Success)
		{
			ActivateBoost(lastBoostTargetBuilding);
		}
		else if (boostResult == ActionResult.NotEnoughAllianceMoney)
		{
			this.ShowFinishWithMedalsPopup(true);
			// Example: boost price 50 with 20 alliance money gives 30, priced in medals by
			// CalculateAllianceMoneyToMedals.
			int lacking = lastBoostTargetBuilding.GetBoostPrice() - GVar.Instance.user.allianceMoney;
			int medalsCost = Functions.CalculateAllianceMoneyToMedals(lacking);
			
			this.finishWithMedalsPopup.SetNotEnoughAllianceTokens(lacking, medalsCost);
			this.finishWithMedalsPopup.SetBoostAction(lastBoostTargetBuilding,
			                                          new GameResource(lacking,
			                                                           GameResource.ResourceType.AllianceMoney));
		}
		else
		{
			ShowRedNotificationText(boostResult);
		}

		return false;
	}

	/// <summary>
	/// Outside the tutorial this always tries to finish lastFinishBuildBuilding. During the
	/// tutorial it tries only at the listed steps. It returns true only when finishing fails and
	/// the popup is switched to a go-to-shop action for the missing medals. Example: 40 medals
	/// needed with 25 held gives 15.
	/// </summary>
	bool ActualFinishBuildAction()
	{
		if (GVar.Instance.user.tutorial.tutorialStatus != TutorialStatus.Started ||
		    //	tutorial is ongoing and finish build is possible
		    (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Started &&
		     (GVar.Instance.user.tutorial.currentStep == TutorialStep.MgTower7 ||
		    	GVar.Instance.user.tutorial.currentStep == TutorialStep.GoldMine8 ||
		    	GVar.Instance.user.tutorial.currentStep == TutorialStep.SteelMill8 ||
		    	GVar.Instance.user.tutorial.currentStep == TutorialStep.Barracks7 ||
		    	GVar.Instance.user.tutorial.currentStep == TutorialStep.Vault7 ||
		    	GVar.Instance.user.tutorial.currentStep == TutorialStep.SteelYard6)))
		{
			if (lastFinishBuildBuilding != null)
			{
				ActionResult result = lastFinishBuildBuilding.FinishBuildingNow();
				if (result == ActionResult.Success)
				{
					UpdateContextMenuItems();
				}
				else
				{
					this.finishWithMedalsPopup.SetGoToShopAction(lastFinishBuildBuilding.GetFinishBuildingNowMedalsNeed() -
																 GVar.Instance.user.GetResourceAmount(GameResource.ResourceType.Medals));
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Same gate as ActualFinishBuildAction, but during the tutorial only step HQ5 allows it. On
	/// success, the building text position is rechecked, because the upgraded building may now need
	/// a different position.
	/// </summary>
	bool ActualFinishUpgradeAction()
	{
		if (GVar.Instance.user.tutorial.tutorialStatus != TutorialStatus.Started ||
			//	tutorial is ongoing and finish upgrade is possible
			(GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Started &&
			 		GVar.Instance.user.tutorial.currentStep == TutorialStep.HQ5))
		{
			if (lastFinishUpgradeBuilding != null)
			{
				ActionResult result = lastFinishUpgradeBuilding.FinishUpgradeNow();
				if (result == ActionResult.Success)
				{
					UpdateContextMenuItems();
					RecheckBuildingTextPositionIfNeeded(lastFinishUpgradeBuilding.id);
				}
				else
				{
					this.finishWithMedalsPopup.SetGoToShopAction(lastFinishUpgradeBuilding.GetUpgradeNowMedalsNeed() -
																	GVar.Instance.user.GetResourceAmount(GameResource.ResourceType.Medals));
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// The stored building is removed from the building controller, the player base and the current
	/// map, in that order, after its timer is destroyed. Half its build cost is then refunded.
	/// </summary>
	public void CancelCurrentBuild()
	{
		if (lastCancelBuildBuilding == null)
		{
			return;
		}

		int id = lastCancelBuildBuilding.id;
		
		TimerHandler timerHandler = this.GetBuildUpgradesAndDestroyablesTimerHandler(id);
		if (timerHandler != null)
		{
			timerHandler.DestroyTimerHandler();
		}

		ControllerHelper.buildingController.RemoveBuilding(id);
		GVar.Instance.playerBase.RemoveBuilding(id);
		GVar.Instance.playerMap.GetCurrentMap().RemoveBuilding(id);

		// give back resources
		GameResource resource = GVar.Instance.GetBuildingBuildCost(lastCancelBuildBuilding.buildingType);
		// The refund truncates and is capped by free storage. Example: cost 999 gives 499.5, which
		// truncates to 499. With room for only 300 more, 300 is given, and that same amount is
		// logged.
		resource.amount = (int)(resource.amount * 0.5f);
		resource.amount = Math.Min(resource.amount, GVar.Instance.user.HowMuchCanStillCollect(resource.type));// limit it by storage
		GVar.Instance.user.GiveResource(resource);
		// The statistics entry is built as building type, resource type and refunded amount,
		// joined by "|".
		Statistics.sendSuc(Statistics.MainID_GetRes, Statistics.SubID_CancelBuild, (lastCancelBuildBuilding.buildingType).ToString() + "|" + resource.type.ToString() + "|" + resource.amount);

		if (GVar.Instance.loadFromNet)
		{
			NetClient.SendCommand("CancelBuilding", id);
		}

		ControllerHelper.touchClicker.ResetBuildingPositionIfBuildingIsSelected();
		ControllerHelper.inGameGUIController.HideBuildingText(true);

		if (ControllerHelper.soundManager != null)
		{
			ControllerHelper.soundManager.PlaySFX(SoundManager.SoundType.CancelBuildUpgradeOrDestruction);
		}
	}

	/// <summary>
	/// Works like CancelCurrentBuild but destroys no timer and refunds a tenth of the build cost.
	/// Example: cost 1000 refunds 100, cost 9 gives 0.9, which truncates to 0.
	/// </summary>
	public void SellCurrentDecoration()
	{
		if (lastSellTargetBuilding == null)
		{
			return;
		}
		
		int id = lastSellTargetBuilding.id;
		
		ControllerHelper.buildingController.RemoveBuilding(id);
		GVar.Instance.playerBase.RemoveBuilding(id);
		GVar.Instance.playerMap.GetCurrentMap().RemoveBuilding(id);
		
		// give back resources
		GameResource resource = GVar.Instance.GetBuildingBuildCost(lastSellTargetBuilding.buildingType);
		resource.amount = (int)(resource.amount * 0.1f);
		resource.amount = Math.Min(resource.amount, GVar.Instance.user.HowMuchCanStillCollect(resource.type));// limit it by storage
		GVar.Instance.user.GiveResource(resource);
		Statistics.sendSuc(Statistics.MainID_GetRes, Statistics.SubID_SellDecoration, (lastSellTargetBuilding.buildingType).ToString() + "|" + resource.type.ToString() + "|" + resource.amount);

		if (GVar.Instance.loadFromNet)
		{
			NetClient.SendCommand("SellDecoration", id);
		}

		ControllerHelper.touchClicker.ResetBuildingPositionIfBuildingIsSelected();
		ControllerHelper.inGameGUIController.HideBuildingText(true);
		
		if (ControllerHelper.soundManager != null)
		{
			ControllerHelper.soundManager.PlaySFX(SoundManager.SoundType.CancelBuildUpgradeOrDestruction);
		}
	}

	/// <summary>
	/// Destroys the destruction timer first, then lets the destroyable cancel itself. No resources
	/// are refunded here.
	/// </summary>
	public void CancelCurrentDestroyable()
	{
		if (lastCancelDestroyable == null)
		{
			return;
		}

		TimerHandler timerHandler = this.GetBuildUpgradesAndDestroyablesTimerHandler(lastCancelDestroyable.id);
		if (timerHandler != null)
		{
			timerHandler.DestroyTimerHandler();
		}

		this.lastCancelDestroyable.CancelDestruct();
		ControllerHelper.touchClicker.ResetBuildingPositionIfBuildingIsSelected();
		ControllerHelper.inGameGUIController.HideBuildingText(true);

		if (ControllerHelper.soundManager != null)
		{
			ControllerHelper.soundManager.PlaySFX(SoundManager.SoundType.CancelBuildUpgradeOrDestruction);
		}
	}

	public void CancelCurrentUpgrade()
	{
		if (lastCancelUpgradeBuilding == null)
		{
			return;
		}

		TimerHandler timerHandler = this.GetBuildUpgradesAndDestroyablesTimerHandler(lastCancelUpgradeBuilding.id);
		if (timerHandler != null)
		{
			timerHandler.ResetUpgradeBuilding(); // we need this reset, because CancelCurrentUpgrade will clear the timer text
			timerHandler.DestroyTimerHandler();
		}

		// The building undoes its own upgrade only after the timer is gone, so the timer cannot
		// update the building text again.
		lastCancelUpgradeBuilding.CancelUpgrade();
		ControllerHelper.touchClicker.ResetBuildingPositionIfBuildingIsSelected();
		ControllerHelper.inGameGUIController.HideBuildingText(true);

		if (ControllerHelper.soundManager != null)
		{
			ControllerHelper.soundManager.PlaySFX(SoundManager.SoundType.CancelBuildUpgradeOrDestruction);
		}
	}

	/// <summary>
	/// Particles and the context-menu refresh run only when a building controller exists, but the
	/// boost notification is shown either way.
	/// </summary>
	public void ActivateBoost(BuildingBase building)
	{
		// update context menu (how much time left of boost)
		if (ControllerHelper.buildingController != null)
		{
			ControllerHelper.buildingController.AddBuildingStartBoostParticle(building.id);
			ControllerHelper.buildingController.AddBuildingBoostParticle(building.id);
			UpdateContextMenuItems();
		}

		string boostPopupText = GetBoostTextOfBuilding(building);

		ShowPositiveNotificationText(boostPopupText, typeof(InGameGUIController).Name, ColorHelper.AlliancePopupText);
	}

	/// <summary>
	/// Picks one description in priority order: defence, then training, then develop, then resource
	/// production. The defence factor is a multiplier, so 1.25 shows as 25. The other factors are
	/// used directly, so 0.5 shows as 50.
	/// </summary>
	string GetBoostTextOfBuilding(BuildingBase building)
	{
		// get text according to boost type
		bool isDefBoost = building.IsDefenceBoostBuilding();
		bool isTrainBoost = building.DoesSupport(BuildingBase.BuildingActions.Train);
		bool isDevelopBoost = building.DoesSupport(BuildingBase.BuildingActions.Develop);
		string boostPopupText = string.Empty;
		if (isDefBoost)
		{
			boostPopupText = string.Format(LocalizationHelper.GetBoostDescription(LocalizationHelper.BoostType.Defense), Mathf.RoundToInt(100 * (GVar.Instance.defenceBuildingDamageBoostFactor - 1)));
		}
		else if (isTrainBoost)
		{
			boostPopupText = string.Format(LocalizationHelper.GetBoostDescription(LocalizationHelper.BoostType.Training), Mathf.RoundToInt(100 * GVar.Instance.trainingBuildingBoostFactor));
		}
		else if (isDevelopBoost)
		{
			boostPopupText = string.Format(LocalizationHelper.GetBoostDescription(LocalizationHelper.BoostType.Develop), Mathf.RoundToInt(100 * GVar.Instance.developBuildingBoostFactor));
		}
		else
		{
			boostPopupText = string.Format(LocalizationHelper.GetBoostDescription(LocalizationHelper.BoostType.Resource), Mathf.RoundToInt(100 * GVar.Instance.productionBuildingBoostFactor));
		}
		return boostPopupText;
	}

	public void DebugButtonClicked()
	{
		ChangeStateTo(InGameGUIState.DebugButtons, true);
	}

	public void SelectEnemyButtonClicked()
	{
		// The toggle works only if at least one trained unit slot exists. Free enemies are
		// requested from the server only when switching on.
		if(GVar.Instance.playerBase.IsThereAtLeastOneTrainedUnitSlot())
		{
			if(!selectEnemy)
			{
				selectEnemy = true;
				if(GVar.Instance.loadFromNet)
				{
					NetClient.SendCommand("GetFreeEnemies",0);
				}
			}
			else
			{
				selectEnemy = false;
			}
		}
	}

	public void EditorButtonClicked()
	{
		// All debounced HUD handlers pass the same mainHudLastClickTime field to
		// GUIHelper.IsGoodClickTimeFor.
		if (!GUIHelper.IsGoodClickTimeFor(ref this.mainHudLastClickTime))
		{
			return;
		}
		// can't use this button if the tutorial is ongoing
		if (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Started)
		{
			return;
		}
		// The state is captured before the change, so the delayed editor setup runs only when
		// entering the editor from another state.
		InGameGUIState previousState = this.currentState;
		ChangeStateTo(InGameGUIState.Editor, true);
		if (previousState != InGameGUIState.Editor)
		{
			// Invoke looks the method up by its name string after 0.5 s, so renaming
			// DelayedShowEditor would stop it from running.
			this.Invoke("DelayedShowEditor", 0.5f);
		}
	}
	void DelayedShowEditor()
	{
		ActionsToDoBeforeOpeningMapEditor();
		// instantiate new ui-root, disable the original
		GameObject uiRootSwitcher = new GameObject("UiRootSwitcher");
		uiRootSwitcher.AddComponent<UiRootSwitcher>();
		// The switcher gets this controller's parent object as the UI root to replace.
		uiRootSwitcher.GetComponent<UiRootSwitcher>().Init(this.transform.parent.gameObject);
	}

	public void ChatButtonClicked()
	{
		if (!GUIHelper.IsGoodClickTimeFor(ref this.mainHudLastClickTime))
		{
			return;
		}
		// can't use this button if the tutorial is ongoing
		if (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Started)
		{
			return;
		}

		// age gate
		if (PlayerPrefs.GetInt("AgeGateValue", 0) == 2)
		{
			this.ShowRedNotificationText(TextManager.GetText("AGEGATE_CHAT"), typeof(InGameGUIController).Name);
			return;
		}

		ShowChatMenu(true);
	}

	public void TopListButtonClicked()
	{
		if (!GUIHelper.IsGoodClickTimeFor(ref this.mainHudLastClickTime))
		{
			return;
		}
		// can't use this button if the tutorial is ongoing
		if (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Started)
		{
			return;
		}
		if (ControllerHelper.touchClicker != null)
		{
			ControllerHelper.touchClicker.ResetBuildingPositionIfBuildingIsSelected();
		}
		this.PressCancelIfOkAndCancelIsOpen();
		ChangeStateTo(InGameGUIState.TopList, true);
	}

	public void AttackLogButtonClicked()
	{
		if (!GUIHelper.IsGoodClickTimeFor(ref this.mainHudLastClickTime))
		{
			return;
		}
		// can't use this button if the tutorial is ongoing
		if (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Started)
		{
			return;
		}
		if (ControllerHelper.touchClicker != null)
		{
			ControllerHelper.touchClicker.ResetBuildingPositionIfBuildingIsSelected();
		}
		this.PressCancelIfOkAndCancelIsOpen();
		ChangeStateTo(InGameGUIState.BattleLog, true);
	}

	public void SettingsButtonClicked()
	{
		if (!GUIHelper.IsGoodClickTimeFor(ref this.mainHudLastClickTime))
		{
			return;
		}
		// can't use this button if the tutorial is ongoing
		if (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Started)
		{
			return;
		}
		if (ControllerHelper.touchClicker != null)
		{
			ControllerHelper.touchClicker.ResetBuildingPositionIfBuildingIsSelected();
		}
		this.PressCancelIfOkAndCancelIsOpen();
		ChangeStateTo(InGameGUIState.Settings, true);
		// The flag is set after the Settings state has been entered.
		this.isPopupByEvent = true;
	}

	public void CommunityButtonClicked()
    {
		if (!GUIHelper.IsGoodClickTimeFor(ref this.mainHudLastClickTime))
		{
			return;
		}
        if (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Started)
        {
            return;
        }
        if (ControllerHelper.touchClicker != null)
        {
            ControllerHelper.touchClicker.ResetBuildingPositionIfBuildingIsSelected();
        }

        // Unlike the other handlers, this one keeps any OK/Cancel dialog open and changes no
        // state. It only sends an open-community message with an empty payload through PaySDK.
        PaySDK.sendMsgToSvr(PaySDK.MSG_ID_OpenCommunity, string.Empty);
    }
	
	public void FriendsButtonClicked()
	{
		if (!GUIHelper.IsGoodClickTimeFor(ref this.mainHudLastClickTime))
		{
			return;
		}

		// can't use this button if the tutorial is ongoing
		if (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Started)
		{
			return;
		}
		if (ControllerHelper.touchClicker != null)
		{
			ControllerHelper.touchClicker.ResetBuildingPositionIfBuildingIsSelected();
		}
		this.PressCancelIfOkAndCancelIsOpen();
		ChangeStateTo(InGameGUIState.Friends, true);
	}
	
	public void DailyTasksButtonClicked()
	{
		if (!GUIHelper.IsGoodClickTimeFor(ref this.mainHudLastClickTime))
		{
			return;
		}
		// can't use this button if the tutorial is ongoing
		if (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Started)
		{
			return;
		}
		if (ControllerHelper.touchClicker != null)
		{
			ControllerHelper.touchClicker.ResetBuildingPositionIfBuildingIsSelected();
		}
		this.PressCancelIfOkAndCancelIsOpen();
		// The page is chosen before the state change, so the combined missions menu opens on it.
		missionsCombineMenu.SetDefaultState("1");
		ChangeStateTo(InGameGUIState.MissionsCombine, true);
	}

	public void MissionsCombineButtonClicked(GameObject caller)
	{
		if (!GUIHelper.IsGoodClickTimeFor(ref this.mainHudLastClickTime))
		{
			return;
		}
		// can't use this button if the tutorial is ongoing
		if (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Started)
		{
			return;
		}
		if (ControllerHelper.touchClicker != null)
		{
			ControllerHelper.touchClicker.ResetBuildingPositionIfBuildingIsSelected();
		}
		this.PressCancelIfOkAndCancelIsOpen();
		
		// The page is chosen by case-sensitive substrings of the caller's name, with "guide"
		// checked first. If no substring matches, the menu keeps whatever default state it had.
		if (caller.gameObject.name.Contains("guide"))
		{
			//select GuideButton menu page
			missionsCombineMenu.SetDefaultState("2");
		}
		else if (caller.gameObject.name.Contains("Achievements"))
		{
			//select Achievements menu page
			missionsCombineMenu.SetDefaultState("3");
		}
		else if (caller.gameObject.name.Contains("DailyTasks"))
		{
			//select DailyTasks menu page
			missionsCombineMenu.SetDefaultState("1");
		}
		
		ChangeStateTo(InGameGUIState.MissionsCombine, true);
		// Only this HUD handler restarts the idle timer after opening its menu.
		startNoActionTimer();
	}

	public void BlackMarketButtonClicked()
	{
		if (!GUIHelper.IsGoodClickTimeFor(ref this.mainHudLastClickTime))
		{
			return;
		}

		// can't use this button if the tutorial is ongoing
		if (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Started)
		{
			return;
		}

		if (ControllerHelper.touchClicker != null)
		{
			ControllerHelper.touchClicker.ResetBuildingPositionIfBuildingIsSelected();
		}
		this.PressCancelIfOkAndCancelIsOpen();
		
		ChangeStateTo(InGameGUIState.BlackMarket, true);
	}

	public void OneGiftButtonClicked()
	{
		if (!GUIHelper.IsGoodClickTimeFor(ref this.mainHudLastClickTime))
		{
			return;
		}
		
		// can't use this button if the tutorial is ongoing
		if (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Started)
		{
			return;
		}

		if (ControllerHelper.touchClicker != null)
		{
			ControllerHelper.touchClicker.ResetBuildingPositionIfBuildingIsSelected();
		}
		this.PressCancelIfOkAndCancelIsOpen();

		ChangeStateTo(InGameGUIState.OneGift, true);
	}
}
