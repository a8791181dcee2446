/*
 * Drives part of the in-game HUD: the quit dialog, the cloud fade before a scene load, which HUD
 * groups are visible at each tutorial step, the alliance and warmaster layout of the top-left
 * corner, label localization, menu opening and several System.Timers timers. DoTutorialHUDHidings
 * picks one branch by comparing the step against four enum bounds in order, and the branches call
 * SetHudForAlliance, which shifts battle-rank children by a fixed amount that must stay paired
 * with allianceParent's active state. The timer handlers run on thread-pool threads and only set
 * fields such as setToShow, iapTimedOut and isHandlerTimer instead of touching scene objects.
 * Warmaster mode runs once, guarded by hasWarMasterCornerBeenSet, because its offsets and clones
 * add up on each run.
 */
using UnityEngine;
using System;
using System.Timers;
using System.Text; 
using System.Threading;

public partial class InGameGUIController : MonoBehaviour
{
	#region Quit Dialog functions
	/// <summary>
	/// Guarded by isQuitDialogSetupDone, so the Find lookups, font swaps and text assignments
	/// happen once per controller; later calls do nothing.
	/// </summary>
	private void SetupQuitDialog()
	{
		if(isQuitDialogSetupDone == false)
		{
			//We will localize the contents of the dialog window from here. Top and bottom buttons will be localized from their script ("Scripts/GUI/LabelLocalizer")

			//Topic
			UILabel topicLabel = androidExitDialog.transform.Find("Label - Topic").GetComponent<UILabel>();
			// The font is swapped before the text is assigned, and the same pair of steps is
			// repeated for the body and exit labels below.
			GUIHelper.ChangeToAsianFontIfNeeded(topicLabel, asianFontLoader.LoadCorrectAsianFont());
			topicLabel.text = TextManager.GetText("CONFIRM_EXIT_TOPIC").ToUpper();

			//Desc
			UILabel bodyLabel = androidExitDialog.transform.Find("Label - Body").GetComponent<UILabel>();
			GUIHelper.ChangeToAsianFontIfNeeded(bodyLabel, asianFontLoader.LoadCorrectAsianFont());
			bodyLabel.text = TextManager.GetText("CONFIRM_EXIT_DESCRIPTION");
			
			//Exit button
			UILabel exitLabel = androidExitDialog.transform.Find("Button - Claim/Label").GetComponent<UILabel>();
			GUIHelper.ChangeToAsianFontIfNeeded(exitLabel, asianFontLoader.LoadCorrectAsianFont());
			exitLabel.text = TextManager.GetText("BUTTON_EXIT");

			//These two button will take care of the actions.
			androidExitDialog.transform.Find("Button - X").GetComponent<UIButtonMessage>().functionName = "CloseExitDialog";
			androidExitDialog.transform.Find("Button - Claim").GetComponent<UIButtonMessage>().functionName = "RealGameExit";
			// The flag is set only after every lookup has succeeded, so an exception partway
			// through leaves it false and the next call runs the whole setup again.
			isQuitDialogSetupDone = true;
		}
	}
	private void CloseExitDialog()
	{
		// Only hides the dialog; its localized content stays in place, so showing it again needs
		// no new setup.
		androidExitDialog.SetActive(false);
	}
	private void RealGameExit()
	{
        // When PaySDK.showCmccexit() returns true, nothing else here runs: TalkingDataGA.OnEnd and
        // Application.Quit are both skipped.
        if (PaySDK.showCmccexit())
        {
            return;
        }
        
       	// The analytics session is ended before Application.Quit.
       	TalkingDataGA.OnEnd();
        Application.Quit();
	}
	#endregion
	
	#region Black clouds functions
	
	private void StartLevelLoadAfterBlackClouds()
	{
		FadeInBlackClouds(true);
		// The next scene name is resolved now, at call time. The load waits for the fade duration
		// plus 0.1 s, so with a 1.0 s fade it starts after 1.1 s, once the fade has finished.
		StartCoroutine(LoadLevelAfterDelay(SceneHelper.GetNameOfNextSceneToLoad(), blackCloudFadeDuration + 0.1f));
	}
	#endregion
	
