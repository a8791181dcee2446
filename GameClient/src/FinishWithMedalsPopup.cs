/*
 * A confirmation popup in the HUD that offers medals in place of missing resources or unfinished
 * jobs. Each Set... or Show... call records an ActionType, together with the building, obstacle,
 * resource or callback it needs, in fields. FinishWithMedalsButtonClicked later reads those fields
 * back. The positive button closes the popup, optionally finishes the previous job, pays the
 * shortfall through PayFor, and runs the recorded action. When medals run short, it reopens the
 * popup as a shop offer. Outcomes go to Report: a success refreshes the context menu, and a
 * failure shows red notification text.
 */
using UnityEngine;

/// <summary>
/// The HUD's confirmation popup: pay the missing resources, or finish another job at once, with
/// medals; confirm a boost, a finish, a cancel, a sale, a link or a language; or go to the shop for
/// missing medals. A Set...Action call chooses what the positive button
/// (FinishWithMedalsButtonClicked) does, the SetNew...Text and SetNotEnough... calls its texts.
/// actionType is Nothing while the popup is closed.
/// </summary>
public class FinishWithMedalsPopup : SubMenuBase
{
	/// <summary>
	/// Every value except Nothing has a case in FinishWithMedalsButtonClicked. A click while the
	/// action is Nothing only closes the popup.
	/// </summary>
	public enum ActionType
	{
		Nothing,
		Callback,
		GoToShop,
		CompletePrevious,
		NewBuilding,
		Destroyable,
		Boost,
		RearmMine,
		RearmAllMines,
		ReloadTesla,
		ReloadAllTeslas,
		CancelBuilding,
		CancelBuildingUpgrade,
		CancelDestroyable,
		SellDecoration,
		ChangeLanguage,
		PayThenCallback
	}

	/// <summary>
	/// Read and cleared by this class. The Set... methods write it together with its targets, and
	/// HideSubMenu resets it.
	/// </summary>
	public ActionType actionType;

	public UILabel topicLabel;

	public UILabel bodyLabel;

	public UILabel buttonLabel;

	/// <summary>
	/// The flag in the language question.
	/// </summary>
	public UISprite iconSprite;

	/// <summary>
	/// Set by ShowConfirmation and SetPayThenCallbackAction. If its result is true, the popup is
	/// reopened.
	/// </summary>
	private CallAfterPositiveButton callAfterPositiveButton;

	/// <summary>
	/// The building that the Boost, RearmMine, ReloadTesla, cancel and sale actions act on; null
	/// for whole-base actions.
	/// </summary>
	private BuildingBase targetBuilding;

	/// <summary>
	/// The obstacle that a Destroyable action clears.
	/// </summary>
	private DestroyableBase targetDestroyable;

	/// <summary>
	/// The lacking resource the medals pay for; for the Tesla reloads, the whole reload price.
	/// </summary>
	private GameResource resource;

	/// <summary>
	/// When all engineers are busy, the job to finish with medals first.
	/// </summary>
	private BuildingBase previousBuilding;

	/// <summary>
	/// Paired with previousBuilding: each SetCompletePrevious... call sets one of the two and nulls
	/// the other. CompletePrevious checks previousBuilding first.
	/// </summary>
	private DestroyableBase previousDestroyable;

	/// <summary>
	/// Only SetNewBuildingAction and SetDestroyableAction set this. They must set it after
	/// SetAction, because SetAction clears it.
	/// </summary>
	private bool finishPreviousFirst;

	/// <summary>
	/// The language that ChangeLanguage stored, handed to the settings menu when the player
	/// confirms.
	/// </summary>
	private LocalizationLanguages language;

	public override void HideSubMenu(bool withAnimation)
	{
		// The icon is hidden here so the flag shown by ChangeLanguage does not carry over into the
		// next offer.
		actionType = ActionType.Nothing;
		callAfterPositiveButton = null;
		iconSprite.gameObject.SetActive(false);
		base.HideSubMenu(withAnimation);
	}

