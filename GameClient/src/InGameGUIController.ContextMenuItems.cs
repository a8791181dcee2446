using System;
using System.Collections.Generic;
using UnityEngine;

public partial class InGameGUIController : MonoBehaviour
{
	public void ShowChatMenu(bool withAnimation)
	{
		if (chatMenuVisible)
		{
			return;
		}
		chatMenuVisible = true;
		chatSubMenu.ShowSubMenu(withAnimation);
	}

	public void HideChatMenu(bool withAnimation)
	{
		if (!chatMenuVisible)
		{
			return;
		}
		chatMenuVisible = false;
		if (chatSubMenu != null)
		{
			chatSubMenu.HideSubMenu(withAnimation);
		}
	}

	/// <summary>
	/// While visible, Update keeps the Ok/Cancel pair over its target; hidden, it waits off screen.
	/// </summary>
	public void ShowOkCancel(bool withAnimation)
	{
		if (okCancelVisible)
		{
			return;
		}
		okCancelVisible = true;
		MoveHudElement(okCancelParent, okCancelShowPosition, withAnimation);
	}

	public void HideOkCancel(bool withAnimation)
	{
		if (!okCancelVisible)
		{
			return;
		}
		okCancelVisible = false;
		MoveHudElement(okCancelParent, okCancelHidePosition, withAnimation);
	}

	public void HideShowVideo()
	{
		if (!showVideoVisible)
		{
			return;
		}
		showVideoVisible = false;
		MoveHudElement(showVideoParent, showVideoHidePosition, false);
	}

	/// <summary>
	/// Empties the building text. Setting a new text (SetBuildingText) shows it again, so this has no
	/// early return: every tap on empty ground clears it.
	/// </summary>
	public void HideBuildingText(bool withAnimation)
	{
		buildingTextVisible = false;
		buildingTextBuilding = null;
		RestBuildingText();
	}

	private void MoveHudElement(GameObject element, Vector3 localPosition, bool withAnimation)
	{
		if (withAnimation)
		{
			TweenPosition.Begin(element, tweenDuration / 6f, localPosition);
		}
		else
		{
			element.transform.localPosition = localPosition;
		}
	}

	/// <summary>
	/// Fills the context menu with the actions of what the player last tapped, a building or a
	/// destroyable, and the building text with its name. Returns true when the menu has buttons: it
	/// then takes the bottom of the screen and the bottom corner buttons step aside.
	/// </summary>
	public bool UpdateContextMenuItems()
	{
		if (contextButtons == null || ControllerHelper.touchClicker == null)
		{
			return false;
		}
		List<ContextMenuButtonAction> actions = new List<ContextMenuButtonAction>();
		// Per button, the time to finish now with medals, shown over it.
		Dictionary<ContextMenuButtonAction, TimeSpan> finishTimes = new Dictionary<ContextMenuButtonAction, TimeSpan>();
		BuildingBase bb = null;
		string title = string.Empty;
		string armour = string.Empty;
		if (ControllerHelper.touchClicker.GetLastHitType() == TouchClicker.SelectedType.Destructable)
		{
			DestroyableBase db = ControllerHelper.touchClicker.GetLastClickedDestroyable();
			if (db != null)
			{
				if (db.IsDestructionUnderWork())
				{
					actions.Add(ContextMenuButtonAction.FinishDestructNow);
					actions.Add(ContextMenuButtonAction.CancelDestruct);
					finishTimes[ContextMenuButtonAction.FinishDestructNow] = db.GetDestructTimeRemaining();
				}
				else
				{
					actions.Add(ContextMenuButtonAction.Destruct);
				}
				title = LocalizationHelper.GetDestroyableName(db.destroyableType);
			}
		}
		else if (ControllerHelper.touchClicker.GetLastHitType() == TouchClicker.SelectedType.Building)
		{
			bb = ControllerHelper.touchClicker.GetLastClickedBuilding();
		}
		if (bb != null)
		{
			actions.Add(ContextMenuButtonAction.Info);
			if (bb.IsBuildingUnderWork())
			{
				actions.Add(ContextMenuButtonAction.FinishBuildNow);
				actions.Add(ContextMenuButtonAction.CancelBuild);
				finishTimes[ContextMenuButtonAction.FinishBuildNow] = bb.GetBuildTimeRemaining();
			}
			else if (bb.IsUpgradeUnderWork())
			{
				actions.Add(ContextMenuButtonAction.FinishUpgradeNow);
				actions.Add(ContextMenuButtonAction.CancelUpgrade);
				finishTimes[ContextMenuButtonAction.FinishUpgradeNow] = bb.GetUpgradeTimeRemaining();
			}
			else
			{
				AddBuildingActions(bb, actions);
			}
			title = LocalizationHelper.GetLocalizedBuildingType(bb.buildingType) + " " + TextManager.GetText("LEVEL_CAPITAL") + bb.level;
			armour = bb.IsArmourUpgradeBuilding() ? "+" + bb.armourLevel : string.Empty;
		}
		if (contextBuildingLabel != null)
		{
			contextBuildingLabel.text = title;
		}
		if (contextBuildingReinforcementLabel != null)
		{
			contextBuildingReinforcementLabel.text = armour;
		}
		int count = Math.Min(actions.Count, Math.Min(contextButtons.Length, buttonActions.Length));
		harvestButtonIndex = -1;
		for (int i = 0; i < contextButtons.Length; i++)
		{
			bool used = i < count;
			contextButtons[i].SetActive(used);
			if (i < buttonActions.Length)
			{
				buttonActions[i] = used ? actions[i] : ContextMenuButtonAction.Nothing;
			}
			if (!used)
			{
				RemoveContextMenuButtonTimerIfItExists(contextButtons[i], "Top");
				RemoveContextMenuButtonTimerIfItExists(contextButtons[i], "Bottom");
				continue;
			}
			bool hasFinishTime = finishTimes.ContainsKey(actions[i]);
			if (hasFinishTime)
			{
				CreateOrReinitContextMenuButtonTimerText(contextButtons[i], finishTimes[actions[i]], "Top");
			}
			else
			{
				RemoveContextMenuButtonTimerIfItExists(contextButtons[i], "Top");
				contextButtons[i].transform.Find("Label - Top").GetComponent<UILabel>().text = string.Empty;
			}
			// The boost button tells how long the building's boost still runs.
			if (actions[i] == ContextMenuButtonAction.Boost && bb.boostEndTime > GVar.Instance.timestamp)
			{
				CreateOrReinitContextMenuButtonTimerText(contextButtons[i], bb.boostEndTime - GVar.Instance.timestamp, "Bottom");
			}
			else
			{
				RemoveContextMenuButtonTimerIfItExists(contextButtons[i], "Bottom");
				contextButtons[i].transform.Find("Label - Bottom").GetComponent<UILabel>().text = string.Empty;
			}
			// The button's icon; it moves down to make room for the time over it.
			Transform icon = contextButtons[i].transform.Find("Sprite");
			icon.GetComponent<UISprite>().spriteName = SpriteNameHelper.GetContextButtonSpriteName(actions[i]);
			icon.localPosition = contextMenuSpriteLocalPosition + (hasFinishTime ? contextMenuButtonSpriteOffset : Vector3.zero);
			GUIHelper.UpdateBasicButtonState(contextButtons[i], true);
			if (actions[i] == ContextMenuButtonAction.Harvest)
			{
				harvestButtonIndex = i;
				harvestBuildingId = bb.id;
			}
		}
		if (harvestButtonIndex >= 0)
		{
			UpdateHarvestButtonInContextMenu();
		}
		AdjustContextMenuButtonPositions(count);
		return count > 0;
	}