	#region HUD hiding functions based on current tutorial state 
	/// <summary>
	/// Use the currently active step to determine HUD buttons should be visible or not. That was required to realease the buttons gradually for a better UX
	/// Steps are as follows:
	/// 0- Structures can be added from build menu and resources can be collected. Engineer can be sent.
	/// 1- Scountading button can be clicked to visit other player's base
	/// This is done with .SetActive for performance gains.
	/// </summary>
	/// <param name="currentStep">Current step.</param>
	public void DoTutorialHUDHidings(TutorialStep currentStep)
	{
		// The branches depend on TutorialStep enum order: each else-if tests "below the next
		// bound", so a step lands in the first band whose bound is greater than it. For example, a
		// step between BuildMarine1 and AttackButtonClicked takes the third branch. In this first
		// branch only dailyTasksButton and QuickChatBox are null-checked, so the other fields must
		// be assigned.
		if (currentStep < TutorialStep.BuildStructures1) //Clicked save name OK
		{
			topLeftCorner.SetActive(false);
			topMid.SetActive(false);
			botRightCorner.SetActive(false);

			editorButton.gameObject.SetActive(false);
            if (dailyTasksButton != null)
            { dailyTasksButton.gameObject.SetActive(false); }

			leaderBoardButton.gameObject.SetActive(false);
			chatButton.gameObject.SetActive(false);
			bagButton.gameObject.SetActive(false);
            allianceMoneyParent.SetActive(false);
            if (QuickChatBox != null)
            {
                QuickChatBox.SetActive(false);
            }
		}
		else if (currentStep < TutorialStep.BuildMarine1) //Target reached
        {
            if (botRightCorner != null)
            {
                botRightCorner.SetActive(true);
            }
            if (topLeftCorner != null)
            {
                topLeftCorner.SetActive(false);
            }
			if (topMid != null)
            {
                topMid.SetActive(false);
            }
			if (editorButton != null)
            {
                editorButton.gameObject.SetActive(false);
            }
			if (leaderBoardButton != null)
            {
                leaderBoardButton.gameObject.SetActive(false);
            }
			if (chatButton != null)
            {
                chatButton.gameObject.SetActive(false);
            }
            if (QuickChatBox != null)
            {
                QuickChatBox.SetActive(false);
            }
			if (bagButton != null)
            {
                bagButton.gameObject.SetActive(false);
            }
			if (allianceMoneyParent != null)
            {
                allianceMoneyParent.SetActive(false);
            }
			if (logsButton != null)
            {
                logsButton.SetActive(false);
            }
			if (settingsButton != null)
            {
                settingsButton.SetActive(false);
            }
            if (friendsButton != null)
            {
                friendsButton.SetActive(false);
            }
            if (dailyTasksButton != null)
            {
                dailyTasksButton.SetActive(false);
            }
            if (communityButton != null)
            {
                communityButton.SetActive(false);
            }
            if (eventButton != null)
            {
                eventButton.SetActive(false);
            }
            if (vipButton != null)
            {
                vipButton.SetActive(false);
            }
            if (BlackMarketButton != null)
            {
                BlackMarketButton.SetActive(false);
            }
			
		}
		else if (currentStep < TutorialStep.AttackButtonClicked) //Marine added or warehouse built
		{
			if (botRightCorner != null)
            {
                botRightCorner.SetActive(true);
            }
			if (topLeftCorner != null)
            {
                topLeftCorner.SetActive(false);
            }
			if (topMid != null)
            {
                topMid.SetActive(true);
            }
			if (editorButton != null)
            {
                editorButton.gameObject.SetActive(false);
            }
			if (leaderBoardButton != null)
            {
                leaderBoardButton.gameObject.SetActive(false);
            }
			if (chatButton != null)
            {
                chatButton.gameObject.SetActive(false);
            }
            if (QuickChatBox != null)
            {
                QuickChatBox.SetActive(false);
            }
			if (bagButton != null)
            {
                bagButton.gameObject.SetActive(false);
            }
			if (allianceMoneyParent != null)
            {
                allianceMoneyParent.SetActive(false);
            }
			if (logsButton != null)
            {
                logsButton.SetActive(false);
            }
			if (settingsButton != null)
            {
                settingsButton.SetActive(false);
            }
			if (friendsButton != null)
            {
                friendsButton.SetActive(false);
            }
            if (dailyTasksButton != null)
            {
                dailyTasksButton.SetActive(false);
            }
            if (communityButton != null)
            {
                communityButton.SetActive(false);
            }
			if (nameLevelParent != null)
            {
                nameLevelParent.SetActive(false);
            }
			if (allianceParent != null)
			{
				// SetHudForAlliance(false) only acts while allianceParent is still active, so it
				// must run before the deactivation below. Outside Home mode it moves the
				// battle-rank children back up; calling it after the deactivation would skip that
				// shift.
				SetHudForAlliance(false);
				allianceParent.SetActive(false);
			}
            if (eventButton != null)
            {
                eventButton.SetActive(false);
            }
            if (vipButton != null)
            {
                vipButton.SetActive(false);
            }
            if (BlackMarketButton != null)
            {
                BlackMarketButton.SetActive(false);
            }
		}
		else if (currentStep < TutorialStep.Finished) //Marines attacked G.Hill. war update is open now
		{
			botRightCorner.SetActive(true);
			topMid.SetActive(true);
		
			editorButton.gameObject.SetActive(false);
			leaderBoardButton.gameObject.SetActive(false);
			chatButton.gameObject.SetActive(false);
            if (QuickChatBox != null)
            {
                QuickChatBox.SetActive(false);
            }
			bagButton.gameObject.SetActive(false);
			allianceMoneyParent.SetActive(false);
			logsButton.SetActive(false);
			settingsButton.SetActive(false);
            if (friendsButton != null)
            {
                friendsButton.SetActive(false);
            }
            if (communityButton != null)
            {
                communityButton.SetActive(false);
            }
            if (dailyTasksButton != null)
            {
                dailyTasksButton.SetActive(false);
            }
            battleRankParent.SetActive(false);
			warButton.SetActive(false);
			nameLevelParent.SetActive(true);
			SetHudForAlliance(false);
			allianceParent.SetActive(false);
            if (eventButton != null)
            {
                eventButton.SetActive(false);
            }
            if (vipButton != null)
            {
                vipButton.SetActive(false);
            }
            if (BlackMarketButton != null)
            {
                BlackMarketButton.SetActive(false);
            }
			
			// Runs only when top-left is first revealed in this branch. Its frame animator and the
			// name/level and alliance animations are stopped, and both parents are set to local
			// position zero, so they appear at rest instead of mid-animation.
			if (!topLeftCorner.activeSelf)
			{
				topLeftCorner.SetActive(true);
				topLeftCorner.GetComponent<UIFrameAnimator>().ForceStop();
				nameLevelParent.GetComponent<Animation>().Stop();
				nameLevelParent.transform.localPosition = Vector3.zero;
				allianceParent.GetComponent<Animation>().Stop();
				allianceParent.transform.localPosition = Vector3.zero;
			}
		}
		else //Tutorial is finished
		{
			botRightCorner.SetActive(true);
			topLeftCorner.SetActive(true);
			topMid.SetActive(true);
		
			leaderBoardButton.SetActive(true);
			chatButton.SetActive(true);
            if (QuickChatBox != null)
            {
                QuickChatBox.SetActive(true);
            }
			bagButton.SetActive(true);
			battleRankParent.SetActive(true);
            nameLevelParent.SetActive(true);
			warParent.SetActive(true);
			medalsParent.SetActive(true);
			allianceMoneyParent.SetActive(true);
			settingsButton.SetActive(true);
            if (friendsButton != null)
            {
                friendsButton.SetActive(true);
            }
            battleButton.SetActive(true);


            // The community button also needs PaySDK.bShowCommunity(); when that returns false,
            // the button keeps the hidden state earlier branches gave it.
            if (communityButton != null && PaySDK.bShowCommunity())
            { communityButton.SetActive(true); }

            if (BlackMarketButton != null)
            {
                BlackMarketButton.SetActive(true);
            }
            // VIP visibility is left to updateVipIcon, which hides the button in SMS payment mode.
            updateVipIcon();
		}
	}
	#endregion
	