	public void SetNewTopicText(string text)
	{
		topicLabel.text = text;
	}

	public void SetNewBodyText(string text)
	{
		bodyLabel.text = text;
	}

	public void SetNewButtonText(string text)
	{
		buttonLabel.text = text;
	}

	public void SetNotEnoughCoins(int lacking, int medals)
	{
		// The key names the text entries NOT_ENOUGH_COINS and NOT_ENOUGH_COINS_DESCRIPTION.
		SetNotEnoughTexts("COINS", lacking, medals);
	}

	public void SetNotEnoughSupplies(int lacking, int medals)
	{
		// Supplies use the STEEL text keys.
		SetNotEnoughTexts("STEEL", lacking, medals);
	}

	public void SetNotEnoughAllianceTokens(int lacking, int medals)
	{
		SetNotEnoughTexts("ALLIANCE_TOKENS", lacking, medals);
	}

	public void SetNotEnoughResources(int lacking, int medals)
	{
		SetNotEnoughTexts("RESOURCES", lacking, medals);
	}

	/// <summary>
	/// Opens the popup itself: the callers only know that medals are missing.
	/// </summary>
	public void SetGoToShopAction(int lackingMedals)
	{
		SetTexts(TextManager.GetText("NOT_ENOUGH_MEDALS"),
			string.Format(TextManager.GetText("NOT_ENOUGH_MEDALS_DESCRIPTION"), StringHelper.GetSpaceToResourceAmount(lackingMedals)),
			TextManager.GetText("BUTTON_GO_TO_SHOP"));
		actionType = ActionType.GoToShop;
		parentScript.ShowFinishWithMedalsPopup(true);
	}

	public void SetCompletePreviousAction(BuildingBase building)
	{
		previousBuilding = building;
		previousDestroyable = null;
		// SetAction clears the building and obstacle targets. The job to finish stays in the
		// previous... fields instead. The caller opens the popup itself.
		SetAction(ActionType.CompletePrevious, null, null, null);
	}

	public void SetCompletePreviousDestroyable(DestroyableBase destroyable)
	{
		previousBuilding = null;
		previousDestroyable = destroyable;
		SetAction(ActionType.CompletePrevious, null, null, null);
	}

	/// <summary>
	/// Places the new building of the Ok/Cancel pair once the medals have paid for what it lacks
	/// (and, with finishPrevious, for the job that keeps the engineers busy).
	/// </summary>
	public void SetNewBuildingAction(GameResource lacking, bool finishPrevious)
	{
		// Called before finishPreviousFirst is set, because SetAction resets that flag to false.
		SetAction(ActionType.NewBuilding, null, null, lacking);
		finishPreviousFirst = finishPrevious;
	}

	public void SetDestroyableAction(DestroyableBase destroyable, GameResource lacking, bool finishPrevious)
	{
		SetAction(ActionType.Destroyable, null, destroyable, lacking);
		finishPreviousFirst = finishPrevious;
	}

	public void SetBoostAction(BuildingBase building, GameResource lacking)
	{
		SetAction(ActionType.Boost, building, null, lacking);
	}

	public void SetRearmMineAction(BuildingBase building, GameResource lacking)
	{
		SetAction(ActionType.RearmMine, building, null, lacking);
	}

	public void SetRearmAllMinesAction(GameResource lacking)
	{
		SetAction(ActionType.RearmAllMines, null, null, lacking);
	}

	public void SetReloadTeslaAction(BuildingBase building, GameResource reloadCost)
	{
		// reloadCost is the full price. The medals later cover only the part the user lacks at
		// click time.
		SetAction(ActionType.ReloadTesla, building, null, reloadCost);
	}

	public void SetReloadAllTeslasAction(GameResource reloadCost)
	{
		SetAction(ActionType.ReloadAllTeslas, null, null, reloadCost);
	}

