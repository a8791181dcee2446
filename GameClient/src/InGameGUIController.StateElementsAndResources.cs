/*
 * Shows and hides the HUD pieces that belong to each InGameGUIState, and refreshes the resource
 * counters in the HUD. ShowElements and HideElements each switch on one state: most states map to
 * a single submenu's ShowSubMenu or HideSubMenu. Basic, Battle, Replay and VisitOtherBase instead
 * move the five corner frames and the visit HUD. The watch-video entry points go through
 * ChangeStateTo rather than touching elements directly. The resource updaters write a label, a max
 * label and a three-part bar, and can play a pop effect. The pop scales the label and icon up,
 * then iTween calls a ScaleBack method by name to return them to their resting scale.
 */
using UnityEngine;
using com.MyCommon;


public partial class InGameGUIController : MonoBehaviour
{
    /// <summary>
    /// Reverses what ShowElements put on screen for one state, passing withAnimation through to
    /// each submenu. Nothing, Editor, TutorialFakeBattle and DebugButtons have nothing to hide.
    /// Every other case checks its submenu or HUD object for null first, so hiding a state whose
    /// object was never assigned does nothing.
    /// </summary>
    private void HideElements(InGameGUIState stateToHide, bool withAnimation)
    {
        switch (stateToHide)
        {
            case InGameGUIState.Nothing:
                break;
            case InGameGUIState.Editor:
                break;
            case InGameGUIState.Basic:
                // Corner frames are slid out only when animating. With withAnimation false they
                // stay wherever they are, and the next ShowElements(Basic) without animation snaps
                // them to their show positions.
                if (withAnimation)
                {
                    // Passing false runs the frame animation in the direction opposite to the true
                    // used by ShowElements to bring the frames in.
                    topMid.GetComponent<UIFrameAnimator>().StartAnimation(false, 1.0f, 0f);
                    topRightCorner.GetComponent<UIFrameAnimator>().StartAnimation(false, 1.0f, 0f);
                    topLeftCorner.GetComponent<UIFrameAnimator>().StartAnimation(false, 1.0f, 0f);
                    DoBottomCorners(false);
                }
                // While visiting another HQ, Basic also owns the visit HUD, so it is slid out here
                // as well.
                if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.VisitHq)
                {
                    if (visitOtherHud != null)
                        visitOtherHud.GetComponent<UIFrameAnimator>().StartAnimation(false, 1.0f, 0f);
                }
                break;
            case InGameGUIState.Shop:
                if (shopSubMenu != null)
                    shopSubMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.TrainInfantry:
                if (trainSubMenu != null)
                    trainSubMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.Battle:
                if (battleSubMenu != null)
                    battleSubMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.BuildingInfo:
                if (infoBuildingSubMenu != null)
                    infoBuildingSubMenu.HideSubMenu(withAnimation);
                break;
            // In VisitHq mode the visit HUD slides out through its animator. In any other map mode
            // it is deactivated at once, whatever withAnimation says.
            case InGameGUIState.VisitOtherBase:
                if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.VisitHq)
                {
                    if (visitOtherHud != null)
                        visitOtherHud.GetComponent<UIFrameAnimator>().StartAnimation(false, 1.0f, 0f);
                }
                else
                {
                    if (visitOtherHud != null)
                        visitOtherHud.SetActive(false);
                }
                break;
            case InGameGUIState.BuildingUpgrade:
                if (buildingUpgradeSubmenu != null)
                    buildingUpgradeSubmenu.HideSubMenu(withAnimation);
                break;
            // Leaving FindMatch also deactivates the offers UI and re-enables the main camera.
            // These extra steps run only when findMatchSubMenu is set.
            case InGameGUIState.FindMatch:
                if (findMatchSubMenu != null)
                {
                    findMatchSubMenu.HideSubMenu(withAnimation);
                    Offers.deactivateOffersUI();
                    ControllerHelper.mainCamera.enabled = true;
                }
                break;
            case InGameGUIState.SelectDefenceUnit:
                if (selectDefenceUnitSubMenu != null)
                    selectDefenceUnitSubMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.Develop:
                if (techCenterSubMenu != null)
                    techCenterSubMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.Alliance:
                if (allianceSubMenu != null)
                    allianceSubMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.AllianceWar:
                if (allianceWarSubMenu != null)
                    allianceWarSubMenu.HideSubMenu(withAnimation);
                break;
            // clearDelegate is called before HideSubMenu; MissionsCombine below uses the same
            // order.
            case InGameGUIState.Achievements:
                if (achievementsSubMenu != null)
                {
                    achievementsSubMenu.clearDelegate();
                    achievementsSubMenu.HideSubMenu(withAnimation);
                }
                break;
            case InGameGUIState.TopList:
                if (topListSubmenu != null)
                    topListSubmenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.BattleLog:
                if (attackDefenceLogSubMenu != null)
                    attackDefenceLogSubMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.WarStartedEnded:
                if (warStartedEndedSubMenu != null)
                    warStartedEndedSubMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.Settings:
                if (settingsSubMenu != null)
                    settingsSubMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.TutorialFakeBattle:
                break;
            case InGameGUIState.Replay:                   
                if (replaySubMenu != null)
                    replaySubMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.Credits:
                if (creditsSubMenu != null)
                    creditsSubMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.RankTimer:
                if (rankTimerSubMenu != null)
                    rankTimerSubMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.AllianceInfo:
                if (allianceInfoSubMenu != null)
                    allianceInfoSubMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.LevelUp:
                if (levelUpSubMenu != null)
                    levelUpSubMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.DiscountInfo:
                if (discountSubMenu != null)
                    discountSubMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.FacebookLike:
                if (facebookLikeSubMenu != null)
                    facebookLikeSubMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.Announcement:
                if (announcementSubMenu != null)
                    announcementSubMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.Reinforce:
                if (buildingReinforcementSubMenu != null)
                    buildingReinforcementSubMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.DailyTasks:
                if (dailyTasksSubMenu != null)
                    dailyTasksSubMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.Research:
                if (researchCenterSubMenu != null)
                    researchCenterSubMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.DebugButtons:
                break;
            case InGameGUIState.MothCardSell:
                if (dlgMonthCard != null)
                    dlgMonthCard.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.NoActionTips:
                if (NoActionTips != null)
                    NoActionTips.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.BagMenu:
                if (BagMenu != null)
                    BagMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.SpItemUse:
                if (SpItemMenu != null)
                    SpItemMenu.HideSubMenu(withAnimation);
                break;
            // EventMenu removes its toggle buttons after hiding, so the next
            // ShowElements(EventMenu) starts without them.
            case InGameGUIState.EventMenu:
                if (EventMenu != null)
                {
                    EventMenu.HideSubMenu(withAnimation);
                    EventMenu.removeAllTogBtn();
                }
                break;
            case InGameGUIState.VipTimeout:
                if (VipTimeoutMenu != null)
                    VipTimeoutMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.GiftToR:
                if (GiftToBigR != null)
                    GiftToBigR.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.MissionsCombine:
                if (missionsCombineMenu != null)
                {
                    missionsCombineMenu.clearDelegate();
                    missionsCombineMenu.HideSubMenu(withAnimation);
                }
                break;
            case InGameGUIState.OneGift:
                if (oneGiftMenu != null)
                    oneGiftMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.BuffPush:
                if (buffPushMenu != null)
                    buffPushMenu.HideSubMenu(withAnimation);
                break;
            case InGameGUIState.BlackMarket:
                if (blackMarket != null)
                    blackMarket.HideSubMenu(withAnimation);
                break;
        }
    }

    /// <summary>
    /// Drives both bottom corner animators the same way. reverse is true when ShowElements brings
    /// the frames in and false when they are hidden.
    /// </summary>
    private void DoBottomCorners(bool reverse)
    {
        botRightCorner.GetComponent<UIFrameAnimator>().StartAnimation(reverse, 1.0f, 0f);
        botLeftCorner.GetComponent<UIFrameAnimator>().StartAnimation(reverse, 1.0f, 0f);
    }

    /// <summary>
    /// Enters the WatchVideo state only while today's count is below the daily cap. With 3 watched
    /// and a cap of 3, the call changes nothing. ShowElements has no WatchVideo case, so whatever
    /// ChangeStateTo does with it is all that happens.
    /// </summary>
    public void ShowWatchVideo()
    {
        if (GVar.Instance.user.videosWatchedToday < GVar.Instance.maxVideosPerDay)
        {
            ChangeStateTo(InGameGUIState.WatchVideo, true);
        }
    }

    /// <summary>
    /// Returns to Basic only if WatchVideo is the current state, so calling it from any other menu
    /// leaves that menu open.
    /// </summary>
    public void HideWatchVideo()
    {
        if (currentState == InGameGUIState.WatchVideo)
        {
            ChangeStateTo(InGameGUIState.Basic, true);
        }
    }

    /// <summary>
    /// Puts one state's elements on screen. Most submenu states also raise the black veil behind
    /// the menu; Basic lowers it. Unlike HideElements, only the last four cases check their submenu
    /// for null. forcePopulate is read only by TrainInfantry, Develop and AllianceInfo, and
    /// ForcePopulateSubMenu is called after ShowSubMenu.
    /// </summary>
    private void ShowElements(InGameGUIState stateToShow, bool withAnimation, bool forcePopulate = false)
    {
        switch (stateToShow)
        {
            case InGameGUIState.Nothing:
                break;
            case InGameGUIState.Editor:
                break;
            case InGameGUIState.Basic:
                // Outside HQ visits, the corner frames either animate in or snap straight to their
                // stored show positions.
                if (GVar.Instance.playerMap.GetCurrentMapMode() != PlayerMap.MapMode.VisitHq)
                {
                    if (withAnimation)
                    {
                        topMid.GetComponent<UIFrameAnimator>().StartAnimation(true);
                        topRightCorner.GetComponent<UIFrameAnimator>().StartAnimation(true);
                        topLeftCorner.GetComponent<UIFrameAnimator>().StartAnimation(true);
                        DoBottomCorners(true);
                    }
                    else
                    {
                        // These positions are the resting spots the animations end at. Snapping to
                        // them keeps the frames consistent when Basic is shown without animation.
                        topMid.transform.localPosition = topMidShowPosition;
                        topRightCorner.transform.localPosition = topRightCornerShowPosition;
                        topLeftCorner.transform.localPosition = topLeftCornerShowPosition;
                        botRightCorner.transform.localPosition = botRightCornerShowPosition;
                        botLeftCorner.transform.localPosition = botLeftCornerShowPosition;
                    }
                }
                // During an HQ visit the corner frames are not brought back; only the visit HUD
                // slides in.
                if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.VisitHq)
                {
                    if (visitOtherHud != null)
                        visitOtherHud.GetComponent<UIFrameAnimator>().StartAnimation(true);
                }
                // Basic always lowers the veil, in every map mode, so returning from a veiled
                // submenu clears it.
                HideBlackVeil(withAnimation);
                break;
            case InGameGUIState.Shop:
                shopSubMenu.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation);
                break;
            case InGameGUIState.TrainInfantry:
                trainSubMenu.ShowSubMenu(withAnimation);
                if (forcePopulate)
                    trainSubMenu.ForcePopulateSubMenu();
                ShowBlackVeil(withAnimation);
                break;
            // Battle shows its own menu, with no veil, and slides all five corner frames out. The
            // frames move only when animating and when every frame reference is set.
            case InGameGUIState.Battle:
                battleSubMenu.ShowSubMenu(withAnimation);
                if (withAnimation && topMid != null && topRightCorner != null && topLeftCorner != null &&
                    botRightCorner != null && botLeftCorner != null)
                {
                    topMid.GetComponent<UIFrameAnimator>().StartAnimation(false, 1.0f, 0f);
                    topRightCorner.GetComponent<UIFrameAnimator>().StartAnimation(false, 1.0f, 0f);
                    topLeftCorner.GetComponent<UIFrameAnimator>().StartAnimation(false, 1.0f, 0f);
                    DoBottomCorners(false);
                }
                break;
            case InGameGUIState.BuildingInfo:
                infoBuildingSubMenu.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation);
                break;
            // The visit HUD is activated first. The corner frames then jump instantly to their
            // hide positions, so they never slide out visibly, and then the visit HUD animates in.
            case InGameGUIState.VisitOtherBase:
                visitOtherHud.SetActive(true);
                topMid.transform.localPosition = topMidHidePosition;
                topRightCorner.transform.localPosition = topRightCornerHidePosition;
                topLeftCorner.transform.localPosition = topLeftCornerHidePosition;
                botRightCorner.transform.localPosition = botRightCornerHidePosition;
                botLeftCorner.transform.localPosition = botLeftCornerHidePosition;
                if (visitOtherHud != null)
                    visitOtherHud.GetComponent<UIFrameAnimator>().StartAnimation(true);
                break;
            case InGameGUIState.BuildingUpgrade:
                buildingUpgradeSubmenu.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation);
                break;
            // FindMatch shows no veil; HideElements undoes the camera and offers changes for this
            // state.
            case InGameGUIState.FindMatch:   
                findMatchSubMenu.ShowSubMenu(withAnimation);
                break;
            case InGameGUIState.SelectDefenceUnit:
                selectDefenceUnitSubMenu.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation);
                break;
            case InGameGUIState.Develop:
                techCenterSubMenu.ShowSubMenu(withAnimation);
                if (forcePopulate)
                    techCenterSubMenu.ForcePopulateSubMenu();
                ShowBlackVeil(withAnimation);
                break;
            case InGameGUIState.Alliance:
                allianceSubMenu.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation);
                break;
            case InGameGUIState.AllianceWar:
                allianceWarSubMenu.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation);
                break;
            case InGameGUIState.Achievements:
                achievementsSubMenu.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation);
                break;
            case InGameGUIState.TopList:
                topListSubmenu.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation);
                break;
            case InGameGUIState.BattleLog:
                attackDefenceLogSubMenu.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation);
                break;
            case InGameGUIState.WarStartedEnded:
                warStartedEndedSubMenu.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation);
                break;
            case InGameGUIState.Settings:
                settingsSubMenu.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation);
                break;
            case InGameGUIState.TutorialFakeBattle:
                break;
            // Replay, like Battle, clears the corner frames off screen, but only when animating.
            case InGameGUIState.Replay:
                replaySubMenu.ShowSubMenu(withAnimation);
                if (withAnimation)
                {
                    topMid.GetComponent<UIFrameAnimator>().StartAnimation(false, 1.0f, 0f);
                    topRightCorner.GetComponent<UIFrameAnimator>().StartAnimation(false, 1.0f, 0f);
                    topLeftCorner.GetComponent<UIFrameAnimator>().StartAnimation(false, 1.0f, 0f);
                    DoBottomCorners(false);
                }
                break;
            // Credits is shown without the veil.
            case InGameGUIState.Credits:
                creditsSubMenu.ShowSubMenu(withAnimation);
                break;
            case InGameGUIState.RankTimer:
                rankTimerSubMenu.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation);
                break;
            case InGameGUIState.AllianceInfo:
                allianceInfoSubMenu.ShowSubMenu(withAnimation);
                if (forcePopulate)
                    allianceInfoSubMenu.ForcePopulateSubMenu();
                ShowBlackVeil(withAnimation);
                break;
            // Showing the level-up menu turns the level-up particle holder off when one is
            // assigned.
            case InGameGUIState.LevelUp:
                levelUpSubMenu.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation);
                if (levelUpParticleHolder != null)
                    levelUpParticleHolder.SetActive(false);
                break;
            case InGameGUIState.DiscountInfo:
                discountSubMenu.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation);
                break;
            case InGameGUIState.FacebookLike:
                facebookLikeSubMenu.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation);
                break;
            case InGameGUIState.Announcement:
                announcementSubMenu.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation);
                break;
            case InGameGUIState.Reinforce:
                buildingReinforcementSubMenu.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation);
                break;
            case InGameGUIState.DailyTasks:
                dailyTasksSubMenu.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation);
                break;
            case InGameGUIState.Research:
                researchCenterSubMenu.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation);
                break;
            case InGameGUIState.DebugButtons:
                break;
            case InGameGUIState.MothCardSell:
                dlgMonthCard.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation);
                break;
            case InGameGUIState.NoActionTips:
                NoActionTips.ShowSubMenu(withAnimation);
                // NoActionTips, BagMenu, SpItemUse and VipTimeout pass true and a colour whose
                // alpha (fourth component) is 0 to ShowBlackVeil. The other menus use the veil's
                // default arguments.
                ShowBlackVeil(withAnimation, true, new Color(255, 255, 255, 0));
                break;
            case InGameGUIState.BagMenu:
                // UpdateItemInfo runs before ShowSubMenu, so the bag is filled before it appears.
                BagMenu.UpdateItemInfo();
                BagMenu.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation, true, new Color(255, 255, 255, 0));
                break;
            case InGameGUIState.SpItemUse:
                SpItemMenu.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation, true, new Color(255, 255, 255, 0));
                break;
            case InGameGUIState.EventMenu:
                EventMenu.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation);
                break;
            case InGameGUIState.VipTimeout:
                VipTimeoutMenu.ShowSubMenu(withAnimation);
                ShowBlackVeil(withAnimation, true, new Color(255, 255, 255, 0));
                break;
            // GiftToR is shown without the veil.
            case InGameGUIState.GiftToR:
                GiftToBigR.ShowSubMenu(withAnimation);
                break;
            case InGameGUIState.MissionsCombine:
                // These four states check for null, so a missing menu leaves the veil down as
                // well.
                if (missionsCombineMenu != null)
                {
                    missionsCombineMenu.ShowSubMenu(withAnimation);
                    ShowBlackVeil(withAnimation);
                }
                break;
            case InGameGUIState.OneGift:
                if (oneGiftMenu != null)
                {
                    oneGiftMenu.ShowSubMenu(withAnimation);
                    ShowBlackVeil(withAnimation);
                }
                break;
            case InGameGUIState.BuffPush:
                if (buffPushMenu != null)
                {
                    buffPushMenu.ShowSubMenu(withAnimation);
                    ShowBlackVeil(withAnimation);
                }
                break;
            case InGameGUIState.BlackMarket:
                if (blackMarket != null)
                {
                    blackMarket.ShowSubMenu(withAnimation);
                    ShowBlackVeil(withAnimation);
                }
                break;
        }
    }

    /// <summary>
    /// Collects the three fill sprites of a bar by their child names, in order 1, 2, 3, as indexes
    /// 0 to 2. A new array is built on every call. Transform.Find returns null for a missing child,
    /// so GetComponent would then throw a NullReferenceException.
    /// </summary>
    private UISprite[] GetUISpritesOfThreePartBar(Transform barParent)
    {
        UISprite[] sprs = new UISprite[3]; 
        sprs[0] = barParent.Find("Foreground - 1").GetComponent<UISprite>();
        sprs[1] = barParent.Find("Foreground - 2").GetComponent<UISprite>();
        sprs[2] = barParent.Find("Foreground - 3").GetComponent<UISprite>();
        return sprs;
    }

    /// <summary>
    /// Refreshes the coin HUD: count, max, fill bar and, when showEffect is set, the collect
    /// effect.
    /// </summary>
    private void UpdateCoins(int amount, int maxAmount, bool showEffect)
    {


        // The amount is formatted as a string by StringHelper before it reaches the label.
        coinLabel.text = StringHelper.GetSpaceToResourceAmount(amount.ToString());
        // The font is switched before the localized text is written, so the max label can render
        // that text.
        GUIHelper.ChangeToAsianFontIfNeeded(coinMaxLabel, asianFontLoader.LoadCorrectAsianFont());
        // The max label is the localized "MAX_COLON" text followed by the formatted cap.
        coinMaxLabel.text = TextManager.GetText("MAX_COLON") + StringHelper.GetSpaceToResourceAmount(maxAmount.ToString());
        // The fill ratio uses float division. 2500 coins of 10000 gives 0.25. A maxAmount of 0
        // gives Infinity, or NaN when amount is also 0, rather than an exception.
        GUIHelper.SetValueForThreePartBar(GetUISpritesOfThreePartBar(coinSliderParent), (float)amount / (float)maxAmount);

        if (showEffect)
        {
            // iTween adds an iTween component while a tween runs. A new pop starts only when none
            // is running. The target is 1.3 times the current scale, so starting again mid-pop
            // could push a label at 1.3 toward 1.69. Only the label is checked, and the icon
            // follows the same decision.
            if (coinLabel.GetComponent<iTween>() == null)
            {
                // On completion iTween calls ScaleBackCoins by name on this GameObject. Renaming
                // that method breaks the scale-back, and the label stays enlarged.
                iTween.ScaleTo(coinLabel.gameObject, iTween.Hash("scale", 1.3f * coinLabel.transform.localScale, "time", 0.15f,
                    "oncomplete", "ScaleBackCoins", "oncompletetarget", this.gameObject));
                iTween.ScaleTo(coinIcon.gameObject, iTween.Hash("scale", 1.3f * coinIcon.transform.localScale, "time", 0.15f));
            }
            // A fresh copy of the particle template is made at the template's position and
            // rotation, then activated. This happens every time the effect is requested, even when
            // the pop was skipped above.
            GameObject particleInstance = (GameObject)Instantiate(coinParticleEffect, coinParticleEffect.transform.position, coinParticleEffect.transform.rotation);
            particleInstance.SetActive(true);
            // The sound plays only if a sound manager exists; without one, the visual effect still
            // runs.
            if (ControllerHelper.soundManager != null)
            {
                ControllerHelper.soundManager.PlaySFX(SoundManager.SoundType.CollectResources);
            }
        }
    }

    /// <summary>
    /// Ends the coin pop. The label returns to the shared resourceLabelsOriginalScale, while the
    /// icon returns to Vector3.one, not to the scale it had before the pop.
    /// </summary>
    public void ScaleBackCoins()
    {
        iTween.ScaleTo(coinLabel.gameObject, iTween.Hash("scale", resourceLabelsOriginalScale, "time", 0.15f));
        iTween.ScaleTo(coinIcon.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.15f));
    }

    /// <summary>
    /// Same steps as UpdateCoins, using the supply label, bar, icon and particle fields. Its pop
    /// hands back to ScaleBackSupplies.
    /// </summary>
    private void UpdateSupply(int amount, int maxAmount, bool showEffect)
    {

        supplyLabel.text = StringHelper.GetSpaceToResourceAmount(amount.ToString());
        GUIHelper.ChangeToAsianFontIfNeeded(supplyMaxLabel, asianFontLoader.LoadCorrectAsianFont());
        supplyMaxLabel.text = TextManager.GetText("MAX_COLON") + StringHelper.GetSpaceToResourceAmount(maxAmount.ToString());
        GUIHelper.SetValueForThreePartBar(GetUISpritesOfThreePartBar(supplySliderParent), (float)amount / (float)maxAmount);

        if (showEffect)
        {
            // Same guard as for coins: no new pop while the supply label is still tweening, so its
            // scale cannot compound.
            if (supplyLabel.GetComponent<iTween>() == null)
            {
                // The string "ScaleBackSupplies" must match the method below, because iTween finds
                // the callback by name.
                iTween.ScaleTo(supplyLabel.gameObject, iTween.Hash("scale", 1.3f * supplyLabel.transform.localScale, "time", 0.15f,
                "oncomplete", "ScaleBackSupplies", "oncompletetarget", this.gameObject));
                iTween.ScaleTo(supplyIcon.gameObject, iTween.Hash("scale", 1.3f * supplyIcon.transform.localScale, "time", 0.15f));
            }
            // One particle copy is made per call with showEffect set, whether or not the pop ran.
            GameObject particleInstance = (GameObject)Instantiate(supplyParticleEffect, supplyParticleEffect.transform.position, supplyParticleEffect.transform.rotation);
            particleInstance.SetActive(true);
            if (ControllerHelper.soundManager != null)
            {
                ControllerHelper.soundManager.PlaySFX(SoundManager.SoundType.CollectResources);
            }
        }
    }

    /// <summary>
    /// Ends the supply pop, returning the label to the shared original scale and the icon to
    /// Vector3.one.
    /// </summary>
    public void ScaleBackSupplies()
    {
        iTween.ScaleTo(supplyLabel.gameObject, iTween.Hash("scale", resourceLabelsOriginalScale, "time", 0.15f));
        iTween.ScaleTo(supplyIcon.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.15f));
    }

    /// <summary>
    /// Medals have no cap and no bar, so only the count label and the optional pop effect are
    /// updated. The int is handed straight to the StringHelper formatter.
    /// </summary>
    private void UpdateMedals(int amount, bool showEffect)
    {

        medalLabel.text = StringHelper.GetSpaceToResourceAmount(amount);

        if (showEffect)
        {
            // No new pop while the medal label is still tweening, so its scale cannot compound.
            if (medalLabel.GetComponent<iTween>() == null)
            {
                // iTween calls ScaleBackMedals by name when the enlarge step ends.
                iTween.ScaleTo(medalLabel.gameObject, iTween.Hash("scale", 1.3f * medalLabel.transform.localScale, "time", 0.15f,
                "oncomplete", "ScaleBackMedals", "oncompletetarget", this.gameObject));
                iTween.ScaleTo(medalIcon.gameObject, iTween.Hash("scale", 1.3f * medalIcon.transform.localScale, "time", 0.15f));
            }
            GameObject particleInstance = (GameObject)Instantiate(medalParticleEffect, medalParticleEffect.transform.position, medalParticleEffect.transform.rotation);
            particleInstance.SetActive(true);
            if (ControllerHelper.soundManager != null)
            {
                ControllerHelper.soundManager.PlaySFX(SoundManager.SoundType.CollectResources);
            }
        }
    }

    /// <summary>
    /// Ends the medal pop, returning the label to the shared original scale and the icon to
    /// Vector3.one.
    /// </summary>
    public void ScaleBackMedals()
    {
        iTween.ScaleTo(medalLabel.gameObject, iTween.Hash("scale", resourceLabelsOriginalScale, "time", 0.15f));
        iTween.ScaleTo(medalIcon.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.15f));
    }

    /// <summary>
    /// Same steps as UpdateCoins for alliance money. The count is passed to the formatter as an int
    /// and the cap as a string, and the same float ratio rules apply when maxAmount is 0.
    /// </summary>
    private void UpdateAllianceMoney(int amount, int maxAmount, bool showEffect)
    {
        allianceMoneyLabel.text = StringHelper.GetSpaceToResourceAmount(amount);
        GUIHelper.ChangeToAsianFontIfNeeded(allianceMoneyMaxLabel, asianFontLoader.LoadCorrectAsianFont());
        allianceMoneyMaxLabel.text = TextManager.GetText("MAX_COLON") + StringHelper.GetSpaceToResourceAmount(maxAmount.ToString());
        GUIHelper.SetValueForThreePartBar(GetUISpritesOfThreePartBar(allianceMoneySliderParent), (float)amount / (float)maxAmount);

        if (showEffect)
        {
            // No new pop while the alliance money label is still tweening.
            if (allianceMoneyLabel.GetComponent<iTween>() == null)
            {
                iTween.ScaleTo(allianceMoneyLabel.gameObject, iTween.Hash("scale", 1.3f * allianceMoneyLabel.transform.localScale, "time", 0.15f,
                "oncomplete", "ScaleBackAllianceMoney", "oncompletetarget", this.gameObject));
                iTween.ScaleTo(allianceMoneyIcon.gameObject, iTween.Hash("scale", 1.3f * allianceMoneyIcon.transform.localScale, "time", 0.15f));
            }
            // The particle copy takes the template's position and rotation, like the other
            // resources.
            GameObject particleInstance = (GameObject)Instantiate(allianceMoneyParticleEffect, allianceMoneyParticleEffect.transform.position,
                allianceMoneyParticleEffect.transform.rotation);
            particleInstance.SetActive(true);
            if (ControllerHelper.soundManager != null)
            {
                ControllerHelper.soundManager.PlaySFX(SoundManager.SoundType.CollectResources);
            }
        }
    }

    /// <summary>
    /// Ends the alliance money pop, named as the oncomplete callback in UpdateAllianceMoney.
    /// </summary>
    public void ScaleBackAllianceMoney()
    {
        iTween.ScaleTo(allianceMoneyLabel.gameObject, iTween.Hash("scale", resourceLabelsOriginalScale, "time", 0.15f));
        iTween.ScaleTo(allianceMoneyIcon.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.15f));
    }
}