	#region HUD revealing
    /// <summary>
    /// Replaces the LabelTimeUpdater instead of reinitializing it, so each call restarts the
    /// countdown from the current user.shieldEndTime.
    /// </summary>
    public void ShieldTimeUpdated()
    {
        if (shieldDuration.gameObject.GetComponent<LabelTimeUpdater>() != null)
        {
            // DestroyImmediate is needed because Destroy waits until the end of the frame. With
            // Destroy, the GetComponent call below could return the old component instead of the
            // new one.
            DestroyImmediate(shieldDuration.gameObject.GetComponent<LabelTimeUpdater>());
        }

        shieldDuration.gameObject.AddComponent<LabelTimeUpdater>();
        shieldDuration.gameObject.GetComponent<LabelTimeUpdater>().Init(GVar.Instance.user.shieldEndTime, true);

        if (shieldIcon != null)
        {
            // The icon uses the server-side playerAndAllianceInfo ticks compared with GVar's
            // timestamp, not user.shieldEndTime. If that info is null, or its end tick is not
            // later than the timestamp, the inactive icon is shown.
            if (ServerGUIBridge.playerAndAllianceInfo != null && ServerGUIBridge.playerAndAllianceInfo.shieldEndTimeTicks > GVar.Instance.timestamp.Ticks)
            {
                shieldIcon.spriteName = "HD_hud_shield_icon_active";
            }
            else
            {
                shieldIcon.spriteName = "HD_hud_shield_icon";
            }
        }
            
    }
    /// <summary>
    /// Acts only on a change of state: false while allianceParent is active, or true while it is
    /// inactive; any other call does nothing. The battle-rank children move 50 units when
    /// IsUIRootIphoneHeight() is true and 115 otherwise, up when the block goes and down when it
    /// comes. Calls must therefore alternate to keep the positions consistent.
    /// </summary>
    public void SetHudForAlliance(bool isInAlliance)
	{
		if (!isInAlliance)
		{
			if(allianceParent.activeSelf)
			{
                // In Home map mode, "not in alliance" keeps the block visible with the no-join
                // hint and default banner and frame sprites, and the battle-rank children are not
                // shifted.
                if (GVar.Instance.playerMap.GetCurrentMapMode() != PlayerMap.MapMode.Home )
                {
                    for (int a = 0; a < battleRankParent.transform.childCount; a++)
                    {
                        if (AspectRatioHelper.IsUIRootIphoneHeight())
                        {
                            battleRankParent.transform.GetChild(a).localPosition += new Vector3(0, 50, 0);
                        }
                        else
                        {
                            battleRankParent.transform.GetChild(a).localPosition += new Vector3(0, 115, 0);
                        }
                    }
                    allianceParent.SetActive(false);
                }
                else
                {
                    allianceParent.SetActive(true);
                    allianceName.text = TextManager.GetText("HINT_ALLIANCE_NOJOIN");
                    allianceParent.transform.FindChild("Sprite - Banner").GetComponent<UISprite>().spriteName = "HD_alliance_icon_color01_50percent";
                    allianceParent.transform.FindChild("Sprite - Frame").GetComponent<UISprite>().spriteName = "HD_alliance_icon_frames01_small";

                }
			}
		}
		else
		{
			if(allianceParent.activeSelf == false)
			{
                for (int a = 0; a < battleRankParent.transform.childCount; a++)
                {
                    if (AspectRatioHelper.IsUIRootIphoneHeight())
                    {
                        battleRankParent.transform.GetChild(a).localPosition -= new Vector3(0, 50, 0);
                    }
                    else
                    {
                        battleRankParent.transform.GetChild(a).localPosition -= new Vector3(0, 115, 0);
                    }
                   
                }
                allianceParent.SetActive(true);
                // The animation is stopped right after activation, so the block appears at rest.
                allianceParent.GetComponent<Animation>().Stop();
			}
		}
		
	}
	
