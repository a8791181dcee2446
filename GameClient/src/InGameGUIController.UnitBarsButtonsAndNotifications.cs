/*
 * Manages the in-game HUD pieces tied to units and actions: health bars per unit, map-editor
 * enter/exit housekeeping, transient notification labels, the context/OK/Cancel buttons and scene
 * changes back home or to a visited base. Health bars are stored in two dictionaries keyed by unit
 * id, and RemoveBarFromUnit must choose the same dictionary that SetupBarToUnit chose for that
 * unit. Bars and notifications are made by briefly activating an inactive template, cloning it
 * under the template's parent, and deactivating the template again. OkButtonClicked checks the
 * building cap, free engineers and affordability before it places a building, and on a shortfall
 * it configures the finish-with-medals popup instead.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public partial class InGameGUIController : MonoBehaviour
{
	//Health bar stuff
	public void SetupBarToUnit(Transform target, UnitBase ub, bool showArmour, float fullness)
	{
		// Out-of-range input is pinned, e.g. 1.4 becomes 1 and -0.2 becomes 0.
		fullness = Mathf.Clamp(fullness, 0.0f, 1f); 
		// Enemy units use the enemy bar dictionary, and so does every unit while the tutorial is
		// running in the player's own base. RemoveBarFromUnit follows the same rule.
		if (ub.isEnemy || (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Started && GVar.Instance.GetCurrentBase() == GVar.Instance.playerBase))
		{
			// RemoveBarFromUnit destroys the bar but leaves its key in place, so the entry can
			// compare equal to null under Unity's destroyed-object check; a fresh bar is then
			// built and overwrites the entry.
			if (healthBarEnemyBuildingsBarHandlers.ContainsKey(ub.id) && healthBarEnemyBuildingsBarHandlers[ub.id] != null)
			{
				// Enemy-side bars always get false for armour, so showArmour has no effect on
				// them.
				healthBarEnemyBuildingsBarHandlers[ub.id].SetBarNewValue(fullness, false);
			}
			else
			{
				barEnemiesCloneable.SetActive(true);
				GameObject bar = NGUITools.AddChild(barEnemiesCloneable.transform.parent.gameObject, barEnemiesCloneable);
				bar.transform.localScale = barEnemiesCloneable.transform.localScale;
				// The unit id in the name keeps each clone distinct in the hierarchy.
				bar.name = "Enemy_Unit_Bar" + ub.id;
				healthBarEnemyBuildingsBarHandlers[ub.id] = bar.GetComponent<BarHandler>();
				// Binds the bar to the target transform and the world camera, so the bar follows
				// the unit on screen.
				healthBarEnemyBuildingsBarHandlers[ub.id].Init(target, worldCam, false);
				healthBarEnemyBuildingsBarHandlers[ub.id].ChangeToBattleBar();
				healthBarEnemyBuildingsBarHandlers[ub.id].SetBarNewValue(fullness, false);
				barEnemiesCloneable.SetActive(false);
			}
		}
		else
		{
			if (healthBarFriendlyBarHandlers.ContainsKey(ub.id) && healthBarFriendlyBarHandlers[ub.id] != null)
			{
				healthBarFriendlyBarHandlers[ub.id].SetBarNewValue(fullness, showArmour);
				// A queued healing duration is used once: it starts the effect and is removed, so
				// later bar updates do not restart it.
				if (healingEffectDuration.ContainsKey(ub.id))
				{
					healthBarFriendlyBarHandlers[ub.id].StartHealingEffect(healingEffectDuration[ub.id]);
					healingEffectDuration.Remove(ub.id);
				}
			}
			else
			{
				barFriendliesCloneable.SetActive(true);
				GameObject bar = NGUITools.AddChild(barFriendliesCloneable.transform.parent.gameObject, barFriendliesCloneable);
				bar.transform.localScale = barFriendliesCloneable.transform.localScale;
				bar.name = "Unit_Bar" + ub.id;
				healthBarFriendlyBarHandlers[ub.id] = bar.GetComponent<BarHandler>();
				healthBarFriendlyBarHandlers[ub.id].Init(target, worldCam, false);
				healthBarFriendlyBarHandlers[ub.id].ChangeToBattleBar();
				healthBarFriendlyBarHandlers[ub.id].SetBarNewValue(fullness, showArmour);
				// A bar created now also picks up a healing effect that was queued before the bar
				// existed.
				if (healingEffectDuration.ContainsKey(ub.id))
				{
					healthBarFriendlyBarHandlers[ub.id].StartHealingEffect(healingEffectDuration[ub.id]);
					healingEffectDuration.Remove(ub.id);
				}
				
				barFriendliesCloneable.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Destroys the bar GameObject but keeps the dictionary key; SetupBarToUnit treats that stale
	/// entry as missing and makes a new bar.
	/// </summary>
	public void RemoveBarFromUnit(UnitBase ub)
	{
		if (ub.isEnemy)
		{
			if (healthBarEnemyBuildingsBarHandlers.ContainsKey(ub.id) && healthBarEnemyBuildingsBarHandlers[ub.id] != null)
			{
				Destroy(healthBarEnemyBuildingsBarHandlers[ub.id].gameObject);
			}
		}
		else
		{
			// During the tutorial in the player's own base, friendly units got their bar from the
			// enemy dictionary, so it must be destroyed from there.
			if (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Started && GVar.Instance.GetCurrentBase() == GVar.Instance.playerBase)
			{
				if (healthBarEnemyBuildingsBarHandlers.ContainsKey(ub.id) && healthBarEnemyBuildingsBarHandlers[ub.id] != null)
				{
					Destroy(healthBarEnemyBuildingsBarHandlers[ub.id].gameObject);
				}
			}
			else
			{
				if (healthBarFriendlyBarHandlers.ContainsKey(ub.id) && healthBarFriendlyBarHandlers[ub.id] != null)
				{
					Destroy(healthBarFriendlyBarHandlers[ub.id].gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Only friendly bars are looked up, since only they are ever given the armour display.
	/// </summary>
	public void EndUnitArmourEffect(UnitBase ub)
	{
		if (healthBarFriendlyBarHandlers.ContainsKey(ub.id))
		{
			healthBarFriendlyBarHandlers[ub.id].EndArmorCardEffect();
		}
	}

	/// <summary>
	/// A selected building is returned to its position and any pending placement is cancelled
	/// before the harvest buttons, timers and bubbles are hidden for editing.
	/// </summary>
	public void ActionsToDoBeforeOpeningMapEditor()
	{
		if (ControllerHelper.touchClicker != null)
		{
			ControllerHelper.touchClicker.ResetBuildingPositionIfBuildingIsSelected();
		}
		PressCancelIfOkAndCancelIsOpen();
		HideAllHarvestButtonsForMapEditorMode();
		HideAllTimersForMapEditorMode();
		HideAllBubblesForMapEditorMode();
	}
	public void ActionsToDoAfterMapEditorHasClosed()
	{
		// Looks for a sibling named "UICamera"; if none is found, SetSecondCamera does nothing.
		Transform uiCamera = base.transform.parent.FindChild("UICamera");
		InGameGUIController.SetSecondCamera(uiCamera);
		ShowAllHarvestButtonsAfterMapEditorMode();
		ShowAllTimersForMapEditorMode();
		ShowAllBubblesForMapEditorMode();
		// The five frame animators are force-hidden before the GUI goes back to the Basic state,
		// so the HUD is rebuilt from a hidden frame.
		topMid.GetComponent<UIFrameAnimator>().ForceHide();
		topRightCorner.GetComponent<UIFrameAnimator>().ForceHide();
		topLeftCorner.GetComponent<UIFrameAnimator>().ForceHide();
		botRightCorner.GetComponent<UIFrameAnimator>().ForceHide();
		botLeftCorner.GetComponent<UIFrameAnimator>().ForceHide();
		ChangeStateTo(InGameGUIState.Basic, true);
	ControllerHelper.inGameGUIController.tutorialSubMenu.ForceHideAdditionalInfoPopup();
	}
		
	/// <summary>
	/// Registers the given camera with the touch clicker and with the isometric camera component on
	/// the main camera's parent, which is used when present.
	/// </summary>
	public static void SetSecondCamera(Transform secondCamera)
	{
		if (secondCamera != null)
		{
			ControllerHelper.touchClicker.SetSecondCamera(secondCamera.gameObject);
			if (ControllerHelper.mainCamera != null && ControllerHelper.mainCamera.transform.parent != null)
			{
				IsometricCameraJalvovik ic = (ControllerHelper.mainCamera.transform.parent.GetComponent<IsometricCameraJalvovik>());
				if (ic != null)
				{
					ic.SetSecondCamera(secondCamera.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Uses the class name as the caller key, so a new action-result notification replaces the
	/// previous one.
	/// </summary>
	public void ShowRedNotificationText(ActionResult actionResult)
	{
		ShowRedNotificationText(LocalizationHelper.GetActionResultText(actionResult) + "!", typeof(InGameGUIController).Name);
	}

	/// <summary>
	/// Each callerMenu has at most one notification: the clone's name is the template name plus
	/// callerMenu, and a child with that name is destroyed before the new one is added.
	/// </summary>
	public void ShowRedNotificationText(string newText, string callerMenu){
		//Destroy old alert if we have on
		if(notificationParent.transform.FindChild(redNotificationText.name + callerMenu) != null){
			Destroy(notificationParent.transform.FindChild(redNotificationText.name + callerMenu).gameObject);
		}
		redNotificationText.SetActive(true);
		GameObject notification = NGUITools.AddChild(notificationParent, redNotificationText);
		notification.transform.localScale = redNotificationText.transform.localScale;
		notification.name = redNotificationText.name + callerMenu;
		// The font is swapped before the text is set, so the text renders in the chosen font.
		GUIHelper.ChangeToAsianFontIfNeeded(notification.GetComponent<UILabel>(),asianFontLoader.LoadCorrectAsianFont());
		notification.GetComponent<UILabel>().text = newText;
		notification.GetComponent<NotificationHandler>().Init();
		redNotificationText.SetActive(false);
	}

	public void ShowAllianceJoinBonusNotification() {
		// Invoke finds the target by its string name, so renaming the private method would stop
		// the call without a compile error.
		Invoke("ShowAllianceJoinBonusNotificationDelayed", 2f);
	}

	private void ShowAllianceJoinBonusNotificationDelayed()
	{
		// The localized format string receives the reward amount, and "user" is the caller key
		// that lets a repeat replace this notice.
		ShowPositiveNotificationText(String.Format(TextManager.GetText("YOU_HAVE_RECEIVED_FREE_ALLIANCE_TOKENS"), GVar.Instance.joinAllianceRewardAllianceMoney), "user", ColorHelper.AlliancePopupText);
	}

	public void ShowPositiveNotificationText(string newText, string callerMenu, string colorTag){
		//Destroy old alert if we have on
		if(notificationParent.transform.FindChild(whiteNotificationText.name + callerMenu) != null){
			Destroy(notificationParent.transform.FindChild(whiteNotificationText.name + callerMenu).gameObject);
		}
		whiteNotificationText.SetActive(true);
		GameObject notification = NGUITools.AddChild(notificationParent, whiteNotificationText);
		notification.transform.localScale = whiteNotificationText.transform.localScale;
		notification.name = whiteNotificationText.name + callerMenu;
		// The colour tag is put in front of the text, so the label shows the text in that colour.
		notification.GetComponent<UILabel>().text = colorTag + newText;
		notification.GetComponent<NotificationHandler>().Init();
		whiteNotificationText.SetActive(false);
	}
	
	/// <summary>
	/// Context buttons 1 to 7 map to buttonActions indices 0 to 6.
	/// </summary>
	public void ContextButton1Clicked()
	{
		DoContextButtonAction(buttonActions[0]);
	}
	public void ContextButton2Clicked()
	{
		DoContextButtonAction(buttonActions[1]);
	}
	public void ContextButton3Clicked()
	{
		DoContextButtonAction(buttonActions[2]);
	}
	public void ContextButton4Clicked()
	{
		DoContextButtonAction(buttonActions[3]);
	}
	public void ContextButton5Clicked()
	{
		DoContextButtonAction(buttonActions[4]);
	}
	public void ContextButton6Clicked()
	{
		DoContextButtonAction(buttonActions[5]);
	}
	public void ContextButton7Clicked()
	{
		DoContextButtonAction(buttonActions[6]);
	}
	public void OkButtonClicked()
	{
		// This click-time stamp is shared with CancelButtonClicked, so OK and Cancel are debounced
		// together.
		if (!GUIHelper.IsGoodClickTimeFor(ref okAndCancelLastClickTime))
			return;
		if (isOkButtonGrey)
			return;
		
		// The cap depends on the HQ level; e.g. with 3 built and a cap of 3 the red notice is
		// shown and nothing else happens.
		int amount = GVar.Instance.playerBase.CountBuildingsOfType(newBuildingType);
		
		int maxAmount = GVar.Instance.GetBuildingMaxAmountInHqLevel(newBuildingType, GVar.Instance.playerBase.GetHQ().level);
		if(amount >= maxAmount){
			ShowRedNotificationText(TextManager.GetText("ALREADY_BUILT_MAXIMUM_AMOUNT_OF") + LocalizationHelper.GetLocalizedBuildingType(newBuildingType) + "!" , typeof(ShopSubMenu).ToString());
			return;
		}
		
		Vector2i newPosition;
		GameResource cost = GVar.Instance.GetBuildingBuildCost(newBuildingType); 

		// Mines, construction yards and decorations skip the free-engineer check; any other
		// building needs at least one free engineer.
		if (GVar.Instance.playerBase.GetFreeEngineers() < 1 && newBuildingType != Base.BuildingType.AAMine && newBuildingType != Base.BuildingType.APMine
				&& newBuildingType != Base.BuildingType.ATMine && newBuildingType != Base.BuildingType.EMPMine && newBuildingType != Base.BuildingType.ConstructionYard
			&& !GVar.Instance.IsBuildingDecoration(newBuildingType) && newBuildingType != Base.BuildingType.ConstructionYard_VIP){//at least 1 engineer has to be free, mines are not included in the check

			ShowFinishWithMedalsPopup(true);
			ChangeStateTo(InGameGUIState.Basic, true);

			// Offers to finish the cheapest building under work. Its medal price comes from the
			// remaining build time, or else the remaining upgrade time, or stays 0.
			BuildingBase upgradingBase = GVar.Instance.playerBase.GetCheapestToFinishBuildingUnderConstruction();
			if (upgradingBase != null)
			{
				int medals = 0;
				if (upgradingBase.IsBuildingUnderWork())
				{
					medals = GVar.Instance.ConvertTimeToMedals(upgradingBase.GetBuildTimeRemaining());
				}
				else if (upgradingBase.IsUpgradeUnderWork())
				{
					medals = GVar.Instance.ConvertTimeToMedals(upgradingBase.GetUpgradeTimeRemaining());
				}
				
				finishWithMedalsPopup.SetNewTopicText(TextManager.GetText("ALL_ENGINEERS_ARE_BUSY"));
				finishWithMedalsPopup.SetNewBodyText(TextManager.GetText("ALL_ENGINEERS_ARE_BUSY_BUILDING_DESCRIPTION"));
				finishWithMedalsPopup.SetNewButtonText(StringHelper.GetSpaceToResourceAmount(medals) + StringHelper.medalsTag);
				finishWithMedalsPopup.SetCompletePreviousAction(upgradingBase);

				
				// The shortfall is floored at 0. If it is positive, its medal price is added to
				// the finish price and the text is replaced. E.g. cost 500 coins with 300 held
				// gives a shortfall of 200 and medals += CalculateResourcesToMedals(200).
				if (cost.type == GameResource.ResourceType.Coins)
				{
					int notEnoughCoins = cost.amount - GVar.Instance.user.coins;
                    if (notEnoughCoins < 0)
                        notEnoughCoins = 0;
					if (notEnoughCoins > 0)
					{
						medals += Functions.CalculateResourcesToMedals(notEnoughCoins);
						finishWithMedalsPopup.SetNewBodyText(String.Format(TextManager.GetText("NOT_ENOUGH_COINS_DESCRIPTION_2"), StringHelper.GetSpaceToResourceAmount(notEnoughCoins)));
						finishWithMedalsPopup.SetNewButtonText(StringHelper.GetSpaceToResourceAmount(medals) + StringHelper.medalsTag);
					}
					
					finishWithMedalsPopup.SetNewBuildingAction(new GameResource(notEnoughCoins, GameResource.ResourceType.Coins), true);
				}
				else if (cost.type == GameResource.ResourceType.Supplies)
				{
					int notEnoughSupplies = cost.amount - GVar.Instance.user.supplies;
                    if (notEnoughSupplies < 0)
                        notEnoughSupplies = 0;
					if (notEnoughSupplies > 0)
					{
						medals += Functions.CalculateResourcesToMedals(notEnoughSupplies);
						finishWithMedalsPopup.SetNewBodyText(String.Format(TextManager.GetText("NOT_ENOUGH_STEEL_DESCRIPTION_2"), StringHelper.GetSpaceToResourceAmount(notEnoughSupplies)));
						finishWithMedalsPopup.SetNewButtonText(StringHelper.GetSpaceToResourceAmount(medals) + StringHelper.medalsTag);
					}
					
					finishWithMedalsPopup.SetNewBuildingAction(new GameResource(notEnoughSupplies, GameResource.ResourceType.Supplies), true);
				}
				else if (cost.type == GameResource.ResourceType.AllianceMoney)
				{
					int notEnoughAllianceMoney = cost.amount - GVar.Instance.user.allianceMoney;
                    if (notEnoughAllianceMoney < 0)
                        notEnoughAllianceMoney = 0;
					if (notEnoughAllianceMoney > 0)
					{
						medals += Functions.CalculateAllianceMoneyToMedals(notEnoughAllianceMoney);
						finishWithMedalsPopup.SetNewBodyText(String.Format(TextManager.GetText("NOT_ENOUGH_ALLIANCE_TOKENS_DESCRIPTION_3"), StringHelper.GetSpaceToResourceAmount(notEnoughAllianceMoney)));
						finishWithMedalsPopup.SetNewButtonText(StringHelper.GetSpaceToResourceAmount(medals) + StringHelper.medalsTag);
					}
					
					finishWithMedalsPopup.SetNewBuildingAction(new GameResource(notEnoughAllianceMoney, GameResource.ResourceType.AllianceMoney), true);
				}
			}
			else
			{
				// With no building under work, the popup instead offers to finish the cheapest
				// obstacle being removed, priced by its remaining destruct time.
				DestroyableBase destructingDestroyable = GVar.Instance.playerBase.GetCheapestToFinishDestroyable();
				if(destructingDestroyable != null)
				{
					int medals = GVar.Instance.ConvertTimeToMedals(destructingDestroyable.GetDestructTimeRemaining());
					
					finishWithMedalsPopup.SetNewTopicText(TextManager.GetText("ALL_ENGINEERS_ARE_BUSY"));
					finishWithMedalsPopup.SetNewBodyText(TextManager.GetText("ALL_ENGINEERS_ARE_BUSY_OBSTACLE_DESCRIPTION"));
					finishWithMedalsPopup.SetNewButtonText(StringHelper.GetSpaceToResourceAmount(medals) + StringHelper.medalsTag);
					finishWithMedalsPopup.SetCompletePreviousDestroyable(destructingDestroyable);

					// Applies the same shortfall rule as the building branch, with the _3 text
					// variants.
					if (cost.type == GameResource.ResourceType.Coins)
					{
						int notEnoughCoins = cost.amount - GVar.Instance.user.coins;
                        if (notEnoughCoins < 0)
                            notEnoughCoins = 0;
						if (notEnoughCoins > 0)
						{
							medals += Functions.CalculateResourcesToMedals(notEnoughCoins);
							finishWithMedalsPopup.SetNewBodyText(String.Format(TextManager.GetText("NOT_ENOUGH_COINS_DESCRIPTION_3"), StringHelper.GetSpaceToResourceAmount(notEnoughCoins)));
							finishWithMedalsPopup.SetNewButtonText(StringHelper.GetSpaceToResourceAmount(medals) + StringHelper.medalsTag);						
						}
					
						finishWithMedalsPopup.SetNewBuildingAction(new GameResource(notEnoughCoins, GameResource.ResourceType.Coins), true);
					}
					else if (cost.type == GameResource.ResourceType.Supplies)
					{
						int notEnoughSupplies = cost.amount - GVar.Instance.user.supplies;
                        if (notEnoughSupplies < 0)
                            notEnoughSupplies = 0;
						if (notEnoughSupplies > 0)
						{
							medals += Functions.CalculateResourcesToMedals(notEnoughSupplies);
							finishWithMedalsPopup.SetNewBodyText(String.Format(TextManager.GetText("NOT_ENOUGH_STEEL_DESCRIPTION_3"), StringHelper.GetSpaceToResourceAmount(notEnoughSupplies)));
							finishWithMedalsPopup.SetNewButtonText(StringHelper.GetSpaceToResourceAmount(medals) + StringHelper.medalsTag);
						}
						
						finishWithMedalsPopup.SetNewBuildingAction(new GameResource(notEnoughSupplies, GameResource.ResourceType.Supplies), true);
					}
				}
			}
			// No building is placed on this path; the popup only prepares finishing the earlier
			// work and covering the shortfall.
			return;
		}
		else if (!GVar.Instance.user.CanAfford(cost))
		{
			// For a plain shortfall the medal price is just the missing amount converted, and the
			// building action gets false instead of true.
			if (cost.type == GameResource.ResourceType.Coins)
			{
				ShowFinishWithMedalsPopup(true);
				
				int notEnoughCoins = cost.amount - GVar.Instance.user.coins;
				int medals = Functions.CalculateResourcesToMedals(notEnoughCoins);
				finishWithMedalsPopup.SetNotEnoughCoins(notEnoughCoins, medals);
				
				finishWithMedalsPopup.SetNewBuildingAction(new GameResource(notEnoughCoins, GameResource.ResourceType.Coins), false);
			}
			else if (cost.type == GameResource.ResourceType.Supplies)
			{
				ShowFinishWithMedalsPopup(true);
				
				int notEnoughSupplies = cost.amount - GVar.Instance.user.supplies;
				int medals = Functions.CalculateResourcesToMedals(notEnoughSupplies);
				finishWithMedalsPopup.SetNotEnoughSupplies(notEnoughSupplies, medals);
				
				finishWithMedalsPopup.SetNewBuildingAction(new GameResource(notEnoughSupplies, GameResource.ResourceType.Supplies), false);
			}
			else if (cost.type == GameResource.ResourceType.AllianceMoney)
			{
				ShowFinishWithMedalsPopup(true);
				
				int notEnoughAllianceMoney = cost.amount - GVar.Instance.user.allianceMoney;
				int medals = Functions.CalculateAllianceMoneyToMedals(notEnoughAllianceMoney);
				finishWithMedalsPopup.SetNotEnoughAllianceTokens(notEnoughAllianceMoney, medals);
					
				finishWithMedalsPopup.SetNewBuildingAction(new GameResource(notEnoughAllianceMoney, GameResource.ResourceType.AllianceMoney), false);
			}
			else if (cost.type == GameResource.ResourceType.Medals)
			{
				// Medal costs open no popup here; only the go-to-shop action is set, using the
				// number of missing medals.
				finishWithMedalsPopup.SetGoToShopAction(cost.amount - GVar.Instance.user.GetResourceAmount(GameResource.ResourceType.Medals));
			}

			return;
		}
		//Try to place the new building
		if (ControllerHelper.touchClicker.PlaceNewBuilding(newBuildingType, out newPosition))
		{
			// Resources are spent only after placement has succeeded, then usage is reported to
			// both statistics calls.
			GVar.Instance.user.UseResource(cost);
			Statistics.sendSuc(Statistics.MainID_UseRes, Statistics.SubID_NewBuilding,
			                   newBuildingType.ToString()+"|"+cost.type.ToString()+"|"+cost.amount);
			TDGAItem.OnUse(newBuildingType.ToString()+"-"+Statistics.SubID_NewBuilding, cost.amount);



			if (GVar.Instance.loadFromNet)
			{
				// The server is told about the new building only in network mode. Coordinates are
				// narrowed to byte.
				NetClient.SendNewBuildingCommand((int)newBuildingType, (byte)newPosition.x, (byte)newPosition.y);
			}

			// After placing a mine, if another is affordable and below the cap, a new placement of
			// the same type is started near the last one, so mines can be laid one after another.
			if (newBuildingType == Base.BuildingType.APMine || newBuildingType == Base.BuildingType.ATMine || newBuildingType == Base.BuildingType.AAMine || newBuildingType == Base.BuildingType.EMPMine)
			{
				// The cost is fetched again because the placed mine may change the next price.
				GameResource costNextMine = GVar.Instance.GetBuildingBuildCost(newBuildingType);
				if (GVar.Instance.user.CanAfford(costNextMine))
				{
					int buildingAmount = GVar.Instance.playerBase.CountBuildingsOfType(newBuildingType);
					maxAmount = GVar.Instance.GetBuildingMaxAmountInHqLevel(newBuildingType, GVar.Instance.playerBase.GetHQ().level);
					if(buildingAmount < maxAmount) //there are more mines to build
					{
						// Searches from the just-placed position, with 2 passed to the search, for
						// a free spot for the next mine.
						Vector2i adjustedPosition = GVar.Instance.playerMap.GetCurrentMap().FindNearestSuitablePositionOfLocation(newPosition, 2);
						Vector3 worldCoordinateFromMapPosition = Positioner.GetWorldCoordinateFromMapPosition(adjustedPosition);
						ControllerHelper.touchClicker.SetupNewBuildingToPosition(ControllerHelper.resourceGUI.GetPrefabByType(newBuildingType), GVar.Instance.GetBuildingSize(newBuildingType), newBuildingType, worldCoordinateFromMapPosition);
					}
				}
			}		
		}
	}

	public void CancelButtonClicked()
	{
		if (!GUIHelper.IsGoodClickTimeFor(ref okAndCancelLastClickTime))
			return;
		CancelAction();
	}
	
	public void BackToBaseButtonClicked()
	{
		StartBackToOwnBase(GetSceneChangeFadeInTime());
	}
	/// <summary>
	/// The black-cloud fade and the coroutine wait both use fadeTime, so the scene loads once the
	/// fade has run.
	/// </summary>
	private void StartBackToOwnBase(float fadeTime)
	{
		FadeInBlackClouds(true);
		StartCoroutine(LoadOwnBaseAfterDelay(fadeTime));
	}
	
	IEnumerator LoadOwnBaseAfterDelay(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		// Slot 1 and OurHq are set and returningToOwnBase is flagged before the load, so the next
		// scene can read them.
		GVar.Instance.saveSystem.SetCurrentSaveSlotNumber(1);
		GVar.Instance.playerMap.ChangeMapModeTo(PlayerMap.MapMode.OurHq);
		
		GVar.Instance.returningToOwnBase = true;
		Application.LoadLevel(SceneHelper.GetNameOfNextSceneToLoad());
	}

	/// <summary>
	/// Public coroutine the caller starts. Slot 2, the visited player id and VisitHq are set before
	/// the scene loads.
	/// </summary>
	public IEnumerator LoadVisitLevelAfterDelay(float waitTime, long playerId)
	{
		yield return new WaitForSeconds(waitTime);
		
		GVar.Instance.saveSystem.SetCurrentSaveSlotNumber(2);
		GVar.Instance.visitPlayerId = playerId;
		GVar.Instance.playerMap.ChangeMapModeTo(PlayerMap.MapMode.VisitHq);
		
		Application.LoadLevel(SceneHelper.GetNameOfNextSceneToLoad());
	}
	
	/// <summary>
	/// Closing marks every battle log entry as checked after the forced cleanup, then tells the
	/// building controller and, in network mode, the server.
	/// </summary>
	public void CloseMessageDialogButtonClicked()
	{
		if (!GUIHelper.IsGoodClickTimeFor(ref messageDialogLastClickTime))
			return;
		
		HideMessageDialog(true);
		
		GVar.Instance.user.ForceCleanBattleLogDefenceMessagesIfNeeded();
		
		for (int i=0; i<GVar.Instance.user.battleLog.Count; i++)
		{
			GVar.Instance.user.battleLog[i].isCheckedInMessageLog = true;
		}
		
		if (ControllerHelper.buildingController != null)
		{
			ControllerHelper.buildingController.AttackLogMessageDialogClosed();
		}
		
		if (GVar.Instance.loadFromNet)
		{
			NetClient.SendCommand("CloseAttackLog", 0);
		}
	}
	
	public void EndTutorialButtonClicked(){
		// The tutorial UI is hidden before the tutorial state is ended.
		HideTutorial(false);
		GVar.Instance.user.tutorial.EndTutorial();
	}

	void CancelAction(){
		ControllerHelper.touchClicker.CancelNewBuilding();
	}
	
	/// <summary>
	/// Cancels only while the OK/Cancel bar is showing, so it is a no-op if no placement is
	/// pending.
	/// </summary>
	public void PressCancelIfOkAndCancelIsOpen()
	{
		if (okCancelVisible)
			CancelAction();
	}
}