	/// <summary>
	/// The actions of a finished building that is not being upgraded, in button order.
	/// </summary>
	private void AddBuildingActions(BuildingBase bb, List<ContextMenuButtonAction> actions)
	{
		Base.BuildingType type = bb.buildingType;
		if (GVar.Instance.IsBuildingDecoration(type))
		{
			actions.Add(ContextMenuButtonAction.SellDecoration);
			return;
		}
		if (bb.level < GVar.Instance.GetBuildingMaxLevel(type))
		{
			actions.Add(ContextMenuButtonAction.Upgrade);
		}
		bool harvest = bb.DoesSupport(BuildingBase.BuildingActions.Harvest);
		bool train = bb.DoesSupport(BuildingBase.BuildingActions.Train);
		bool develop = bb.DoesSupport(BuildingBase.BuildingActions.Develop);
		if (harvest)
		{
			actions.Add(ContextMenuButtonAction.Harvest);
		}
		if (train)
		{
			actions.Add(ContextMenuButtonAction.Train);
		}
		if (develop)
		{
			actions.Add(ContextMenuButtonAction.Develop);
		}
		if (harvest || train || develop || bb.IsDefenceBoostBuilding())
		{
			actions.Add(ContextMenuButtonAction.Boost);
		}
		if (bb.IsArmourUpgradeBuilding())
		{
			actions.Add(ContextMenuButtonAction.Reinforce);
		}
		switch (type)
		{
			case Base.BuildingType.AllianceBuilding:
				actions.Add(ContextMenuButtonAction.Alliance);
				actions.Add(ContextMenuButtonAction.AllianceWar);
				break;
			case Base.BuildingType.Reserve:
				actions.Add(ContextMenuButtonAction.SelectDefence);
				break;
			case Base.BuildingType.ResearchCenter:
				actions.Add(ContextMenuButtonAction.Research);
				break;
			case Base.BuildingType.Tesla:
				actions.Add(ContextMenuButtonAction.SelectShootMode);
				// Reloading is offered while charges are missing, here or in another tesla.
				if (((Tesla)bb).loadedAmount < GVar.Instance.teslaLoadedAmountMax)
				{
					actions.Add(ContextMenuButtonAction.Reload);
				}
				if (GVar.Instance.playerBase.GetAllTeslasReloadPrice().amount > 0)
				{
					actions.Add(ContextMenuButtonAction.ReloadAll);
				}
				break;
			case Base.BuildingType.AAMine:
			case Base.BuildingType.APMine:
			case Base.BuildingType.ATMine:
			case Base.BuildingType.EMPMine:
				// Likewise rearming, while this mine or another one has gone off.
				if (bb.needRearming)
				{
					actions.Add(ContextMenuButtonAction.Rearm);
				}
				if (GVar.Instance.playerBase.GetAllMinesRearmingPrice().amount > 0)
				{
					actions.Add(ContextMenuButtonAction.RearmAll);
				}
				break;
		}
	}
}