	/// <summary>
	/// Only sets showHqLevelUpSubMenu and showLevelUpSubMenu to true; this method never clears
	/// them.
	/// </summary>
	private void CheckIfWeShouldShowLevelUpNotifications()
	{
		
		// When HQ level is more than 2 above the recorded level, the record is reset to the
		// current level, so no HQ popup appears. For example, HQ 6 with record 3 gives a gap of 3,
		// the record becomes 6 and no popup shows; HQ 5 with record 3 gives a gap of 2, the record
		// stays and the popup shows because 5 > 2.
		if(GVar.Instance.playerBase.GetHQ().level - GVar.Instance.user.lastHqLevelUpLevel > 2) //While updating the scene, HQ sprites sets the last levels to current level. This is a double check.
		{
			GVar.Instance.user.lastHqLevelUpLevel = GVar.Instance.playerBase.GetHQ().level;
		}
		
		if(GVar.Instance.user.lastHqLevelUpLevel != GVar.Instance.playerBase.GetHQ().level
			&& GVar.Instance.playerBase.GetHQ().level > 2)//Second time level up
		{
			showHqLevelUpSubMenu = true;
		}
		// The player level popup needs both a changed level and a level that
		// IsDecorationUnlockLevel accepts.
		if(GVar.Instance.user.lastLevelUpLevel != GVar.Instance.user.level && GVar.Instance.IsDecorationUnlockLevel(GVar.Instance.user.level))
		{
			showLevelUpSubMenu = true;
		}
		// Reports the level whenever the flag is true, including a true value left over from an
		// earlier call.
		if (showLevelUpSubMenu)
		{
			//Reporting new level here as level up 
			Statistics.getTdAccount(string.Empty).SetLevel (GVar.Instance.user.level);
		}
	}
	