	/// <summary>
	/// The medals pay for what is lacking, then the callback does the job (a unit's training or research).
	/// </summary>
	public void SetPayThenCallbackAction(GameResource lacking, CallAfterPositiveButton positiveAction)
	{
		SetAction(ActionType.PayThenCallback, null, null, lacking);
		// Stored after SetAction, which does not touch the callback field.
		callAfterPositiveButton = positiveAction;
	}

	public void SetCancelBuildingAction(BuildingBase building)
	{
		// Questions use the shared OK button text. The caller opens the popup afterwards.
		SetQuestion("CANCEL_BUILDING", LocalizationHelper.GetLocalizedBuildingType(building.buildingType));
		SetAction(ActionType.CancelBuilding, building, null, null);
	}

	public void SetCancelBuildingUpgradeAction(BuildingBase building)
	{
		SetQuestion("CANCEL_UPGRADE", LocalizationHelper.GetLocalizedBuildingType(building.buildingType));
		SetAction(ActionType.CancelBuildingUpgrade, building, null, null);
	}

	public void SetCancelDestroyable(DestroyableBase destroyable)
	{
		SetQuestion("CANCEL_DESTRUCT", LocalizationHelper.GetDestroyableName(destroyable.destroyableType));
		SetAction(ActionType.CancelDestroyable, null, destroyable, null);
	}

	public void SetSellDecoration(BuildingBase building)
	{
		SetQuestion("SELL_DECORATION", LocalizationHelper.GetLocalizedBuildingType(building.buildingType));
		SetAction(ActionType.SellDecoration, building, null, null);
	}

	public void ShowBoostConfirmationPopup(string boostText, int price, CallAfterPositiveButton positiveAction)
	{
		ShowConfirmation(TextManager.GetText("BOOST"), boostText, StringHelper.GetSpaceToResourceAmount(price) + StringHelper.allianceTag, positiveAction);
	}

	public void ShowFinishBuildConfirmationPopup(Base.BuildingType buildingType, int medals, CallAfterPositiveButton positiveAction)
	{
		ShowConfirmation(TextManager.GetText("FINISH_NOW"), LocalizationHelper.GetLocalizedBuildingType(buildingType), StringHelper.GetSpaceToResourceAmount(medals) + StringHelper.medalsTag, positiveAction);
	}

	public void ShowFinishUpgradeConfirmationPopup(Base.BuildingType buildingType, int medals, CallAfterPositiveButton positiveAction)
	{
		ShowFinishBuildConfirmationPopup(buildingType, medals, positiveAction);
	}

	public void ExternalLinkWarningPopup(CallAfterPositiveButton openLink)
	{
		ShowConfirmation(TextManager.GetText("EXTERNAL_LINK"), TextManager.GetText("EXTERNAL_LINK_DESCRIPTION"), TextManager.GetText("BUTTON_OK"), openLink);
	}

	public void ChangeLanguage(LocalizationLanguages newLanguage, string languageName, string flagSpriteName)
	{
		SetQuestion("CHANGE_LANGUAGE", languageName);
		language = newLanguage;
		iconSprite.spriteName = flagSpriteName;
		iconSprite.gameObject.SetActive(true);
		// Unlike the other questions, this one opens the popup itself.
		actionType = ActionType.ChangeLanguage;
		parentScript.ShowFinishWithMedalsPopup(true);
	}

	public void FinishWithMedalsCloseButtonClicked()
	{
		parentScript.HideFinishWithMedalsPopup(true);
	}

