/*
 * Runs the in-game overlay layer. It shows and hides modal popups, fades a full-screen black veil
 * and the cinematic bars with iTween, and places the floating building name label. It also creates
 * world-space widgets for each building: timers, harvest buttons, bubbles, health and fix bars,
 * and floating amount labels. Each widget is cloned from a template object with NGUITools.AddChild
 * and stored in a dictionary keyed by building or destroyable id. The Setup methods reuse or
 * retarget an existing entry, the IsThere and Find methods read those dictionaries, and the
 * map-editor methods loop over them. iTween calls back by method name into this component, so
 * those callback names must stay in step with the methods here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class InGameGUIController : MonoBehaviour
{
	/// <summary>
	/// The visibility flag is cleared before the null check, so the dialog counts as hidden even
	/// when no dialog object is assigned. A second call while it is hidden returns at once.
	/// </summary>
	public void HideMessageDialog(bool withAnimation)
	{
		if (!this.messageDialogVisible)
		{
			return;
		}
		this.messageDialogVisible = false;
		if (this.messageDialog != null)
		{
			this.messageDialog.HideSubMenu(withAnimation);
		}
	}

	/// <summary>
	/// Same flag-guarded pattern as HideMessageDialog, applied to the finish-with-medals popup.
	/// </summary>
	public void HideFinishWithMedalsPopup(bool withAnimation)
	{
		if (!this.finishWithMedalsVisible)
		{
			return;
		}
		this.finishWithMedalsVisible = false;
		if (this.finishWithMedalsPopup != null)
		{
			this.finishWithMedalsPopup.HideSubMenu(withAnimation);
		}
	}

	/// <summary>
	/// Sets the flag before ShowSubMenu, so a repeated call while the dialog is visible returns
	/// early and does not replay the show animation.
	/// </summary>
	public void ShowMessageDialog(bool withAnimation)
	{
		if (this.messageDialogVisible)
		{
			return;
		}
		this.messageDialogVisible = true;
		this.messageDialog.ShowSubMenu(withAnimation);
	}

	public void ShowFinishWithMedalsPopup(bool withAnimation)
	{
		if (this.finishWithMedalsVisible)
		{
			return;
		}
		this.finishWithMedalsVisible = true;
		this.finishWithMedalsPopup.ShowSubMenu(withAnimation);
	}

	/// <summary>
	/// The animated path fades from blackVeilStartColor to clear over 0.3 s. That start color may
	/// be the custom one set by the last ShowBlackVeil. iTween calls UpdateBlackVeilColor on this
	/// object for each step and MoveBlackVeilOutOfScreenAndDisableIt at the end, so the veil stays
	/// active and on screen until the fade ends.
	/// </summary>
	public void HideBlackVeil(bool withAnimation)
	{
		if (!this.blackVeilVisible)
		{
			return;
		}
		this.blackVeilVisible = false;
		if (withAnimation)
		{
			iTween.ValueTo(this.blackVeilSprite.gameObject, iTween.Hash(new object[]
			{
				"from",
				this.blackVeilStartColor,
				"to",
				Color.clear,
				"time",
				0.3f,
				"onupdatetarget",
				base.gameObject,
				"onupdate",
				"UpdateBlackVeilColor",
				"oncompletetarget",
				base.gameObject,
				"oncomplete",
				"MoveBlackVeilOutOfScreenAndDisableIt"
			}));
		}
		else if (this.blackVeilSprite != null)
		{
			// The instant path clears the color first and then moves and deactivates the parent
			// straight away.
			this.blackVeilSprite.color = Color.clear;
			this.MoveBlackVeilOutOfScreenAndDisableIt();
		}
	}

	public void ShowBlackVeil(bool withAnimation, bool customColor = false, Color setColor = default(Color))
	{
		if (this.blackVeilVisible)
		{
			return;
		}
		// Destroys any iTween still on the veil, such as a hide fade in progress. Otherwise its
		// oncomplete callback could move and disable the veil after this show has started.
		if (this.blackVeilSprite.gameObject.GetComponent<iTween>())
		{
			iTween[] components = this.blackVeilSprite.gameObject.GetComponents<iTween>();
			for (int i = 0; i < components.Length; i++)
			{
				UnityEngine.Object.Destroy(components[i]);
			}
		}
		this.blackVeilVisible = true;
		// The parent is activated and moved to the origin before the color is set, so the fade-in
		// or the instant color is visible at once.
		this.MoveBlackVeilToScreenAndEnableIt();
		// Only a customColor of true uses setColor. The chosen color is stored, and a later
		// HideBlackVeil fades from it. For example, ShowBlackVeil(true, true, new
		// Color(0,0,0,0.5f)) fades from clear to half-transparent black, and the next hide fades
		// back from that half-black.
		this.blackVeilStartColor = ((!customColor) ? this.blackVeilStartColorOrg : setColor);
		if (withAnimation)
		{
			iTween.ValueTo(this.blackVeilSprite.gameObject, iTween.Hash(new object[]
			{
				"from",
				Color.clear,
				"to",
				this.blackVeilStartColor,
				"time",
				0.3f,
				"onupdatetarget",
				base.gameObject,
				"onupdate",
				"UpdateBlackVeilColor"
			}));
		}
		else
		{
			this.blackVeilSprite.color = this.blackVeilStartColor;
		}
	}

	/// <summary>
	/// No visibility flag is kept, so every call re-activates the bars and restarts their color.
	/// The last operand of the guard uses Unity's implicit bool conversion, which is false for a
	/// missing or destroyed sprite.
	/// </summary>
	public void ShowCinematicBars(bool withAnimation)
	{
		if (this.cinematicBarsParent != null && this.cinematicBarTopUISprite != null && this.cinematicBarBottomUISprite)
		{
			this.cinematicBarsParent.SetActive(true);
			// Kills running tweens on the bars, such as a hide whose DisableCinematicBars callback
			// would otherwise deactivate the parent after this show.
			if (this.cinematicBarsParent.GetComponentsInChildren<iTween>().Length > 0)
			{
				iTween[] componentsInChildren = this.cinematicBarsParent.gameObject.GetComponentsInChildren<iTween>();
				for (int i = 0; i < componentsInChildren.Length; i++)
				{
					UnityEngine.Object.Destroy(componentsInChildren[i]);
				}
			}
			if (withAnimation)
			{
				// Both tweens report to UpdateCinematicBarsColor, which writes both sprites.
				// Because the two tweens share the same from, to and time values, their writes
				// agree.
				iTween.ValueTo(this.cinematicBarTopUISprite.gameObject, iTween.Hash(new object[]
				{
					"from",
					Color.clear,
					"to",
					this.cinematicBarsStartColor,
					"time",
					0.3f,
					"onupdatetarget",
					base.gameObject,
					"onupdate",
					"UpdateCinematicBarsColor"
				}));
				iTween.ValueTo(this.cinematicBarBottomUISprite.gameObject, iTween.Hash(new object[]
				{
					"from",
					Color.clear,
					"to",
					this.cinematicBarsStartColor,
					"time",
					0.3f,
					"onupdatetarget",
					base.gameObject,
					"onupdate",
					"UpdateCinematicBarsColor"
				}));
			}
			else
			{
				this.cinematicBarTopUISprite.color = this.cinematicBarsStartColor;
				this.cinematicBarBottomUISprite.color = this.cinematicBarsStartColor;
			}
		}
	}

	/// <summary>
	/// Unlike ShowCinematicBars, this does not touch the parent's active state up front. The parent
	/// stays active until the fade ends, or until the instant branch calls DisableCinematicBars.
	/// </summary>
	public void HideCinematicBars(bool withAnimation)
	{
		if (this.cinematicBarsParent != null && this.cinematicBarTopUISprite != null && this.cinematicBarBottomUISprite)
		{
			if (this.cinematicBarsParent.GetComponentsInChildren<iTween>().Length > 0)
			{
				iTween[] componentsInChildren = this.cinematicBarsParent.gameObject.GetComponentsInChildren<iTween>();
				for (int i = 0; i < componentsInChildren.Length; i++)
				{
					UnityEngine.Object.Destroy(componentsInChildren[i]);
				}
			}
			if (withAnimation)
			{
				// Both tweens name DisableCinematicBars as their completion callback, so it may
				// run twice. A second SetActive(false) has no further effect.
				iTween.ValueTo(this.cinematicBarTopUISprite.gameObject, iTween.Hash(new object[]
				{
					"from",
					this.cinematicBarsStartColor,
					"to",
					Color.clear,
					"time",
					0.3f,
					"onupdatetarget",
					base.gameObject,
					"onupdate",
					"UpdateCinematicBarsColor",
					"oncompletetarget",
					base.gameObject,
					"oncomplete",
					"DisableCinematicBars"
				}));
				iTween.ValueTo(this.cinematicBarBottomUISprite.gameObject, iTween.Hash(new object[]
				{
					"from",
					this.cinematicBarsStartColor,
					"to",
					Color.clear,
					"time",
					0.3f,
					"onupdatetarget",
					base.gameObject,
					"onupdate",
					"UpdateCinematicBarsColor",
					"oncompletetarget",
					base.gameObject,
					"oncomplete",
					"DisableCinematicBars"
				}));
			}
			else
			{
				this.cinematicBarTopUISprite.color = Color.clear;
				this.cinematicBarBottomUISprite.color = Color.clear;
				this.DisableCinematicBars();
			}
		}
	}

	/// <summary>
	/// The onupdate target for both veil tweens. Each call receives the interpolated color for that
	/// step.
	/// </summary>
	public void UpdateBlackVeilColor(Color newColor)
	{
		this.blackVeilSprite.color = newColor;
	}

	private void MoveBlackVeilOutOfScreenAndDisableIt()
	{
		// The veil is parked at blackVeilHidePosition as well as deactivated.
		// MoveBlackVeilToScreenAndEnableIt brings it back to the origin.
		this.blackVeilParent.transform.localPosition = this.blackVeilHidePosition;
		this.blackVeilParent.SetActive(false);
	}

	private void MoveBlackVeilToScreenAndEnableIt()
	{
		this.blackVeilParent.SetActive(true);
		this.blackVeilParent.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Each sprite is null-checked on its own, so one missing bar does not stop the other from
	/// updating.
	/// </summary>
	public void UpdateCinematicBarsColor(Color newColor)
	{
		if (this.cinematicBarTopUISprite != null)
		{
			this.cinematicBarTopUISprite.color = newColor;
		}
		if (this.cinematicBarBottomUISprite != null)
		{
			this.cinematicBarBottomUISprite.color = newColor;
		}
	}

	private void DisableCinematicBars()
	{
		if (this.cinematicBarsParent != null)
		{
			this.cinematicBarsParent.SetActive(false);
		}
	}

	public Base.BuildingType GetNewBuildingType()
	{
		return this.newBuildingType;
	}

	public void SetNewBuildingType(Base.BuildingType buildingType)
	{
		this.newBuildingType = buildingType;
	}

	public void SetShowVideoTransform(Transform target)
	{
		this.showVideoTarget = target;
	}

	/// <summary>
	/// Stores the follow target and whether an extra offset is wanted. Both values are kept for
	/// later use and nothing else happens here.
	/// </summary>
	public void SetOkCancelFollowTransform(Transform target, bool doWeWantAdditionalOffset)
	{
		this.okCancelTarget = target;
		this.useAdditionalOkCancelOffset = doWeWantAdditionalOffset;
	}

	/// <summary>
	/// The unshifted target is stored first, so RepositionBuildingTextAfterOneFrameDelay recomputes
	/// from the base point and the one-unit lift is not stacked. With isDestroyable false,
	/// buildingTextBuilding must be non-null for any timer lookup to happen.
	/// </summary>
	public void RepositionBuildingText(Vector3 target, bool isDestroyable = false)
	{
		this.buildingTextOriginalPos = target;
		bool hasTimer = false;
		if (this.buildingTextBuilding != null || isDestroyable)
		{
			if (!isDestroyable)
			{
				hasTimer = (this.IsThereTrainOrDevelopTimerForBuilding(this.buildingTextBuilding.id) || this.IsThereUpgradeOrBuildTimerForBuilding(this.buildingTextBuilding.id));
			}
			else
			{
				// Destroyable objects only check the build and upgrade dictionary, because
				// SetupTimerToDestroyable stores destruction timers there under the destroyable
				// id.
				hasTimer = this.IsThereUpgradeOrBuildTimerForBuilding(this.buildingTextObjectId);
			}
		}
		if (hasTimer)
		{
			target += new Vector3(0f, 1f, 0f);
		}
		// For example, target (10,0,5) with a timer becomes (10,1,5). The label's parent is then
		// pulled 2 units toward the camera along the reversed camera forward, so the label draws
		// in front of the building.
		this.buildingTextLabel.transform.parent.position = target + -this.worldCam.transform.forward * 2f;
	}

	/// <summary>
	/// Acts only when the label currently shows this exact building. It then waits one frame before
	/// recomputing from the stored original position.
	/// </summary>
	public void RecheckBuildingTextPositionIfNeeded(int buildingId)
	{
		if (this.buildingTextBuilding != null && this.buildingTextBuilding.id == buildingId)
		{
			base.StartCoroutine(this.RepositionBuildingTextAfterOneFrameDelay());
		}
	}

	private IEnumerator RepositionBuildingTextAfterOneFrameDelay()
	{
		yield return null;
		this.RepositionBuildingText(this.buildingTextOriginalPos, false);
		yield break;
	}

	/// <summary>
	/// Empties all four labels but leaves buildingTextBuilding and buildingTextObjectId unchanged.
	/// </summary>
	public void RestBuildingText()
	{
		if (this.buildingTextLabel != null)
		{
			this.buildingTextLabel.text = string.Empty;
		}
		if (this.buildingLevelLabel != null)
		{
			this.buildingLevelLabel.text = string.Empty;
		}
		if (this.contextBuildingLabel != null)
		{
			this.contextBuildingLabel.text = string.Empty;
		}
		if (this.contextBuildingReinforcementLabel != null)
		{
			this.contextBuildingReinforcementLabel.text = string.Empty;
		}
	}

	/// <summary>
	/// A building whose type has a maximum level of 1 gets an empty level label. Storing bb lets
	/// RepositionBuildingText and RecheckBuildingTextPositionIfNeeded look up its timers by id.
	/// </summary>
	public void SetBuildingText(BuildingBase bb)
	{
		GUIHelper.ChangeToAsianFontIfNeeded(this.buildingTextLabel, this.asianFontLoader.LoadCorrectAsianFont());
		this.buildingTextLabel.text = ColorHelper.ColorToNguiHex(ColorHelper.nameYellow) + LocalizationHelper.GetLocalizedBuildingType(bb.buildingType) + "��������";
		GUIHelper.ChangeToAsianFontIfNeeded(this.buildingLevelLabel, this.asianFontLoader.LoadCorrectAsianFont());
		if (GVar.Instance.GetBuildingMaxLevel(bb.buildingType) == 1)
		{
			this.buildingLevelLabel.text = string.Empty;
		}
		else
		{
			this.buildingLevelLabel.text = ColorHelper.ColorToNguiHex(ColorHelper.levelGreen) + TextManager.GetText("LEVEL_CAPITAL") + bb.level;
		}
		this.buildingTextlastLevelNumber = bb.level;
		this.buildingTextBuilding = bb;
	}

	/// <summary>
	/// This overload has no building instance, so buildingTextBuilding is cleared. A later
	/// RepositionBuildingText with isDestroyable false will then skip the timer lift. The level is
	/// shown from the argument, but the last level number is set to 1.
	/// </summary>
	public void SetBuildingText(Base.BuildingType buildingType, int level)
	{
		GUIHelper.ChangeToAsianFontIfNeeded(this.buildingTextLabel, this.asianFontLoader.LoadCorrectAsianFont());
		this.buildingTextLabel.text = ColorHelper.ColorToNguiHex(ColorHelper.nameYellow) + LocalizationHelper.GetLocalizedBuildingType(buildingType);
		GUIHelper.ChangeToAsianFontIfNeeded(this.buildingLevelLabel, this.asianFontLoader.LoadCorrectAsianFont());
		if (GVar.Instance.GetBuildingMaxLevel(buildingType) == 1)
		{
			this.buildingLevelLabel.text = string.Empty;
		}
		else
		{
			this.buildingLevelLabel.text = ColorHelper.ColorToNguiHex(ColorHelper.levelGreen) + TextManager.GetText("LEVEL_CAPITAL") + level;
		}
		this.buildingTextlastLevelNumber = 1;
		this.buildingTextBuilding = null;
	}

	/// <summary>
	/// Destroyables have no level, so the level label is emptied and the last level number becomes
	/// -1. The id is kept in buildingTextObjectId for RepositionBuildingText's destroyable path.
	/// </summary>
	public void SetBuildingText(DestroyableBase db)
	{
		GUIHelper.ChangeToAsianFontIfNeeded(this.buildingTextLabel, this.asianFontLoader.LoadCorrectAsianFont());
		this.buildingTextLabel.text = ColorHelper.ColorToNguiHex(ColorHelper.nameYellow) + LocalizationHelper.GetDestroyableName(db.destroyableType);
		this.buildingLevelLabel.text = string.Empty;
		this.buildingTextObjectId = db.id;
		this.buildingTextBuilding = null;
		this.buildingTextlastLevelNumber = -1;
	}

	/// <summary>
	/// Training and develop timers share one dictionary, so each building gets at most one of them.
	/// A training request while a live develop timer exists does nothing.
	/// </summary>
	public void SetupTimerToTraining(Transform target, BuildingBase bb, bool isFromLevelStart)
	{
		// A destroyed Unity object compares equal to null, so a destroyed timer still held in the
		// dictionary is replaced with a fresh one.
		if (!this.developAndTrainTimerGameObjects.ContainsKey(bb.id) || this.developAndTrainTimerGameObjects[bb.id] == null)
		{
			this.developAndTrainTimerGameObjects[bb.id] = this.SetupTimerBase(target, bb.id, "Train");
			this.developAndTrainTimerGameObjects[bb.id].GetComponent<TimerHandler>().InitTimerHandler(target, bb, TimerHandler.TimerMode.Training, isFromLevelStart);
		}
	}

	public void SetupTimerToDevelop(Transform target, BuildingBase bb, bool isFromLevelStart)
	{
		if (!this.developAndTrainTimerGameObjects.ContainsKey(bb.id) || this.developAndTrainTimerGameObjects[bb.id] == null)
		{
			this.developAndTrainTimerGameObjects[bb.id] = this.SetupTimerBase(target, bb.id, "Develop");
			this.developAndTrainTimerGameObjects[bb.id].GetComponent<TimerHandler>().InitTimerHandler(target, bb, TimerHandler.TimerMode.Develop, isFromLevelStart);
		}
	}

	public bool IsThereTrainOrDevelopTimerForBuilding(int buildingId)
	{
		return this.developAndTrainTimerGameObjects.ContainsKey(buildingId) && this.developAndTrainTimerGameObjects[buildingId] != null;
	}

	/// <summary>
	/// Clones the timer template under the template's own parent at unit scale and turns it to
	/// match worldCamRotation. It names the clone "Timer", then the type, then the id, so
	/// "TimerTrain42" for building 42. Callers must still initialize the added TimerHandler.
	/// </summary>
	private GameObject SetupTimerBase(Transform target, int idOfObject, string timerTypeName = "")
	{
		GameObject timer = NGUITools.AddChild(this.timerCloneable.transform.parent.gameObject, this.timerCloneable);
		timer.transform.localScale = Vector3.one;
		timer.transform.rotation = this.worldCamRotation;
		timer.transform.position = target.position;
		GUIHelper.ChangeToAsianFontIfNeeded(timer.transform.Find("Timer").GetComponent<UILabel>(), this.asianFontLoader.LoadCorrectAsianFont());
		timer.name = "Timer" + timerTypeName + idOfObject;
		timer.AddComponent<TimerHandler>();
		return timer;
	}

	/// <summary>
	/// Assigns the dictionary entry without checking for an existing one, so the entry always
	/// points at the newest timer for that id. The context menu is refreshed afterwards.
	/// </summary>
	public void SetupTimerToBuilding(Transform target, BuildingBase bb, TimerHandler.TimerMode timerMode, bool isFromLevelStart)
	{
		GameObject timer = this.SetupTimerBase(target, bb.id, timerMode.ToString());
		timer.GetComponent<TimerHandler>().InitTimerHandler(target, bb, timerMode, isFromLevelStart);
		this.buildAndUpgradeTimerGameObjects[bb.id] = timer;
		this.UpdateContextMenuItems();
	}

	public void SetupTimerToDestroyable(Transform target, DestroyableBase db, bool isFromLevelStart)
	{
		// Destruction timers are created only in Home map mode.
		if (GVar.Instance.playerMap.GetCurrentMapMode() != PlayerMap.MapMode.Home)
		{
			return;
		}
		GameObject timer = this.SetupTimerBase(target, db.id, "Destruction");
		// Destruction timers use InitDestruct with an offset of 0.75 units along the camera's up
		// vector, and they share the build and upgrade dictionary.
		timer.GetComponent<TimerHandler>().InitDestruct(target, db, 0.75f * this.worldCam.transform.up, isFromLevelStart);
		this.buildAndUpgradeTimerGameObjects[db.id] = timer;
		this.UpdateContextMenuItems();
	}

	public bool IsThereUpgradeOrBuildTimerForBuilding(int buildingId)
	{
		return this.buildAndUpgradeTimerGameObjects.ContainsKey(buildingId) && this.buildAndUpgradeTimerGameObjects[buildingId] != null;
	}

	/// <summary>
	/// Returns null when the id has no entry.
	/// </summary>
	public TimerHandler GetBuildUpgradesAndDestroyablesTimerHandler(int id)
	{
		TimerHandler result = null;
		if (this.buildAndUpgradeTimerGameObjects.ContainsKey(id))
		{
			result = this.buildAndUpgradeTimerGameObjects[id].GetComponent<TimerHandler>();
		}
		return result;
	}

	/// <summary>
	/// Only in Home map mode, and only for buildings that support Harvest. An existing button is
	/// retargeted. Otherwise a clone is made that keeps the template's scale, faces
	/// worldCamRotation and is named after the building id.
	/// </summary>
	public void SetupHarvestButtonToBuilding(Vector3 target, BuildingBase bb)
	{
		if (GVar.Instance.playerMap.GetCurrentMapMode() != PlayerMap.MapMode.Home)
		{
			return;
		}
		if (!bb.DoesSupport(BuildingBase.BuildingActions.Harvest))
		{
			return;
		}
		if (this.harvestButtonGameObjects.ContainsKey(bb.id))
		{
			this.harvestButtonGameObjects[bb.id].GetComponent<HarvestHandler>().SetNewTarget(target);
		}
		else
		{
			GameObject harvestButton = NGUITools.AddChild(this.harvestButtonCloneable.transform.parent.gameObject, this.harvestButtonCloneable);
			harvestButton.transform.localScale = this.harvestButtonCloneable.transform.localScale;
			harvestButton.transform.rotation = this.worldCamRotation;
			harvestButton.transform.position = target;
			harvestButton.name = "HarvestButton" + bb.id;
			harvestButton.AddComponent<HarvestHandler>();
			harvestButton.GetComponent<HarvestHandler>().Init(bb);
			this.harvestButtonGameObjects[bb.id] = harvestButton;
		}
	}

	public void SetupBubbleToBuilding(Vector3 target, BuildingBase bb)
	{
		if (GVar.Instance.playerMap.GetCurrentMapMode() != PlayerMap.MapMode.Home)
		{
			return;
		}
		// Bubbles are limited to the nine building types listed here. Any other type returns with
		// no bubble.
		if (bb.buildingType != Base.BuildingType.AllianceBuilding && bb.buildingType != Base.BuildingType.Barracks && bb.buildingType != Base.BuildingType.Hangar && bb.buildingType != Base.BuildingType.VehicleFactory && bb.buildingType != Base.BuildingType.EliteBarracks && bb.buildingType != Base.BuildingType.TechnologyCenter && bb.buildingType != Base.BuildingType.Reserve && bb.buildingType != Base.BuildingType.Tesla && bb.buildingType != Base.BuildingType.ResearchCenter)
		{
			return;
		}
		// A Reserve gets a bubble only if its id is in the user's one-time bubble list.
		if (bb.buildingType == Base.BuildingType.Reserve && !GVar.Instance.user.DoesOneTimeBubbleListContain(bb.id))
		{
			return;
		}
		// No bubble is created or retargeted while construction or an upgrade is under way.
		if (bb.IsBuildingUnderWork() || bb.IsUpgradeUnderWork())
		{
			return;
		}
		if (this.buildBubblesGameObjects.ContainsKey(bb.id))
		{
			this.buildBubblesGameObjects[bb.id].GetComponent<BuildingBubbleHandler>().SetNewTarget(target);
		}
		else
		{
			GameObject bubble = NGUITools.AddChild(this.buildingBubbleCloneable.transform.parent.gameObject, this.buildingBubbleCloneable);
			bubble.transform.localScale = this.buildingBubbleCloneable.transform.localScale;
			bubble.transform.rotation = this.worldCamRotation;
			// A new bubble sits 2.5 units above the target. An existing bubble is retargeted
			// through SetNewTarget with the unshifted target.
			bubble.transform.position = target + new Vector3(0f, 2.5f, 0f);
			bubble.name = "BuildingBubble" + bb.id;
			bubble.AddComponent<BuildingBubbleHandler>();
			bubble.GetComponent<BuildingBubbleHandler>().Init(bb);
			this.buildBubblesGameObjects[bb.id] = bubble;
		}
	}

	/// <summary>
	/// Returns null when the building has no harvest button entry.
	/// </summary>
	public HarvestHandler FindHarvestHandlerWithBuildingId(int buildingId)
	{
		HarvestHandler result = null;
		if (this.harvestButtonGameObjects.ContainsKey(buildingId))
		{
			result = this.harvestButtonGameObjects[buildingId].GetComponent<HarvestHandler>();
		}
		return result;
	}

	/// <summary>
	/// Starts a coroutine that waits waitTime seconds before spawning the floating label.
	/// </summary>
	public void DebugHitDamage(string amountText, Vector3 target, Color textColor, float endAlpha, float duration, float waitTime)
	{
		base.StartCoroutine(this.WaitToDebugHitDamage(amountText, target, textColor, endAlpha, duration, waitTime));
	}

	private IEnumerator WaitToDebugHitDamage(string amountText, Vector3 target, Color textColor, float endAlpha, float duration, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		this.DoDebugHitDamage(amountText, target, textColor, endAlpha, duration);
		yield break;
	}

	/// <summary>
	/// Clones the harvest amount label at 0.75 of its template scale. The color tweens to endAlpha
	/// over the given duration with EaseIn, and the label rises 20 units over duration plus 0.1 s.
	/// When the position tween finishes, it sends DestroyItself to the label, so the fade ends
	/// before removal.
	/// </summary>
	private void DoDebugHitDamage(string amountText, Vector3 target, Color textColor, float endAlpha, float duration)
	{
		GameObject damageLabel = NGUITools.AddChild(this.harvestAmountLabelCloneable.transform.parent.gameObject, this.harvestAmountLabelCloneable.gameObject);
		damageLabel.GetComponent<UILabel>().text = amountText;
		damageLabel.GetComponent<UILabel>().color = textColor;
		damageLabel.transform.rotation = this.worldCamRotation;
		damageLabel.transform.position = target;
		damageLabel.transform.localScale = this.harvestAmountLabelCloneable.transform.localScale * 0.75f;
		Color to = new Color(textColor.r, textColor.g, textColor.b, endAlpha);
		TweenColor tweenColor = TweenColor.Begin(damageLabel, duration, to);
		tweenColor.method = UITweener.Method.EaseIn;
		TweenPosition tweenPosition = TweenPosition.Begin(damageLabel, duration + 0.1f, target + new Vector3(0f, 20f, 0f));
		tweenPosition.eventReceiver = damageLabel;
		tweenPosition.callWhenFinished = "DestroyItself";
	}

	/// <summary>
	/// A delayed wrapper around SetupHarvestAmount, using WaitForSeconds inside a coroutine.
	/// </summary>
	public void SetupHarvestAmountAfterDelay(string amountText, Vector3 target, Color textColor, float endAlpha, float duration, float waitTime)
	{
		base.StartCoroutine(this.SetupHarvestAmountAfterWait(amountText, target, textColor, endAlpha, duration, waitTime));
	}

	private IEnumerator SetupHarvestAmountAfterWait(string amountText, Vector3 target, Color textColor, float endAlpha, float duration, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		this.SetupHarvestAmount(amountText, target, textColor, endAlpha, duration);
		yield break;
	}

	/// <summary>
	/// Uses the same tween pair as DoDebugHitDamage, but at full template scale and rising only 5
	/// units. For example, with duration 1 the alpha reaches endAlpha at 1.0 s and the label stops
	/// and is destroyed at 1.1 s.
	/// </summary>
	public void SetupHarvestAmount(string amountText, Vector3 target, Color textColor, float endAlpha, float duration)
	{
		GameObject amountLabel = NGUITools.AddChild(this.harvestAmountLabelCloneable.transform.parent.gameObject, this.harvestAmountLabelCloneable.gameObject);
		amountLabel.GetComponent<UILabel>().text = amountText;
		amountLabel.GetComponent<UILabel>().color = textColor;
		amountLabel.transform.rotation = this.worldCamRotation;
		amountLabel.transform.position = target;
		amountLabel.transform.localScale = this.harvestAmountLabelCloneable.transform.localScale;
		Color to = new Color(textColor.r, textColor.g, textColor.b, endAlpha);
		TweenColor tweenColor = TweenColor.Begin(amountLabel, duration, to);
		tweenColor.method = UITweener.Method.EaseIn;
		TweenPosition tweenPosition = TweenPosition.Begin(amountLabel, duration + 0.1f, target + new Vector3(0f, 5f, 0f));
		tweenPosition.eventReceiver = amountLabel;
		tweenPosition.callWhenFinished = "DestroyItself";
	}

	/// <summary>
	/// Entries whose objects are already destroyed are skipped.
	/// </summary>
	private void HideAllHarvestButtonsForMapEditorMode()
	{
		foreach (GameObject harvestButton in this.harvestButtonGameObjects.Values)
		{
			if (harvestButton != null)
			{
				harvestButton.GetComponent<HarvestHandler>().HideForMapEditor();
			}
		}
	}

	/// <summary>
	/// Each live button is shown again and then passed through SetupHarvestButtonToBuilding. That
	/// call takes the existing-key path, so it only retargets the button to the building's current
	/// GUI target. Outside Home map mode that call returns early and the position is left as it
	/// was.
	/// </summary>
	private void ShowAllHarvestButtonsAfterMapEditorMode()
	{
		foreach (KeyValuePair<int, GameObject> keyValuePair in this.harvestButtonGameObjects)
		{
			if (keyValuePair.Value != null)
			{
				keyValuePair.Value.GetComponent<HarvestHandler>().ShowForMapEditor();
				BuildingBase buildingWithId = GVar.Instance.GetCurrentBase().GetBuildingWithId(keyValuePair.Key);
				this.SetupHarvestButtonToBuilding(ControllerHelper.touchClicker.GetBuildingGuiTargetWithId(keyValuePair.Key).position, buildingWithId);
			}
		}
	}

	/// <summary>
	/// Covers both timer dictionaries, so train, develop, build, upgrade and destruction timers are
	/// all hidden.
	/// </summary>
	private void HideAllTimersForMapEditorMode()
	{
		foreach (GameObject timer in this.developAndTrainTimerGameObjects.Values)
		{
			if (timer != null)
			{
				timer.GetComponent<TimerHandler>().HideForMapEditor();
			}
		}
		foreach (GameObject timer in this.buildAndUpgradeTimerGameObjects.Values)
		{
			if (timer != null)
			{
				timer.GetComponent<TimerHandler>().HideForMapEditor();
			}
		}
	}

	/// <summary>
	/// The counterpart of HideAllTimersForMapEditorMode. It re-shows timers in both dictionaries
	/// without repositioning them.
	/// </summary>
	private void ShowAllTimersForMapEditorMode()
	{
		foreach (GameObject timer in this.developAndTrainTimerGameObjects.Values)
		{
			if (timer != null)
			{
				timer.GetComponent<TimerHandler>().ShowForMapEditor();
			}
		}
		foreach (GameObject timer in this.buildAndUpgradeTimerGameObjects.Values)
		{
			if (timer != null)
			{
				timer.GetComponent<TimerHandler>().ShowForMapEditor();
			}
		}
	}

	/// <summary>
	/// Besides hiding every live bubble, this also hides the show-video element.
	/// </summary>
	private void HideAllBubblesForMapEditorMode()
	{
		foreach (GameObject bubble in this.buildBubblesGameObjects.Values)
		{
			if (bubble != null)
			{
				bubble.GetComponent<BuildingBubbleHandler>().HideForMapEditor();
			}
		}
		this.HideShowVideo();
	}

	/// <summary>
	/// Each live bubble is moved to its building's GUITarget child position before it is shown
	/// again.
	/// </summary>
	private void ShowAllBubblesForMapEditorMode()
	{
		foreach (KeyValuePair<int, GameObject> keyValuePair in this.buildBubblesGameObjects)
		{
			if (keyValuePair.Value != null)
			{
				BuildingBase buildingWithId = ControllerHelper.touchClicker.GetBuildingWithId(keyValuePair.Key);
				keyValuePair.Value.GetComponent<BuildingBubbleHandler>().SetNewTarget(buildingWithId.transform.FindChild(GVar.Instance.GUITarget).position);
				keyValuePair.Value.GetComponent<BuildingBubbleHandler>().ShowForMapEditor();
			}
		}
	}

	/// <summary>
	/// Both fill values are clamped to 0 through 1, so 1.3 becomes 1 and -0.2 becomes 0. Friendly
	/// bars are used only while the tutorial is Started and the current base is the player's base.
	/// In every other case an enemy bar is used, switched to battle style.
	/// </summary>
	public void SetupBarToBuilding(Transform target, BuildingBase bb, float healthFullness, float reinforcementFullness)
	{
		healthFullness = Mathf.Clamp(healthFullness, 0f, 1f);
		reinforcementFullness = Mathf.Clamp(reinforcementFullness, 0f, 1f);
		if (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Started && GVar.Instance.GetCurrentBase() == GVar.Instance.playerBase)
		{
			if (this.healthBarFriendlyBarHandlers.ContainsKey(bb.id) && this.healthBarFriendlyBarHandlers[bb.id] != null)
			{
				this.healthBarFriendlyBarHandlers[bb.id].SetBarNewValues(healthFullness, reinforcementFullness);
			}
			else
			{
				// The template is switched on briefly so the clone is created active, and then
				// switched off again. The armour flag is true only for armour-upgrade buildings
				// whose armourLevel is above 0.
				this.barFriendliesCloneable.SetActive(true);
				GameObject bar = NGUITools.AddChild(this.barFriendliesCloneable.transform.parent.gameObject, this.barFriendliesCloneable);
				bar.transform.localScale = this.barFriendliesCloneable.transform.localScale;
				bar.name = "Building_Bar" + bb.id;
				this.healthBarFriendlyBarHandlers[bb.id] = bar.GetComponent<BarHandler>();
				this.healthBarFriendlyBarHandlers[bb.id].Init(target, this.worldCam, bb.IsArmourUpgradeBuilding() && bb.armourLevel > 0);
				this.healthBarFriendlyBarHandlers[bb.id].SetBarNewValues(healthFullness, reinforcementFullness);
				this.barFriendliesCloneable.SetActive(false);
			}
		}
		else if (this.healthBarEnemyBuildingsBarHandlers.ContainsKey(bb.id) && this.healthBarEnemyBuildingsBarHandlers[bb.id] != null)
		{
			this.healthBarEnemyBuildingsBarHandlers[bb.id].SetBarNewValues(healthFullness, reinforcementFullness);
		}
		else
		{
			this.barEnemiesCloneable.SetActive(true);
			GameObject bar = NGUITools.AddChild(this.barEnemiesCloneable.transform.parent.gameObject, this.barEnemiesCloneable);
			bar.transform.localScale = this.barEnemiesCloneable.transform.localScale;
			bar.name = "Building_Bar" + bb.id;
			this.healthBarEnemyBuildingsBarHandlers[bb.id] = bar.GetComponent<BarHandler>();
			this.healthBarEnemyBuildingsBarHandlers[bb.id].Init(target, this.worldCam, bb.IsArmourUpgradeBuilding() && bb.armourLevel > 0);
			this.healthBarEnemyBuildingsBarHandlers[bb.id].ChangeToBattleBar();
			this.healthBarEnemyBuildingsBarHandlers[bb.id].SetBarNewValues(healthFullness, reinforcementFullness);
			this.barEnemiesCloneable.SetActive(false);
		}
	}

	/// <summary>
	/// Chooses the dictionary with the same tutorial and base test as SetupBarToBuilding. The entry
	/// is removed even when its object is already destroyed.
	/// </summary>
	public void RemoveBarFromBuilding(int buildingId)
	{
		if (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Started && GVar.Instance.GetCurrentBase() == GVar.Instance.playerBase)
		{
			if (this.healthBarFriendlyBarHandlers.ContainsKey(buildingId))
			{
				if (this.healthBarFriendlyBarHandlers[buildingId] != null)
				{
					UnityEngine.Object.Destroy(this.healthBarFriendlyBarHandlers[buildingId].gameObject);
				}
				this.healthBarFriendlyBarHandlers.Remove(buildingId);
			}
		}
		else if (this.healthBarEnemyBuildingsBarHandlers.ContainsKey(buildingId))
		{
			if (this.healthBarEnemyBuildingsBarHandlers[buildingId] != null)
			{
				UnityEngine.Object.Destroy(this.healthBarEnemyBuildingsBarHandlers[buildingId].gameObject);
			}
			this.healthBarEnemyBuildingsBarHandlers.Remove(buildingId);
		}
	}

	/// <summary>
	/// Always uses the friendly dictionary, whatever the tutorial state. If a bar already exists
	/// for the building, only its single value is updated. A new bar is initialized without the
	/// armour display.
	/// </summary>
	public void SetupFixBarToBuilding(Transform target, BuildingBase bb, float fullness)
	{
		fullness = Mathf.Clamp(fullness, 0f, 1f);
		if (this.healthBarFriendlyBarHandlers.ContainsKey(bb.id) && this.healthBarFriendlyBarHandlers[bb.id] != null)
		{
			this.healthBarFriendlyBarHandlers[bb.id].SetBarNewValue(fullness, false);
		}
		else
		{
			this.barFriendliesCloneable.SetActive(true);
			GameObject bar = NGUITools.AddChild(this.barFriendliesCloneable.transform.parent.gameObject, this.barFriendliesCloneable);
			bar.transform.localScale = this.barFriendliesCloneable.transform.localScale;
			bar.name = "Building_Bar" + bb.id;
			this.healthBarFriendlyBarHandlers[bb.id] = bar.GetComponent<BarHandler>();
			this.healthBarFriendlyBarHandlers[bb.id].Init(target, this.worldCam, false);
			this.healthBarFriendlyBarHandlers[bb.id].SetBarNewValue(fullness, false);
			this.barFriendliesCloneable.SetActive(false);
		}
	}

	/// <summary>
	/// Destroys the bar object if it still exists, then drops the entry from the friendly
	/// dictionary. Buildings with no entry are ignored.
	/// </summary>
	public void RemoveFixBarFromBuilding(BuildingBase bb)
	{
		if (this.healthBarFriendlyBarHandlers.ContainsKey(bb.id))
		{
			if (this.healthBarFriendlyBarHandlers[bb.id] != null)
			{
				UnityEngine.Object.Destroy(this.healthBarFriendlyBarHandlers[bb.id].gameObject);
			}
			this.healthBarFriendlyBarHandlers.Remove(bb.id);
		}
	}

	/// <summary>
	/// Records the heal duration for the unit id, overwriting any earlier value for that unit.
	/// </summary>
	public void ShowHealEffectForUnit(int unitId, float healDuration)
	{
		this.healingEffectDuration[unitId] = healDuration;
	}
}