    /// <summary>
    /// Runs once per controller. Its position changes use += and it clones sprites and labels, so a
    /// second run would shift things again and add duplicate bars.
    /// </summary>
    private void ChangeTopLeftCornerToWarmasterMode(Transform sectionParent)
	{
        if (hasWarMasterCornerBeenSet)
        { return; }
        else
        { hasWarMasterCornerBeenSet = true; }

        bool isIphone = AspectRatioHelper.IsUIRootIphoneHeight();

        //gather them, best to do this when it's not done yet to get the info we need
        GameObject playerNameText = sectionParent.Find("Label - PlayerName").gameObject;

        if (sectionParent.Find("Button - Achievements").GetComponent<UIButton>() != null)
        {
            sectionParent.Find("Button - Achievements").GetComponent<UIButton>().normalSprite = "warmaster_round";
        }

        sectionParent.Find("Button - Achievements/Sprite (HD_hud2_levelBall)").GetComponent<UISprite>().spriteName = "warmaster_round";

        // The name bar child can have either of two names; the second one, with the " 1" suffix,
        // is the fallback.
        Transform wmNameBar = sectionParent.Find("Sprite (HD_hud2_barPointy)");

        if (wmNameBar == null)
        {
            wmNameBar = sectionParent.Find("Sprite (HD_hud2_barPointy) 1");
        }

        UISprite selectedBarSprite = wmNameBar.GetComponent<UISprite>();
        // Switching to Simple type and then calling MakePixelPerfect sizes the sprite to its atlas
        // image instead of keeping its old sliced size.
        selectedBarSprite.type = UISprite.Type.Simple;
        selectedBarSprite.spriteName = "warmaster_namebar";
        selectedBarSprite.MakePixelPerfect();
        
        if (isIphone)
        {
            selectedBarSprite.transform.localScale *= 0.41666f; //0.5f / uiRoot.GetComponent<UIRoot>().manualHeight to compensate for losing 50 resolution width
        }

        // The name bar and the player name move up together by 15 units, or 6 when
        // IsUIRootIphoneHeight() is true, to make room for the title bar.
        Vector3 transformAdjust = new Vector3(0, 15, 0);

        if (isIphone)
        { transformAdjust = new Vector3(0, 6, 0); }


        selectedBarSprite.transform.localPosition += transformAdjust;
        playerNameText.transform.localPosition += transformAdjust;
        //create the wm title bar over the name bar
        GameObject wmTitleBarClone = NGUITools.AddChild(selectedBarSprite.transform.parent.gameObject, selectedBarSprite.gameObject);
        UISprite titleBarSprite = wmTitleBarClone.GetComponent<UISprite>();
        titleBarSprite.type = UISprite.Type.Simple;
        titleBarSprite.spriteName = "warmaster_titlebar";
        // One depth below the name bar, so the name bar draws over the title bar where they
        // overlap.
        titleBarSprite.depth -= 1;
        titleBarSprite.MakePixelPerfect();

        if (isIphone)
        {
            titleBarSprite.transform.localScale *= 0.41666f; //0.5f / uiRoot.GetComponent<UIRoot>().manualHeight to compensate for losing 50 resolution width
        }
        
        wmTitleBarClone.transform.localPosition = wmNameBar.localPosition;

        // Half of each bar's height plus 4, using integer division. For example, heights 30 and 20
        // give 15 + 10 + 4 = 29. The other layout instead scales each height: 0.41666 × 15 +
        // 0.41666 × 10 ≈ 10.4, which rounds to 10, plus 2 gives 12.
        int yRepositioning = selectedBarSprite.height / 2 + titleBarSprite.height / 2 + 4;
        int xOffset = -60;

        if (isIphone)//Iphones are veeery awkward creatures, apple seems to have reinvented the shape of the earth..
        {
            yRepositioning = Mathf.RoundToInt(selectedBarSprite.transform.localScale.y * selectedBarSprite.height / 2f + titleBarSprite.transform.localScale.y * titleBarSprite.height / 2f) + 2;
            xOffset = -10;
        }
        
        // Subtracting the negative xOffset moves the title bar right by 60 units (10 in the other
        // layout) and down by yRepositioning from the name bar's position.
        wmTitleBarClone.transform.localPosition -= new Vector3(xOffset, yRepositioning, 0);

        
        //first copy our name text label
        GameObject wmPlayerNameClone = NGUITools.AddChild(playerNameText.transform.parent.gameObject, playerNameText);
        UILabel titleBarLabel = wmPlayerNameClone.GetComponent<UILabel>();
        titleBarLabel.text = TextManager.GetText("WARMASTER"); //set text

        int defaultFontDrop = 10;
        if (isIphone)
        {
            defaultFontDrop = 5;
            yRepositioning += 3;
        }

        // The label is a clone of the player name, so it starts at that font size and is reduced
        // by 10 points, or 5 in the other layout.
        titleBarLabel.fontSize = titleBarLabel.fontSize - defaultFontDrop;
        // Uses yRepositioning after the +3 adjustment, minus 4. For example, 29 puts the label 25
        // units below the player name.
        wmPlayerNameClone.transform.localPosition = playerNameText.transform.localPosition - new Vector3(0, yRepositioning - 4, 0);//-4 to say playerText

        Transform expSliderObject = sectionParent.Find("Slider - Exp");
        // The slider is squashed to half height and then placed below the title bar by the title
        // bar height plus a quarter of the background height, minus 2. The background is read from
        // experienceSliderParent, not from sectionParent.
        expSliderObject.localScale = new Vector3(1, 0.5f, 1);
        expSliderObject.localPosition = wmTitleBarClone.transform.localPosition - new Vector3(0, titleBarSprite.height + experienceSliderParent.Find("Background").GetComponent<UISprite>().height / 4 - 2, 0);

        if (isIphone)
        {
            Transform backgroundSprite = experienceSliderParent.Find("Background");
            // Replaces the position set above with one that accounts for the scaled title bar and
            // background heights.
            expSliderObject.localPosition = wmTitleBarClone.transform.localPosition - new Vector3(0, titleBarSprite.transform.localScale.y * titleBarSprite.height + backgroundSprite.localScale.y * backgroundSprite.GetComponent<UISprite>().height / 4 - 1, 0);
        }
	}
	
	#endregion
	
	#region Net loading animation
	public void ShowNetLoadingIndicator()
	{
		// Shown only when loading from the network; hiding below ignores loadFromNet, so an
		// indicator shown earlier can still be hidden after that flag changes.
		if(netContentLoadAnimation != null && GVar.Instance.loadFromNet)
		{
			netContentLoadAnimation.ShowIfHidden();
		}
	}
	public void HideNetLoadingIndicator()
	{
		if(netContentLoadAnimation != null)
		{
			netContentLoadAnimation.HideIfVisible();
		}
	}
	#endregion
	