	/// <summary>
	/// The positive button. The popup closes first, since what the action does next may open it
	/// again with another offer.
	/// </summary>
	public void FinishWithMedalsButtonClicked()
	{
		// Repeated taps within GUIHelper's minimum interval are ignored.
		if (!GUIHelper.IsGoodClickTimeFor(ref lastClickTime))
		{
			return;
		}
		// Both fields are copied before the popup closes, because HideSubMenu clears them.
		ActionType action = actionType;
		CallAfterPositiveButton callback = callAfterPositiveButton;
		parentScript.HideFinishWithMedalsPopup(true);
		User user = GVar.Instance.user;
		switch (action)
		{
			case ActionType.Callback:
				// A true result reopens the popup with whatever texts and action the callback left
				// in it.
				if (callback())
				{
					parentScript.ShowFinishWithMedalsPopup(true);
				}
				break;
			case ActionType.GoToShop:
				parentScript.OpenRechageShop();
				break;
			case ActionType.CompletePrevious:
				CompletePrevious();
				break;
			case ActionType.NewBuilding:
				if (PayFor(resource))
				{
					// Once paid, the HUD's Ok is pressed, placing the pending building.
					parentScript.OkButtonClicked();
				}
				break;
			case ActionType.Destroyable:
				if (PayFor(resource))
				{
					Destruct();
				}
				break;
			case ActionType.Boost:
				if (PayFor(resource))
				{
					// Paying does not guarantee the boost starts. A failed start is reported, and
					// the boost view is only activated on success.
					ActionResult boostResult = targetBuilding.StartBoostNow();
					if (boostResult == ActionResult.Success)
					{
						parentScript.ActivateBoost(targetBuilding);
					}
					else
					{
						parentScript.ShowRedNotificationText(boostResult);
					}
				}
				break;
			case ActionType.RearmMine:
				if (PayFor(resource))
				{
					Report(targetBuilding.RearmMine());
				}
				break;
			case ActionType.RearmAllMines:
				if (PayFor(resource))
				{
					Report(GVar.Instance.playerBase.RearmAllMines());
				}
				break;
			case ActionType.ReloadTesla:
				// HowMuchMoreIsNeededFor turns the whole reload price into the amount still
				// missing. PayFor then buys nothing when that amount is 0 or less.
				if (PayFor(user.HowMuchMoreIsNeededFor(resource)))
				{
					Report(targetBuilding.ReloadTesla());
				}
				break;
			case ActionType.ReloadAllTeslas:
				if (PayFor(user.HowMuchMoreIsNeededFor(resource)))
				{
					Report(GVar.Instance.playerBase.ReloadAllTeslas());
				}
				break;
			case ActionType.CancelBuilding:
				parentScript.CancelCurrentBuild();
				break;
			case ActionType.CancelBuildingUpgrade:
				parentScript.CancelCurrentUpgrade();
				break;
			case ActionType.CancelDestroyable:
				parentScript.CancelCurrentDestroyable();
				break;
			case ActionType.SellDecoration:
				parentScript.SellCurrentDecoration();
				break;
			case ActionType.ChangeLanguage:
				parentScript.settingsSubMenu.ChangeLanguage(language);
				break;
			case ActionType.PayThenCallback:
				// Short-circuit evaluation: the callback runs only after the payment succeeds.
				if (PayFor(resource) && callback())
				{
					parentScript.ShowFinishWithMedalsPopup(true);
				}
				break;
		}
	}

	/// <summary>
	/// Every field that SetAction does not receive is left unchanged, except finishPreviousFirst,
	/// which it always resets.
	/// </summary>
	private void SetAction(ActionType type, BuildingBase building, DestroyableBase destroyable, GameResource lacking)
	{
		actionType = type;
		targetBuilding = building;
		targetDestroyable = destroyable;
		resource = lacking;
		finishPreviousFirst = false;
	}

	private void SetTexts(string topic, string body, string button)
	{
		topicLabel.text = topic;
		bodyLabel.text = body;
		buttonLabel.text = button;
	}

	private void SetQuestion(string topicKey, string body)
	{
		SetTexts(TextManager.GetText(topicKey), body, TextManager.GetText("BUTTON_OK"));
	}

