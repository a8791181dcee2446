/*
 * Handles the main HUD buttons, badge counters, the black-cloud scene-change animation, context
 * menu button layout and timers, and the war button. Each button handler follows the same
 * sequence: a debounce check against mainHudLastClickTime, usually a tutorial guard, resetting any
 * selected building, closing an open OK/cancel dialog, and then ChangeStateTo. Every badge update
 * goes through SetBadgeNumberTo, which turns a count into a hidden badge, a digit or an
 * exclamation mark. The cloud methods are chained: the right-side cloud tween calls
 * DisableBlackClouds when it finishes, and that starts the circle fade-out.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class InGameGUIController : MonoBehaviour
{
    #region Public
    
    public void RankTimerButtonClicked()
    {
        // Every HUD handler passes the same mainHudLastClickTime field by ref, so all these
        // buttons share one timing record.
        if (!GUIHelper.IsGoodClickTimeFor(ref mainHudLastClickTime))
		{
            return;
		}

        // While the tutorial is in the Started state this button does nothing, so the player
        // cannot leave the tutorial flow.
        if (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Started)
        {
            return;
        }

        if (ControllerHelper.touchClicker != null)
        {
            // A building being dragged is put back to its position before the view changes, so it
            // is not left half-moved behind the menu.
            ControllerHelper.touchClicker.ResetBuildingPositionIfBuildingIsSelected();
        }

        // Any open OK/cancel dialog is cancelled before the state change, so it does not stay on
        // top of the new menu.
        PressCancelIfOkAndCancelIsOpen();

		ChangeStateTo( InGameGUIState.RankTimer, true );
    }

    public void WarButtonClicked()
    {
        if (!GUIHelper.IsGoodClickTimeFor(ref mainHudLastClickTime))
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

        PressCancelIfOkAndCancelIsOpen();

        // The submenu is told it was opened from the HUD before ChangeStateTo runs, so it already
        // knows this when the state switches.
        allianceWarSubMenu.OpenedFromHudButton();
        ChangeStateTo(InGameGUIState.AllianceWar, true);
    }

    public void EventButtonClicked()
    {
        if (!GUIHelper.IsGoodClickTimeFor(ref mainHudLastClickTime))
        {
            return;
        }     

        if (ControllerHelper.touchClicker != null)
        {
            ControllerHelper.touchClicker.ResetBuildingPositionIfBuildingIsSelected();
        }

        PressCancelIfOkAndCancelIsOpen();

        allianceWarSubMenu.OpenedFromHudButton();

        ChangeStateTo(InGameGUIState.EventMenu, true);
        

        // These two calls run only after the state has switched to EventMenu.
        DataRed.Activity = 1;  EventMenu.ClickInit();
    }
    public void OwnAllianceInfoClicked()
    {
        if (!GUIHelper.IsGoodClickTimeFor(ref mainHudLastClickTime))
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

        PressCancelIfOkAndCancelIsOpen();

        allianceSubMenu.OpenedFromHudButton();
        ChangeStateTo(InGameGUIState.Alliance, true);
    }

    public void VisitAllianceInfoClicked()
    {
        if (!GUIHelper.IsGoodClickTimeFor(ref mainHudLastClickTime))
        {
            return;
        }

        // The alliance info opens only if the visited user has an alliance id above zero.
        // Otherwise the click does nothing, though the debounce check has already run.
        if (GVar.Instance.enemyUser.allianceId > 0)
        {
            allianceInfoSubMenu.SetAllianceIdToShow(GVar.Instance.enemyUser.allianceId);
            ChangeStateTo(InGameGUIState.AllianceInfo, true);
        }
    }

    #endregion
    
    
    #region On GUI Debugging
    
    public void UpdateGUIDebugText(string text)
    {
        OnGuiDebugText = text;
    }
    
    #endregion

    #region Loony Toon.

    /// <summary>
    /// Each cloud is moved outward to 2.5 times its local position, e.g. (100, 40, 0) becomes (250,
    /// 100, 0). Only the right-side tween has an oncomplete callback, so DisableBlackClouds runs
    /// once per pair of clouds rather than twice.
    /// </summary>
    void FadeOutBlackCloud(GameObject go, bool isRightSide)
    {
        if (isRightSide)
            iTween.MoveTo(go, iTween.Hash("position", 2.5f * go.transform.localPosition, "time", blackCloudFadeDuration, "islocal", true, "oncomplete", "DisableBlackClouds", "oncompletetarget", this.gameObject, "easeType", "easeInOutQuad"));
        else
            iTween.MoveTo(go, iTween.Hash("position", 2.5f * go.transform.localPosition, "time", blackCloudFadeDuration, "islocal", true, "easeType", "easeInOutQuad"));
    }

    /// <summary>
    /// iTween calls this by name through the oncomplete message on this.gameObject, so renaming it
    /// breaks the fade-out chain.
    /// </summary>
    void DisableBlackClouds()
    {
        looneyToonsParent.SetActive(false);
        FindLooneyToonsCircle().GetComponent<SceneChangeCircleAnimation>().StartFadeOut();
    }

    public void FadeInBlackClouds(bool fadeAudio = true)
    {
        // The parent is activated before the circle's fade-in starts, so the animation runs on a
        // visible object.
        looneyToonsParent.SetActive(true);
        FindLooneyToonsCircle().GetComponent<SceneChangeCircleAnimation>().StartFadeIn(fadeAudio);
    }

    public float GetSceneChangeFadeInTime()
    {
        return FindLooneyToonsCircle().GetComponent<SceneChangeCircleAnimation>().GetFadeInTime();
    }

    Transform FindLooneyToonsCircle()
    {
        // The path is relative to looneyToonsParent, so the hierarchy LooneyToonsEnd/circle must
        // stay under it.
        return looneyToonsParent.transform.FindChild("LooneyToonsEnd/circle");
    }

    /// <summary>
    /// This must be started with StartCoroutine. The scene loads only after waitTime seconds, for
    /// example once the fade-in time from GetSceneChangeFadeInTime has passed.
    /// </summary>
    IEnumerator LoadLevelAfterDelay(string sceneName, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Application.LoadLevel(sceneName);
    }

    #endregion

    void AdjustContextMenuButtonPositions(int amountOfButtons)
	{
		// With zero buttons there is nothing to centre, and contextButtons[0] is never read.
		if(amountOfButtons == 0)
		{
			return;
		}
		
		// The width of the first button's collider is used for every button, so all context
		// buttons are assumed to be the same width.
		float buttonWidth = contextButtons[0].GetComponent<BoxCollider>().size.x;
		float marginBetweenButtonEdges = 6;
		
		// Centres the visible buttons and shifts them 2 units left. With a width of 100 and a
		// margin of 6, each step is 106: for 3 buttons, (1.5 - 0.5) * -106 - 2 = -108, giving
		// -108, -2 and 104. For 2 buttons, -53 - 2 = -55, giving -55 and 51.
		int xPositionOfFirstButton = (int)((amountOfButtons / 2.0f - 0.5f) * - (buttonWidth + marginBetweenButtonEdges)) - 2;
		
		// The loop places every entry in contextButtons, not just amountOfButtons of them; the
		// extra entries continue further to the right.
		for(int i=0; i<contextButtons.Length; i++)
		{
			contextButtons[i].transform.localPosition = new Vector3(xPositionOfFirstButton + (i * (buttonWidth + marginBetweenButtonEdges)), contextButtons[i].transform.localPosition.y, contextButtons[i].transform.localPosition.z);
		}
	}

    public void AchievementCompletedHandler()
    {
        SetBadgeNumberTo(levelBadge, levelBadgeNumber, GVar.Instance.achievementAgent.CountUnclaimedAchievements());
    }

    public void CheckAndUpdateLogBadge()
    {
        SetBadgeNumberTo(logBadge, logBadgeNumber, GVar.Instance.user.CountUnreadBattleLogMessages());
    }

    public void SetEditorBadgeNumber(int amount)
    {
        SetBadgeNumberTo(editorBadge, editorBadgeNumber, amount);
    }

    public void SetNewBuildingsBadge(int amount)
    {
		// Unlike SetBadgeNumberTo, this badge shows the actual number even when it is 10 or more,
		// and it is hidden by deactivating the objects rather than clearing the colour.
		if(amount < 1)
		{
			newBuildingsBadge.gameObject.SetActive(false);
            newBuildingsBadgeNumber.gameObject.SetActive(false);
		}
		else
		{
			newBuildingsBadge.gameObject.SetActive(true);
            newBuildingsBadgeNumber.gameObject.SetActive(true);
			newBuildingsBadgeNumber.text = amount.ToString();
		}
    }

	public void CheckAndUpdateDailyMissionsBadge()
	{
        // With no user or no task list, the badge is cleared.
        if (GVar.Instance.user != null && GVar.Instance.user.currentDailyMissionTasks != null)
        {
            if (GVar.Instance.user.currentDailyMissionState == DailyMissionsState.MissionsGenerated)
            {
                // 1000 is above 9, so SetBadgeNumberTo shows the exclamation badge for freshly
                // generated missions.
                SetBadgeNumberTo(dailyMissionsBadge, dailyMissionsBadgeNumber, 1000);
                
            }
            else if (GVar.Instance.user.currentDailyMissionState == DailyMissionsState.MissionsStarted || GVar.Instance.user.currentDailyMissionState == DailyMissionsState.MissionsTimeEndedButClaimable)
            {
                int numberOfUnclaimedCompletedMissions = 0;
                // Counts only tasks that are completed and not yet claimed. For example, 3
                // completed tasks with 1 claimed gives 2.
                for (int i = 0; i < GVar.Instance.user.currentDailyMissionTasks.Count; i++)
                {
                    if (GVar.Instance.user.currentDailyMissionTasks[i].IsTaskCompleted() && !GVar.Instance.user.currentDailyMissionTasks[i].isClaimed)
                    {
                        numberOfUnclaimedCompletedMissions++;
                    }
                }

                SetBadgeNumberTo(dailyMissionsBadge, dailyMissionsBadgeNumber, numberOfUnclaimedCompletedMissions);
            }
            else
            {
                SetBadgeNumberTo(dailyMissionsBadge, dailyMissionsBadgeNumber, 0);
            }
        }
        else
        {
            SetBadgeNumberTo(dailyMissionsBadge, dailyMissionsBadgeNumber, 0);
        }
    }

    public void SetChatBadgeNumber(int amount)
    {
        SetBadgeNumberTo(chatBadge, chatBadgeNumber, amount);
    }

    public void CheckAndUpdateRankBadge()
    {
        int badgeNumber = 0;
        // The badge is set when the battle time for the current rank differs from the battle time
        // for the last seen rank. 999 forces the exclamation sprite, and equal times give 0, which
        // hides the badge.
        if (GVar.Instance.GetBattleTimeOnRank(GVar.Instance.user.battleRank) != GVar.Instance.GetBattleTimeOnRank(GVar.Instance.user.lastSeenBattleRankViewRank))
        {
            badgeNumber = 999;
        }
        SetBadgeNumberTo(rankBadge, rankBadgeNumber, badgeNumber);
    }
    
    #region Context Menu Paging

    void SetBadgeNumberTo(UISprite badgeIcon, UILabel badgeText, int number)
    {
        // If either widget is missing, the call does nothing.
        if (badgeIcon == null || badgeText == null)
        {
            return;
        }

        // Below 1, the badge is hidden by making it transparent. 1 to 9 shows the digit on the
        // normal red sprite. 10 and above shows the exclamation sprite with no text; for example,
        // 12 unread logs shows only the exclamation mark.
        if (number < 1)
        {
            badgeIcon.color = Color.clear;
            badgeText.text = string.Empty;
        }
        else if (number < 10)
        {
            badgeIcon.color = Color.white;
            badgeIcon.spriteName = SpriteNameHelper.GetNormalRedBadgeSpriteName();
            badgeText.text = number.ToString();
        }
        else
        {
            badgeIcon.color = Color.white;
            badgeIcon.spriteName = SpriteNameHelper.GetExclamationRedBadgeSpriteName();
            badgeText.text = string.Empty;
        }
    }

    void CreateOrReinitContextMenuButtonTimerText(GameObject but, TimeSpan ts, string textPos)
    {
        // The button must have a child named "Label - " plus textPos, such as "Label - Top".
        SimpleTimer simpleTimer = but.transform.FindChild("Label - " + textPos).GetComponent<SimpleTimer>();

        // A SimpleTimer is added the first time and reinitialised after that, so repeated calls
        // never stack timers. The "Top" label uses the medal variant.
        if (simpleTimer == null)
        {
            simpleTimer = but.transform.FindChild("Label - " + textPos).gameObject.AddComponent<SimpleTimer>();

            if (textPos == "Top")
            {
                simpleTimer.InitToFinishNowDurationWithMedals(ts);
            }
            else
            {
                simpleTimer.InitToDuration(ts, "", "");
            }
        }
        else
        {
            if (textPos == "Top")
            {
                simpleTimer.ReinitToFinishNowDurationWithMedals(ts);
            }
            else
            {
                simpleTimer.ReinitToDuration(ts, "", "");
            }
        }
    }

    void RemoveContextMenuButtonTimerIfItExists(GameObject but, string textPos)
    {
        SimpleTimer simpleTimer = but.transform.FindChild("Label - " + textPos).GetComponent<SimpleTimer>();

        if (simpleTimer != null)
        {
            // DestroyImmediate removes the component at once, so a later CreateOrReinit call in
            // the same frame will find no timer and add a new one.
            DestroyImmediate(simpleTimer);
        }
    }

    #endregion

    #region XP Bar

    UISprite[] GetUISpritesOfThreePartBarOfXpBar(Transform barParent)
    {
        // The sprites are returned in the order of children "Foreground - 1" to "Foreground - 3".
        UISprite[] sprites = new UISprite[3];

        sprites[0] = barParent.Find("Foreground - 1").GetComponent<UISprite>();
        sprites[1] = barParent.Find("Foreground - 2").GetComponent<UISprite>();
        sprites[2] = barParent.Find("Foreground - 3").GetComponent<UISprite>();

        return sprites;
    }

    #endregion

    public void ShowOrHideWarButton()
    {
        // The war button is shown only when the user is in an alliance, has a positive war id, and
        // the current timestamp is before the war end time.
        if (GVar.Instance.user.allianceId != 0 && GVar.Instance.user.allianceWarId > 0 && GVar.Instance.timestamp < GVar.Instance.user.GetCurrentWarEndTime())
        {
            if (warButton != null) 
            {
                warButton.SetActive(true);
                GameObject warTimeLeftLabel = warButton.transform.Find("Label - WarTimeLeft").gameObject;
                if (warTimeLeftLabel != null)
                {
                    GUIHelper.ChangeToAsianFontIfNeeded(warTimeLeftLabel.GetComponent<UILabel>(), asianFontLoader.LoadCorrectAsianFont());

                    if (TextManager.IsAsianLanguage())
                    {
                        // Asian-language text gets tighter letter spacing on this label.
                        warTimeLeftLabel.GetComponent<UILabel>().spacingX = -5;
                    }
                    // The LabelTimeUpdater is added only once; later calls just move its end time
                    // to the current war's end.
                    if (warTimeLeftLabel.GetComponent<LabelTimeUpdater>() == null)
                    {
                        warTimeLeftLabel.AddComponent<LabelTimeUpdater>();
                        warTimeLeftLabel.GetComponent<LabelTimeUpdater>().Init(GVar.Instance.user.GetCurrentWarEndTime(), false);
                    }
                    else
                    {
                        warTimeLeftLabel.GetComponent<LabelTimeUpdater>().SetNewEndTime(GVar.Instance.user.GetCurrentWarEndTime(), false);
                    }
                }
            }
        }
        else
        {
            if (warButton != null) 
            {
                warButton.SetActive(false);
            }
        }
    }

    public void ForceDidShopHideContextMenu(bool newValue)
    {
        didShopHideContextMenu = newValue;
    }

    public int GetCurrentlySelectedBuildingId()
    {
        // Returns 0 when there is no touchClicker.
        if (ControllerHelper.touchClicker != null)
            return ControllerHelper.touchClicker.GetSelectedBuildingId();

        return 0;
    }
}