	#region Localization functions;
	private void LocalizeAllElementsNeeded()
	{
		// Each block checks its anchor field and then finds the title label by a path relative to
		// it; a renamed child makes Find return null and the GetComponent call throw.
		if (shieldDuration != null)
		{
            GUIHelper.ChangeToAsianFontIfNeeded(shieldDuration.transform.parent.Find("Label - ShieldText").GetComponent<UILabel>(), asianFontLoader.LoadCorrectAsianFont());
			shieldDuration.transform.parent.Find("Label - ShieldText").GetComponent<UILabel>().text = TextManager.GetText("HUD_SHIELD_COLON");
		}
		if (engineersLabel != null)
		{
			GUIHelper.ChangeToAsianFontIfNeeded(engineersLabel.transform.parent.Find("Label - EngineersText").GetComponent<UILabel>(), asianFontLoader.LoadCorrectAsianFont());
			engineersLabel.transform.parent.Find("Label - EngineersText").GetComponent<UILabel>().text = TextManager.GetText("HUD_ENGINEER_COLON");
		}
		
		if (rankLabel != null)
		{
			GUIHelper.ChangeToAsianFontIfNeeded(rankLabel.transform.parent.Find("Label - RankTitle").GetComponent<UILabel>(), asianFontLoader.LoadCorrectAsianFont());
			rankLabel.transform.parent.Find("Label - RankTitle").GetComponent<UILabel>().text = TextManager.GetText("HUD_BATTLERANK_COLON");
		}
		
		if ( battleButton != null )
		{
            float FontScaleRate = 0.8f; 
            // For French, the battle button label font is scaled to 0.8 before the font swap and
            // text assignment, presumably so the longer word fits.
            if (TextManager.currentLanguage == LocalizationLanguages.French)
                    GUIHelper.ScaleFontSize(battleButton.transform.Find("Label").GetComponent<UILabel>(), FontScaleRate);
			GUIHelper.ChangeToAsianFontIfNeeded(battleButton.transform.Find("Label").GetComponent<UILabel>(), asianFontLoader.LoadCorrectAsianFont());
			battleButton.transform.Find("Label").GetComponent<UILabel>().text = TextManager.GetText("HUD_ATTACK");
		}

		if ( botLeftCorner != null )
		{
            float FontScaleRate = 0.8f; 
            if (TextManager.currentLanguage == LocalizationLanguages.French)
                GUIHelper.ScaleFontSize(botLeftCorner.transform.Find("Button - Shop/Label").GetComponent<UILabel>(), FontScaleRate);
			GUIHelper.ChangeToAsianFontIfNeeded(botLeftCorner.transform.Find("Button - Shop/Label").GetComponent<UILabel>(), asianFontLoader.LoadCorrectAsianFont());
			botLeftCorner.transform.Find("Button - Shop/Label").GetComponent<UILabel>().text = TextManager.GetText("HUD_SHOP");
		}
		
		if (visitOtherHud != null )
		{
			GUIHelper.ChangeToAsianFontIfNeeded(visitOtherHud.transform.Find("BotLeft/Button - ReturnToBase/Label").GetComponent<UILabel>(), asianFontLoader.LoadCorrectAsianFont());
			visitOtherHud.transform.Find("BotLeft/Button - ReturnToBase/Label").GetComponent<UILabel>().text = TextManager.GetText("RETURN_TO_BASE");
			
			GUIHelper.ChangeToAsianFontIfNeeded(visitOtherHud.transform.Find("TopLeft/NameLevelParent/Label - RankTitle").GetComponent<UILabel>(), asianFontLoader.LoadCorrectAsianFont());
			visitOtherHud.transform.Find("TopLeft/NameLevelParent/Label - RankTitle").GetComponent<UILabel>().text = TextManager.GetText("HUD_BATTLERANK_COLON");
		}

	}
	#endregion
	
    #region special functions

	#region Tapjoy
	public void onOneDayAcievement()
	{
        // With VIP available, the reward is sent and a positive notice is shown keyed by the
        // SettingsSubMenu type name; otherwise the VIP purchase is started.
        if (GVar.Instance.user.avalableVip())
        {
            GVar.Instance.user.SendReward();
            ShowPositiveNotificationText(TextManager.GetText("VIP_TIPS"), typeof(SettingsSubMenu).ToString(), ColorHelper.positivePopupText );
        }
        else
        {
            IAPAgent.PurchaseVip();
        }
	}

    public void updateVipIcon()
    {
        // In SMS payment mode the VIP button is always hidden.
        if (PaySDK.isSMS() && vipButton != null)
        {
            vipButton.SetActive(false);
        }
        else if (vipButton != null)
        {
            // Outside SMS mode the button shows its shine child and hides its disabled child. A
            // null vipButton makes this method do nothing.
            vipButton.SetActive(true);
            vipButton.transform.Find("BtnDis").gameObject.SetActive( false );
            vipButton.transform.Find("BtnShine").gameObject.SetActive( true );
        }
    }
	#endregion

	public void UpgradeBuilding( BuildingBase building )
	{
		// Does nothing when there is no upgrade submenu. Otherwise it switches state before
		// running the upgrade action, and hides the context menu last.
		if (buildingUpgradeSubmenu != null)
		{
			HideBuildingText(false);
			ChangeStateTo( InGameGUIState.BuildingUpgrade, true);
			buildingUpgradeSubmenu.DoUpgradeButtonAction(building, building.buildingType, building.level);
			HideContextMenu(true);
		}	
	}