	private void SetNotEnoughTexts(string resourceKey, int lacking, int medals)
	{
		// Example: the key "COINS" produces the topic NOT_ENOUGH_COINS, a description with the
		// lacking amount filled in, and a button showing the medal price.
		SetTexts(TextManager.GetText("NOT_ENOUGH_" + resourceKey),
			string.Format(TextManager.GetText("NOT_ENOUGH_" + resourceKey + "_DESCRIPTION"), StringHelper.GetSpaceToResourceAmount(lacking)),
			StringHelper.GetSpaceToResourceAmount(medals) + StringHelper.medalsTag);
	}

	private void ShowConfirmation(string topic, string body, string button, CallAfterPositiveButton positiveAction)
	{
		SetTexts(topic, body, button);
		// The Callback action runs positiveAction when the player confirms.
		actionType = ActionType.Callback;
		callAfterPositiveButton = positiveAction;
		parentScript.ShowFinishWithMedalsPopup(true);
	}

	/// <summary>
	/// Finishes the other job with medals, or offers the shop for the medals it lacks.
	/// </summary>
	private bool CompletePrevious()
	{
		bool done;
		int medalsNeeded;
		if (previousBuilding != null)
		{
			// A building still under construction is finished as a build; any other building is
			// finished as an upgrade.
			bool isBuild = previousBuilding.IsBuildingUnderWork();
			// The medal price is read before the finish attempt, so a failed attempt can still
			// report what was missing.
			medalsNeeded = isBuild ? previousBuilding.GetFinishBuildingNowMedalsNeed() : previousBuilding.GetUpgradeNowMedalsNeed();
			done = (isBuild ? previousBuilding.FinishBuildingNow() : previousBuilding.FinishUpgradeNow()) == ActionResult.Success;
		}
		else
		{
			medalsNeeded = previousDestroyable.GetFinishDestructNowMedalsNeed();
			done = previousDestroyable.FinishDestructNow() == ActionResult.Succeeded;
		}
		if (done)
		{
			parentScript.UpdateContextMenuItems();
		}
		else
		{
			// Example: if 12 medals are needed and the user holds 5, the shop is offered for 7.
			// SetGoToShopAction opens the popup again.
			SetGoToShopAction(medalsNeeded - GVar.Instance.user.medals);
		}
		return done;
	}

	/// <summary>
	/// Pays with medals for the other job (when asked) and for the lacking resource; false, with the
	/// shop offered, when the medals are not enough.
	/// </summary>
	private bool PayFor(GameResource lacking)
	{
		// The previous job is finished first. If that fails, nothing is bought and the shop offer
		// from CompletePrevious stands. If it succeeds but the purchase below fails, the job stays
		// finished.
		if (finishPreviousFirst && !CompletePrevious())
		{
			return false;
		}
		// An amount of 0 or less means nothing is lacking, so no medals are spent.
		if (lacking.amount <= 0 || GVar.Instance.user.BuyWithMedals(lacking))
		{
			return true;
		}
		// The shop offer asks for the medals the purchase needs minus the medals the user holds.
		SetGoToShopAction(GVar.Instance.user.CalculateNeededMedalsForResourceBuy(lacking) - GVar.Instance.user.medals);
		return false;
	}

	private void Destruct()
	{
		ActionResult result = targetDestroyable.Destruct();
		if (result == ActionResult.Success)
		{
			// The countdown is only attached when the obstacle's GUI target is found by its id.
			// The result is reported either way.
			Transform target = ControllerHelper.touchClicker.GetDestroyableGuiTargetWithId(targetDestroyable.id);
			if (target != null)
			{
				parentScript.SetupTimerToDestroyable(target, targetDestroyable, false);
			}
		}
		Report(result);
	}

	private void Report(ActionResult result)
	{
		// A success refreshes the context menu so it shows the new state. Any other result is
		// shown to the player as red text.
		if (result == ActionResult.Success)
		{
			parentScript.UpdateContextMenuItems();
		}
		else
		{
			parentScript.ShowRedNotificationText(result);
		}
	}
}