	public void GotoTrain()
	{
		// Allowed whenever the tutorial is not in the Started status, or exactly at step
		// BuildTroops3 while it is.
		if (GVar.Instance.user.tutorial.tutorialStatus != TutorialStatus.Started ||
		    (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Started && GVar.Instance.user.tutorial.currentStep == TutorialStep.BuildTroops3))
		{
			HideBuildingText(false);
			ChangeStateTo( InGameGUIState.TrainInfantry, true );
			// The menu is filled from the building most recently clicked through touchClicker.
			trainSubMenu.UpdateTrainingMenuItems( ControllerHelper.touchClicker.GetLastClickedBuilding(), true);
			HideContextMenu(true);
		}
	}

    #endregion

    #region Onlyone notify of no action
	public void startNoActionTimer()
	{
		if (NoActionTips != null )
		{
			// A ShowNoActionTip preference that is missing counts as 0, so the tip timer starts by
			// default once the tutorial is finished and no building areas are shown.
			if ( UnityEngine.PlayerPrefs.GetInt(PlayerPrefsKeys.ShowNoActionTip,0) == 0 
                && GVar.Instance.user.tutorial.currentStep >= TutorialStep.Finished 
                && !ControllerHelper.touchClicker.isBuildingAreasShown ) {

				// A running timer is closed and replaced, so each call starts the full 60000 ms
				// wait again.
				if (NoActionTimer != null
				    && NoActionTimer.Enabled) {
					NoActionTimer.Enabled = false;
					NoActionTimer.Close();
				}
				NoActionTimer = new System.Timers.Timer(60000);
				NoActionTimer.Elapsed += new ElapsedEventHandler(OnTimedNoAction);
				NoActionTimer.Enabled = true;
			}
		}
	}
	
	public void stopNoActionTimer()
	{
		if (NoActionTimer != null
		    && NoActionTimer.Enabled) {
			NoActionTimer.Enabled = false;
			NoActionTimer.Close();
		}
	}
	
	// 如果一分钟过去了就提示
	private void OnTimedNoAction(object source, ElapsedEventArgs e)
	{
		// The timer is disabled on its first tick, so although AutoReset stays at its default, the
		// tip is raised only once. This runs on a thread-pool thread and only sets setToShow.
		NoActionTimer.Enabled = false;
		NoActionTimer.Close();

		if (NoActionTips != null )
		{
			NoActionTips.setToShow = true;
		}
	}

    #endregion

    #region IAP timeout
    public void startIAPTimer()
    {
        if (IAPTimer != null
            && IAPTimer.Enabled)
        {
            IAPTimer.Enabled = false;
            IAPTimer.Close();
        }
        // Fires after 6000 ms and, with AutoReset left true, keeps raising iapTimedOut every 6 s
        // until stopIAPTimer runs.
        IAPTimer = new System.Timers.Timer(6000);
        IAPTimer.Elapsed += new ElapsedEventHandler(OnTimedIAPTimer);
        IAPTimer.Enabled = true;

        if (looneyToonsParent!=null)
        {
            // The rotating edge transform is looked up once and cached in iapShowrotateCircle.
            if (iapShowrotateCircle == null)
            {
                iapShowrotateCircle = looneyToonsParent.transform.Find("IAPblack/rotatingEdge");
            }

			looneyToonsParent.transform.Find("IAPblack").gameObject.SetActive(true);
			// 显示黑边
            int iURHeight = GameObject.FindGameObjectWithTag("SecondCamera").transform.parent.GetComponent<UIRoot>().manualHeight;
            // The veil covers the whole UI root plus 2 units on each axis. For example, a
            // manualHeight of 640 and an aspect ratio of 1.775 give a width of 1136, so the veil
            // is 1138 by 642.
            int iWidth = Mathf.CeilToInt(AspectRatioHelper.GetAr() * iURHeight);
            looneyToonsParent.transform.Find("IAPblack/Sprite veil").GetComponent<UISprite>().width = iWidth + 2;
            looneyToonsParent.transform.Find("IAPblack/Sprite veil").GetComponent<UISprite>().height = iURHeight + 2;   
        }
    }

    public void stopIAPTimer()
    {
        if (IAPTimer != null
            && IAPTimer.Enabled)
        {
            IAPTimer.Enabled = false;
            IAPTimer.Close();
        }

		if (looneyToonsParent != null)
		{

            // The overlay is hidden even when no timer was running.
            looneyToonsParent.transform.Find("IAPblack").gameObject.SetActive(false);
		}
    }

    /// <summary>
    /// Runs on a thread-pool thread, so it only raises iapTimedOut; Update calls stopIAPTimer on the
    /// main thread, as Unity APIs expect.
    /// </summary>
    private void OnTimedIAPTimer(object source, ElapsedEventArgs e)
    {
        iapTimedOut = true;
    }

    #endregion

    #region pay verification
    /// <summary>
    /// Does nothing when the "PayList" preference is empty. Otherwise it reuses the same timer
    /// across calls until stopPayVerificationTimer drops it, adding the Elapsed handler only once
    /// to each, and resets the interval to one minute and the count to zero so each start begins a
    /// fresh schedule.
    /// </summary>
    public void startPayVerificationTimer()
    {
        string strPayVerificationlist = UnityEngine.PlayerPrefs.GetString("PayList", string.Empty);
        if ( string.Empty.Equals(strPayVerificationlist) )
        {
            return;
        }

        Debug.LogError("start " + PayVerificationCount + " ; " + DateTime.Now);
        // 第1分钟
        if (PayVerificationTimer == null)
        {
            PayVerificationTimer = new System.Timers.Timer(60000);        
            PayVerificationTimer.Elapsed += new ElapsedEventHandler(onPayVerificationTimer);
        }
        
        PayVerificationTimer.Enabled = true;
        PayVerificationTimer.Interval = 60000;
        PayVerificationCount = 0;
        isHandlerTimer = true;
    }

    /// <summary>
    /// Assumes startPayVerificationTimer has created the timer; called first, PayVerificationTimer
    /// is null and this throws. The closed timer is dropped, so startPayVerificationTimer makes a
    /// new one.
    /// </summary>
    public void stopPayVerificationTimer()
    {
        PayVerificationTimer.Enabled = false;
        PayVerificationTimer.Close();        
        PayVerificationTimer = null;
    }

    private void onPayVerificationTimer(object source, ElapsedEventArgs e)
    {
        Debug.Log("" + PayVerificationCount + " ; " + e.SignalTime );
        // Ticks come one minute apart until the 15th, when the interval becomes two minutes;
        // setting Interval on a running timer counts from that moment, so ticks fall at minutes 1
        // to 15, then 17, 19 and so on.
        PayVerificationCount++;
        
        if( PayVerificationCount == 15 )
        {   
            PayVerificationTimer.Interval = 60000 * 2;
        }
        else if ( PayVerificationCount == 25 )
        {   
            PayVerificationTimer.Interval = 60000 * 2;
        } 

        // Each tick sets isHandlerTimer, and only does so from the thread-pool thread, without
        // touching scene objects.
        isHandlerTimer = true;
    }

    #endregion

    #region Open/Close Menus
    public void OpenBag()
	{
		// mainHudLastClickTime is shared with OpenSpItemMenu, so a quick click on one right after
		// the other is also rejected.
		if (!GUIHelper.IsGoodClickTimeFor(ref mainHudLastClickTime))
		{
			return;
		}
		if(BagMenu != null)
		{
			ChangeStateTo(InGameGUIState.BagMenu, true);
        }
    }

    private void setBagNewItem(bool newItem)
    {
        if (bagButton != null)
        {
            // Shows or hides the "ParentNew" badge on the bag button; a null bagButton makes this
            // do nothing.
            bagButton.transform.Find("ParentNew").gameObject.SetActive(newItem);
        }
    }


    public void OpenSpItemMenu(SpItemSubMenu.SpItemType type)
    {
        if (!GUIHelper.IsGoodClickTimeFor(ref mainHudLastClickTime))
        {
            return;
        }

        if (SpItemMenu != null)
        {
            // The type is set before Popup so the menu opens for that type.
            SpItemMenu.setItemType(type);
            SpItemMenu.Popup();
        }
    }

    #endregion

    #region boost and finish

    #region Finish destruct

    public void FinishDestructNow()
    {
		// touchClicker's last clicked destroyable is read again in the failure branch, so it must
		// not change in between.
		ActionResult result = ControllerHelper.touchClicker.GetLastClickedDestroyable().FinishDestructNow();
		if(result == ActionResult.Succeeded)
		{
        	HideContextMenu(true);
		}
		else
		{
			// The shop action gets the medal shortfall: medals needed minus medals owned. For
			// example, needing 40 with 25 owned gives 15.
			finishWithMedalsPopup.SetGoToShopAction(ControllerHelper.touchClicker.GetLastClickedDestroyable().GetFinishDestructNowMedalsNeed() - GVar.Instance.user.GetResourceAmount(GameResource.ResourceType.Medals));
		}
    }
    #endregion

    #region Finish building upgrade instantly
	
	public void FinishUpgradeNow()
	{
		// Kept in a field instead of passed along, because the popup callback
		// ActualFinishUpgradeAction takes no arguments.
		lastFinishUpgradeBuilding = ControllerHelper.touchClicker.GetLastClickedBuilding();
		if (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Finished)
		{
            TimeSpan remain = lastFinishUpgradeBuilding.GetUpgradeTimeRemaining();
			// After the tutorial, a confirmation popup shows the medal cost worked out from the
			// remaining upgrade time. In any other tutorial status, the upgrade finishes at once
			// with no popup.
			finishWithMedalsPopup.ShowFinishUpgradeConfirmationPopup(lastFinishUpgradeBuilding.buildingType, GVar.Instance.ConvertTimeToMedals(remain), new CallAfterPositiveButton(ActualFinishUpgradeAction));
		}
        else{
            ActualFinishUpgradeAction();
        }
    }
    #endregion
    #endregion
}
