/*
 * Per frame, the in-game HUD is polled against the shared game state. It mirrors currencies,
 * engineers, level, experience and shield into labels, places the world-anchored OK/Cancel and
 * video buttons, and in the home base opens at most one queued popup per frame. Server and game
 * events reach this code only through handlers that raise flags, which Update consumes and clears
 * on its next run. ChangeStateTo is the single path between GUI states. It hides the old state's
 * elements, shows the new one's, and starts or stops the no-action timer. The Android back key is
 * routed to whichever submenu the current state names.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using UnityEngine;

public partial class InGameGUIController : MonoBehaviour {
    /// <summary>
    /// Runs once per rendered frame. Every section compares a cached value or a flag with the live
    /// state and does work only on a change. This keeps label rebuilds and building re-checks to
    /// the frames where something moved.
    /// </summary>
    private void Update() {
        // Nothing is drawn until the player base exists and the delayed start has finished,
        // because almost every step below reads GVar.Instance.playerBase.
        if (GVar.Instance.playerBase == null || !isDelayedStartDone) {
            return;
        }

        // iapShowStarted turns the start and stop of the purchase timer into edge events.
        // startIAPTimer runs once when a purchase begins and stopIAPTimer once when it ends, not
        // on every frame in between.
        if (IAPAgent.IsPurchaseHappening() == true) {
            if (iapShowStarted == false) {
                iapShowStarted = true;
                startIAPTimer();
            }
            // The spinner turns -200 degrees per second about its z axis. At 60 fps that is about
            // 3.3 degrees per frame, independent of frame rate.
            if (iapShowrotateCircle != null) {
                iapShowrotateCircle.Rotate(0.0f, 0.0f, -200.0f * Time.deltaTime);
            }
        }
        else {
            if(iapShowStarted == true) {
                iapShowStarted = false;
                stopIAPTimer();
            }
        }
        // A timeout stops the timer without touching iapShowStarted, so the spinner state still
        // follows IAPAgent on later frames.
        if (iapTimedOut) {
            iapTimedOut = false;
            stopIAPTimer();
        }

        // The label is rebuilt when either the amount or the storage cap changes. A cap change
        // alone, such as a new storage building, therefore refreshes it too.
        if (coinAmount != GVar.Instance.user.coins || maxCoinAmount != GVar.Instance.playerBase.maxCoinsStorage) {
            // The gain animation plays only when a real earlier value was cached and coins rose.
            // With 100 cached and 150 now it plays; with -1 cached, or when coins fell from 150 to
            // 100, it does not.
            bool showCoinLabelAnimation = coinAmount > -1 && GVar.Instance.user.coins > coinAmount;
            coinAmount = GVar.Instance.user.coins;
            maxCoinAmount = GVar.Instance.playerBase.maxCoinsStorage;
            if (coinLabel != null && coinMaxLabel != null) {
                UpdateCoins(coinAmount, maxCoinAmount, showCoinLabelAnimation);
            }
            // Resource changes can make upgrades affordable or not, so building signs are
            // re-checked. This happens only in the home base, where those buildings are shown.
            if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.Home) {
                ControllerHelper.buildingController.CheckBuildingsSingUpgradeAndArmor();
            }
        }
        // Runs every frame, outside the change check. Coins above the cap show red, for example
        // 12000 of 10000; an equal amount stays white.
        if (coinLabel != null) {
            if (coinAmount > maxCoinAmount) {
                coinLabel.color = Color.red;
            } else {
                coinLabel.color = Color.white;
            }
        }

        // Same pattern as coins: the amount or cap changed, an animation plays only on a rise from
        // a known value, and the sign is re-checked at home.
        if (supplyAmount != GVar.Instance.user.supplies || maxSupplyAmount != GVar.Instance.playerBase.maxSupplyStorage) {
            bool showSupplyLabelAnimation = supplyAmount > -1 && GVar.Instance.user.supplies > supplyAmount;
            supplyAmount = GVar.Instance.user.supplies;
            maxSupplyAmount = GVar.Instance.playerBase.maxSupplyStorage;
            if (supplyLabel != null && supplyMaxLabel != null) {
                UpdateSupply(supplyAmount, maxSupplyAmount, showSupplyLabelAnimation);
            }
            if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.Home) {
                ControllerHelper.buildingController.CheckBuildingsSingUpgradeAndArmor();
            }
        }
        if (supplyLabel != null) {
            if (supplyAmount > maxSupplyAmount) {
                supplyLabel.color = Color.red;
            } else {
                supplyLabel.color = Color.white;
            }
        }

        // Medals have no cap, so only the amount is compared.
        if (medalAmount != GVar.Instance.user.medals) {
            bool showMedalLabelAnimation = medalAmount > -1 && GVar.Instance.user.medals > medalAmount;
            medalAmount = GVar.Instance.user.medals;
            if (medalLabel != null) {
                UpdateMedals(medalAmount, showMedalLabelAnimation);
            }
        }

        // Alliance money does not affect building signs, so no building re-check follows its
        // update.
        if (allianceMoneyAmount != GVar.Instance.user.allianceMoney || maxAllianceMoneyAmount != GVar.Instance.playerBase.maxAllianceMoneyStorage) {
            bool showAllianceMoneyLabelAnimation = allianceMoneyAmount > -1 && GVar.Instance.user.allianceMoney > allianceMoneyAmount;
            allianceMoneyAmount = GVar.Instance.user.allianceMoney;
            maxAllianceMoneyAmount = GVar.Instance.playerBase.maxAllianceMoneyStorage;
            if (allianceMoneyLabel != null && allianceMoneyMaxLabel != null) {
                UpdateAllianceMoney(allianceMoneyAmount, maxAllianceMoneyAmount, showAllianceMoneyLabelAnimation);
            }
        }

        // The engineer label shows free engineers out of the number of construction yards. Both
        // are read again after the comparison.
        if (engineerAmount != GVar.Instance.playerBase.GetFreeEngineers() || maxEngineerAmount != GVar.Instance.playerBase.CountConstructionYards()) {
            engineerAmount = GVar.Instance.playerBase.GetFreeEngineers();
            maxEngineerAmount = GVar.Instance.playerBase.CountConstructionYards();
            if (engineersLabel != null) {
                UpdateEngineers(engineerAmount, maxEngineerAmount);
            }
            if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.Home) {
                ControllerHelper.buildingController.CheckBuildingsSingUpgradeAndArmor();
            }
        }

        // A level change refreshes the level display and queues any level-up popups. Those popups
        // are opened later by the Basic-state popup chain below.
        if (levelNumberAmount != GVar.Instance.user.level) {
            levelNumberAmount = GVar.Instance.user.level;
            UpdateExperienceLevel(!GVar.Instance.IsDecorationUnlockLevel(GVar.Instance.user.level));
            CheckIfWeShouldShowLevelUpNotifications();
        }
        if (experienceAmount != GVar.Instance.user.xp) {
            experienceAmount = GVar.Instance.user.xp;
            UpdateExperience();
        }

        // The building text follows its building's level, so an upgrade finished while the text is
        // open rewrites it.
        if (buildingTextVisible == true && buildingTextBuilding != null && buildingTextlastLevelNumber != buildingTextBuilding.level) {
            SetBuildingText(buildingTextBuilding);
        }

        // Set by the player/alliance info handlers. Cleared below after one pass, so each arrival
        // is applied once.
        if (updatePlayerAndAlliance == true) {
            if (allianceName != null && GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.Home) {
                UpdatePlayerAllianceInfo(GVar.Instance.user.allianceName, GVar.Instance.user.allianceBannerNumber, GVar.Instance.user.allianceFrameNumber);
            }
            if (ServerGUIBridge.playerAndAllianceInfo != null && GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.Home && ServerGUIBridge.playerAndAllianceInfo.id == GVar.Instance.user.userID) {
                // The shield label's LabelTimeUpdater, added with the first player info, is set to
                // the shield end time in ticks each time player info arrives.
                if (shieldDuration.GetComponent<LabelTimeUpdater>() == null)
                    shieldDuration.gameObject.AddComponent<LabelTimeUpdater>();
                shieldDuration.gameObject.GetComponent<LabelTimeUpdater>().Init(new DateTime(ServerGUIBridge.playerAndAllianceInfo.shieldEndTimeTicks), true);
                // The shield end time is also copied into the user record, so code that reads the
                // user sees the same value as the label.
                GVar.Instance.user.shieldEndTime = new DateTime(ServerGUIBridge.playerAndAllianceInfo.shieldEndTimeTicks);
                if (shieldIcon != null) {
                    // The active icon shows while the shield end lies after the game's current
                    // timestamp; equal ticks count as expired.
                    if (ServerGUIBridge.playerAndAllianceInfo.shieldEndTimeTicks > GVar.Instance.timestamp.Ticks) {
                        shieldIcon.spriteName = "HD_hud_shield_icon_active";
                    }
                    else {
                        shieldIcon.spriteName = "HD_hud_shield_icon";
                    }
                }
            }
            updatePlayerAndAlliance = false;

            // A positive allianceId means membership, so the alliance HUD is enabled only for
            // members and only in the home base.
            if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.Home && GVar.Instance.user.allianceId > 0L) {
                SetHudForAlliance(true);
            }

            if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.Home && ServerGUIBridge.playerAndAllianceInfo != null && ServerGUIBridge.playerAndAllianceInfo.isWarMaster == true) {
                ChangeTopLeftCornerToWarmasterMode(playerName.transform.parent);
            }
        }

        // War start and end events only set this flag; the war button is re-evaluated here once
        // per event.
        if (warSituationChanged == true) {
            ShowOrHideWarButton();
            warSituationChanged = false;
        }

        // While a new building is being placed, the OK button is greyed whenever the touch
        // position cannot take that building type.
        if (okCancelVisible == true) {
            bool isPlacingPositionValid = ControllerHelper.touchClicker.CanNewBuildingBePlacedHere(newBuildingType);
            if (isPlacingPositionValid == true) {
                // isOkButtonGrey makes the atlas swap happen only on a change of validity. Copying
                // the Cancel button's atlas restores the normal look, and the greyscale atlas is
                // requested only when turning grey.
                if (isOkButtonGrey == true) {
                    okCancelParent.transform.Find("Button - Ok/Background").GetComponent<UISprite>().atlas = okCancelParent.transform.Find("Button - Cancel/Background").GetComponent<UISprite>().atlas;
                    isOkButtonGrey = false;
                }
            }
            else {
                if (isOkButtonGrey == false) {
                    okCancelParent.transform.Find("Button - Ok/Background").GetComponent<UISprite>().atlas = ControllerHelper.atlasHandler.GetGreyScaledAtlasWithNormal(okCancelParent.transform.Find("Button - Ok/Background").GetComponent<UISprite>().atlas);
                    isOkButtonGrey = true;
                }
            }

            // With the additional offset, the buttons sit 1.75 units along the camera's up vector
            // above the target. The comparison includes that offset so an already placed panel is
            // not moved again.
            if (useAdditionalOkCancelOffset == true) {
                float additionalOffset = 1.75f;
                if (okCancelTarget != null && okCancelTarget.position != okCancelParent.transform.position + additionalOffset * worldCam.transform.up) {
                    // The rotation is reset to the stored camera rotation each time the panel
                    // moves, so it keeps facing the view.
                    okCancelParent.transform.rotation = worldCamRotation;
                    okCancelParent.transform.position = okCancelTarget.position + additionalOffset * worldCam.transform.up;
                }
            }
            else {
                if (okCancelTarget != null && okCancelTarget.position != okCancelParent.transform.position) {
                    okCancelParent.transform.rotation = worldCamRotation;
                    okCancelParent.transform.position = okCancelTarget.position;
                }
            }
            // Scaling the target position by 1.001 nudges it, for example from (10,0,5) to
            // (10.01,0,5.005). The next frame's inequality check then fails and the panel is
            // placed again.
            if (forceRefreshOkCancelPosition == true) {
                okCancelTarget.position *= (1.0f + 0.001f);
                forceRefreshOkCancelPosition = false;
            }
            // This nudge sits inside the OK/Cancel block, so it only runs while OK/Cancel is
            // visible.
            if (forceRefreshShowVideoPosition == true) {
                showVideoTarget.position *= (1.0f + 0.001f);
                forceRefreshShowVideoPosition = false;
            }
        }

        // The video button floats 1.5 world units above its target and moves only when the target
        // has moved.
        if (showVideoVisible == true && showVideoTarget != null && showVideoTarget.position != showVideoParent.transform.position) {
            showVideoParent.transform.rotation = worldCamRotation;
            showVideoParent.transform.position = showVideoTarget.position + new Vector3(0.0f, 1.5f, 0.0f);
        }

        // Popups open only from the idle home HUD with no message or medal dialog showing. Basic
        // must also have held for over a second; ChangeStateTo records the time Basic was entered.
        if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.Home && currentState == InGameGUIState.Basic && messageDialogVisible == false && finishWithMedalsVisible == false && lastBasicUiStateTimeStamp + 1.0f < Time.realtimeSinceStartup) { // 1秒経過しているか確認
            // The else-if chain sets the priority order: announcements, war ended, war started, HQ
            // level-up, level-up, warmaster, discount, then the payment-driven popups. Only the
            // first match opens per frame. The next one waits until the player returns to Basic
            // and another second passes.
            if (ServerGUIBridge.announcementsMessage != null && ServerGUIBridge.announcementsMessage.mainTopics != null && ServerGUIBridge.announcementsMessage.mainTopics.Length > 0) { // 新しいお知らせがあるか確認
                ChangeStateTo(InGameGUIState.Announcement);
            }
            else if (ServerGUIBridge.warEndedInfo != null && GVar.Instance.user.allianceId > 0L) { // 戦争終了通知が届いているか確認
                warStartedEndedSubMenu.SetMode(false);
                ChangeStateTo(InGameGUIState.WarStartedEnded);
                // After a war ends, user info is requested again from the server.
                NetClient.SendRequestUserInfo();
            }
            else if (ServerGUIBridge.warStartedInfo != null && GVar.Instance.user.allianceId > 0L) { // 戦争開始通知が届いているか確認
                warStartedEndedSubMenu.SetMode(true);
                ChangeStateTo(InGameGUIState.WarStartedEnded);
            }
            else if (showHqLevelUpSubMenu == true) {
                levelUpSubMenu.SetLevelUpMode(LevelUpSubMenu.LevelUpMode.Hq);
                ChangeStateTo(InGameGUIState.LevelUp);
                showHqLevelUpSubMenu = false;
            }
            else if (showLevelUpSubMenu == true) { // レベルアップしていないか確認
                levelUpSubMenu.SetLevelUpMode(LevelUpSubMenu.LevelUpMode.Level);
                ChangeStateTo(InGameGUIState.LevelUp);
                showLevelUpSubMenu = false;
            }
            else if (showWarmasterSubMenu == true) { // Warメンバーレベルアップしていないか確認
                levelUpSubMenu.SetLevelUpMode(LevelUpSubMenu.LevelUpMode.Warmaster);
                ChangeStateTo(InGameGUIState.LevelUp);
                showWarmasterSubMenu = false;
            }
            else if (ServerGUIBridge.showDiscountPopup == true) { // ディスカウントが有るか確認
                ChangeStateTo(InGameGUIState.DiscountInfo);
                ServerGUIBridge.showDiscountPopup = false;
            }
            else if (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Finished) { // その他を確認
                // Payment-driven popups are offered only after the tutorial has finished. Each
                // flag is cleared before the event button check, so the popup is skipped, not
                // postponed, when the button is inactive.
                if(PaySDK.Show_onStart_BattleFail) {
                    PaySDK.Show_onStart_BattleFail = false;
                    if(eventButton.active) {
                        ChangeStateTo(InGameGUIState.EventMenu);  
                        EventMenu.ClickInit();
                        // The battle fail count picks the gift page: an even count such as 4 opens
                        // ChariotGift, and an odd count such as 3 opens RookieGift.
                        if(PaySDK.nBattleFailCount % 2==0) {
                            EventMenu.setPage(EventSubMenu.EventType.ChariotGift);
                        } else {
                            EventMenu.setPage(EventSubMenu.EventType.RookieGift);
                        }
                    }
                } else if(PaySDK.Show_onStart_Event == 0) {
                    PaySDK.Show_onStart_Event = 1;
                    if(eventButton.active) {
                        // The HUD corners are animated away before the event menu opens without
                        // its own animation.
                        topMid.GetComponent<UIFrameAnimator>().StartAnimation(false, 1.0f, 0.0f);
                        topRightCorner.GetComponent<UIFrameAnimator>().StartAnimation(false, 1.0f, 0.0f);
                        topLeftCorner.GetComponent<UIFrameAnimator>().StartAnimation(false, 1.0f, 0.0f);
                        DoBottomCorners(false);
                      
                        // Passing false means ChangeStateTo shows the event menu without
                        // animation, since the corners were already animated out above.
                        ChangeStateTo(InGameGUIState.EventMenu, false);  
                        EventMenu.ClickInit();
                        // The record check for index 0 selects the FirstRecharge page; otherwise
                        // the AllianceWar page is shown.
                        if(PaySDK.getRechageCountAchievementRecord(0)) {
                            EventMenu.setPage(EventSubMenu.EventType.FirstRecharge);
                        } else {
                            EventMenu.setPage(EventSubMenu.EventType.AllianceWar);
                        }
                        
                    }
                } else if(PaySDK.Show_onStart_VIP) {
                    PaySDK.Show_onStart_VIP = false;
                    // The month card offer is shown only when isSMS returns false.
                    if(PaySDK.isSMS() == false) {
                        topMid.GetComponent<UIFrameAnimator>().StartAnimation(false, 1.0f, 0.0f);
                        topRightCorner.GetComponent<UIFrameAnimator>().StartAnimation(false, 1.0f, 0.0f);
                        topLeftCorner.GetComponent<UIFrameAnimator>().StartAnimation(false, 1.0f, 0.0f);
                        DoBottomCorners(false);
                        ChangeStateTo(InGameGUIState.MothCardSell, false);
                        dlgMonthCard.ForcePopulateSubMenu();
                    }
                    
                }
            }
        }

        // A one-shot timer: once the game timestamp passes the stored time, the context menu's
        // harvest button is refreshed and the flag is dropped.
        if (doesHarvestButtonNeedTimedUpdate == true && GVar.Instance.timestamp > nextHarvestButtonUpdate) {
            doesHarvestButtonNeedTimedUpdate = false;
            UpdateHarvestButtonInContextMenu();
        }

        // A join rejected because the alliance is at war is reported once as red text and then
        // cleared.
        if (ServerGUIBridge.allianceJoinFailedBecauseAllianceInWar) {
            ShowRedNotificationText(TextManager.GetText("CANNOT_JOIN_ALLIANCE_WAR"), typeof(InGameGUIController).ToString());
            ServerGUIBridge.allianceJoinFailedBecauseAllianceInWar = false;
        }

        if (newDailyMissionsReceived == true) {
            CheckAndUpdateDailyMissionsBadge();
            newDailyMissionsReceived = false;
        }

        // On Android the hardware back key arrives as Escape.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            ProcessAndroidBackButton();
        }

        if (IAPAgent.shouldWeUpdateVip == true) {
            IAPAgent.shouldWeUpdateVip = false;
            updateVipIcon();
        }

        // For each reported payment, walked from the end of the list, its orderId is removed from
        // the pending "PayList" stored in PlayerPrefs and the list is written back.
        if (PaySDK.list.Count > 0) {
            for (int i = PaySDK.list.Count - 1; i >= 0; i--) {
                // The stored list is decoded again on each pass, so each removal builds on the one
                // just saved.
                Hashtable payDate = (JsonParser.jsonDecode(PlayerPrefs.GetString("PayList")) as Hashtable);
                Hashtable json = (JsonParser.jsonDecode((string)PaySDK.list[i]) as Hashtable);

                  // If the stored list cannot be decoded as a table, Update returns here and the
                  // steps below are skipped for this frame.
                  if (payDate == null) return;
                if (payDate.ContainsKey(json["orderId"])) {
                    payDate.Remove(json["orderId"]);
                }            
                PlayerPrefs.SetString("PayList", JsonParser.jsonEncode(payDate));
            }

        }
        // Set by the pay verification timer. Each pending purchase that is still fresh is sent to
        // the server again.
        if (isHandlerTimer == true) {
            isHandlerTimer = false;
            string oldjson = PlayerPrefs.GetString("PayList",string.Empty);
            Hashtable value = (JsonParser.jsonDecode(oldjson) as Hashtable);
            // An empty pending list stops the verification timer and ends this frame's Update
            // early.
            if( value.Count <= 0) {
                stopPayVerificationTimer();
                return;
            } else {
                // The loop walks a copy of the table, because removing entries from a Hashtable
                // while enumerating it would throw.
                foreach (DictionaryEntry key in new Hashtable(value)) {
                    Hashtable pg = (JsonParser.jsonDecode(key.Value.ToString()) as Hashtable);
                    long time = Convert.ToInt64(pg["time"]);
                    // Current time in whole seconds since 1970 (UTC), the same scale as the stored
                    // "time" field.
                    long current = (DateTime.Now.ToUniversalTime().Ticks - new DateTime(1970, 1, 1).Ticks) / TimeSpan.TicksPerSecond;
                    // An entry is dropped once its time plus 172800 seconds is already past. For
                    // example, time 1000 with current 174000 gives 173800 < 174000, so it is
                    // dropped.
                    if ((time + 172800) < current) {
                        value.Remove(key.Key);
                    } else {
                        try {
                            NetClient.InAppPurchaseAndroid(Convert.ToString(pg["itemName"]),key.Value.ToString(), Convert.ToString( pg["price"]), DateTime.Now, pg["SpecialOfferPurchase"].Equals("True"), Convert.ToInt32(pg["channel"]));
                        } catch {
                            // A failed resend is reported to Statistics with the order id and the
                            // product price times 100. A price of 0.99 is sent as 99.
                            string Event = Statistics.MainID_PayInfo;
                            string sData1 = Convert.ToString(pg["orderId"]);
                            float sData = (PaySDK.GetProductPrice(Convert.ToString(pg["itemName"])) * 100);
                            Statistics.sendMessage(Event, sData1, sData.ToString(), Statistics.Failed, pg.ToString());
                        }

                    }
                }
            }

        }
        // Set by the resource GUI; the VIP yard removal prompt is shown once per request.
        if(ControllerHelper.resourceGUI.VipYardNeedRemove == true) {
            showRemoveVipYard();
            ControllerHelper.resourceGUI.VipYardNeedRemove = false;
        }
        // When a new access id is set, the access id is sent to the server first and then the
        // token.
        if(NetClient.bSetAccessID) {
            NetClient.bSetAccessID = false;
            PaySDK.sendMsgToSvr(PaySDK.MSG_ID_SetAccessID, PaySDK.AccessID);
            PaySDK.sendMsgToSvr(PaySDK.MSG_ID_SetToken, PaySDK.Token);
        }
        // A player quick message takes precedence in a frame; a pending alliance message waits for
        // the next frame.
        if(NewQuickMsg) {
            NewQuickMsg = false;
            showQuickMsg(false);

        } else if(NewAllianceQuickMsg) {
            NewAllianceQuickMsg = false;
            showQuickMsg(true);
        }
    }

    /// <summary>
    /// Banner and frame default to 0, which leaves the current sprites unchanged. A caller can
    /// therefore update only the name.
    /// </summary>
    public void UpdatePlayerAllianceInfo(string allianceName, short banner = 0, short frame = 0) {
        this.allianceName.text = allianceName;
        // In the home base an empty or null alliance name is replaced by the "not joined" hint
        // text.
        if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.Home && string.IsNullOrEmpty(this.allianceName.text)) {
            this.allianceName.text = TextManager.GetText("HINT_ALLIANCE_NOJOIN");
        }
        if (banner != 0) {
            allianceBanner.spriteName = SpriteNameHelper.GetAllianceBannerSpriteName(banner);
        }
        if (frame != 0) {
            allianceFrame.spriteName = SpriteNameHelper.GetAllianceFrameSmallSpriteName(frame);
        }
    }

    public void UpdatePlayerName() {
        // A blank or whitespace-only name leaves the previous label text in place.
        if (GVar.Instance.user.name.Trim().Length > 0) {
            playerName.text = GVar.Instance.user.name;
        }
    }

    private void LateUpdate() {
    }

    /// <summary>
    /// Unregisters every handler whose flag Update polls, so a destroyed controller receives no
    /// further server or achievement callbacks.
    /// </summary>
    private void OnDestroy() {
        ServerGUIBridge.RemoveListenerFromPlayerAndAllianceInfoReceived(new EventHandler(PlayerAndAllianceInfoReceived));
        ServerGUIBridge.RemoveListenerFromWarStarted(new EventHandler(WarStarted));
        ServerGUIBridge.RemoveListenerFromWarEnded(new EventHandler(WarEnded));
        ServerGUIBridge.RemoveListenerFromPlayerAllianceDataReceived(new EventHandler(PlayerAllianceInfoUpdated));
        ServerGUIBridge.RemoveListenerFromDailyMissionsReceived(new EventHandler(NewDailyMissionsReceived));

        // The achievement listener is removed only if it was added successfully.
        if (wasAchievementCompletedHandlerAddedSuccesfully == true) {
            GVar.Instance.achievementAgent.RemoveCompletedLister(AchievementCompletedHandler);    
        }
        // Game event listeners are cleared only while the player base and its event system still
        // exist.
        if (GVar.Instance.playerBase != null && GVar.Instance.playerBase.gameEventSystem != null) {
            GVar.Instance.playerBase.gameEventSystem.ClearListenersOnInGameGUIDestroy();
        }
    }

    /// <summary>
    /// Routes the back key to the topmost open UI. A press within 0.5 seconds of the last handled
    /// one is ignored: a press at 10.3 s after one at 10.0 s does nothing.
    /// </summary>
    private void ProcessAndroidBackButton()
    {
        if (lastBackButtonClickTime + 0.5f > Time.realtimeSinceStartup)
        {
            return;
        }
        lastBackButtonClickTime = Time.realtimeSinceStartup;

        // The tutorial step overlay and the finish-with-medals popup sit above any state, so each
        // takes the key and stops routing.
        if (tutorialSubMenu.tutorialStepInfoObject.activeSelf == true)
        {
            tutorialSubMenu.HandleAndroidBackButton();
            return;
        }
        if (finishWithMedalsPopup.actionType != FinishWithMedalsPopup.ActionType.Nothing) {
            finishWithMedalsPopup.FinishWithMedalsCloseButtonClicked();
            return;
        }

        // Each state closes its own submenu. Announcement, Battle, Editor and Nothing have empty
        // cases, so back does nothing there.
        switch (currentState)
        {
            case (InGameGUIState.Achievements):
                achievementsSubMenu.CloseAchievementsButtonClicked();
                break;
            case (InGameGUIState.Alliance):
                allianceSubMenu.CloseAlliance();
                break;
            case (InGameGUIState.AllianceWar):
                allianceWarSubMenu.HandleAndroidBackButton();
                break;
            case (InGameGUIState.AllianceInfo):
                allianceInfoSubMenu.CloseAllianceInfo();
                break;
            case (InGameGUIState.Announcement):
                break;
            case (InGameGUIState.Basic):
                // In Basic, back toggles the exit dialog. When PaySDK.showExit returns true,
                // bShowSpExit is set and the built-in quit dialog is not opened.
                if (androidExitDialog.activeSelf == true)
                {
                    androidExitDialog.SetActive(false);
                }
                else
                {
                    if(PaySDK.showExit()) {
                        bShowSpExit = true;
                    }
                    if (bShowSpExit == false) {
                        SetupQuitDialog();
                        androidExitDialog.SetActive(true);
                    }

                }
                break;
            case (InGameGUIState.Battle):
                break;
            case (InGameGUIState.BattleLog):
                attackDefenceLogSubMenu.CloseAttackLogButtonClicked();
                break;
            case (InGameGUIState.BuildingInfo):
                infoBuildingSubMenu.CloseBuildingInfo();
                break;
            case (InGameGUIState.BuildingUpgrade):
                buildingUpgradeSubmenu.CloseBuildingUpgrade();
                break;
            case (InGameGUIState.Credits):
                creditsSubMenu.CloseCreditsButtonClicked();
                break;
            case (InGameGUIState.DailyTasks):
                dailyTasksSubMenu.CloseDailyTasksButtonClicked();
                break;
            case (InGameGUIState.Develop):
                techCenterSubMenu.TechCenterCloseButtonClicked();
                break;
            case (InGameGUIState.DiscountInfo):
                discountSubMenu.CloseDiscountClicked();
                break;
            case (InGameGUIState.Editor):
                break;
            case (InGameGUIState.FindMatch):
                findMatchSubMenu.FindMatchCloseButtonClicked();
                break;
            case (InGameGUIState.LevelUp):
                levelUpSubMenu.CloseLevelUpButtonClicked();
                break;
            case (InGameGUIState.Nothing):
                break;
            case (InGameGUIState.NoActionTips):
                NoActionTips.NoActionTipsCloseButtonClicked();
                break;
            case (InGameGUIState.RankTimer):
                rankTimerSubMenu.CloseRankTimerButtonClicked();
                break;
            case (InGameGUIState.Reinforce):
                buildingReinforcementSubMenu.CloseBuildingReinforceButtonClicked();
                break;
            case (InGameGUIState.Replay):
                replaySubMenu.ReturnToBaseButtonClicked();
                break;
            case (InGameGUIState.Research):
                researchCenterSubMenu.CloseResearchCenterButtonClicked();
                break;
            case (InGameGUIState.SelectDefenceUnit):
                selectDefenceUnitSubMenu.SelectDefenceUnitCloseButtonClicked();
                break;
            case (InGameGUIState.Settings):
                settingsSubMenu.CloseSettingsButtonClicked();
                break;
            case (InGameGUIState.Shop):
                shopSubMenu.HandleAndroidBackButton();
                break;
            case (InGameGUIState.TopList):
                topListSubmenu.HandleAndroidBackButton();
                break;
            case (InGameGUIState.TrainInfantry):
                trainSubMenu.TrainCloseButtonClicked();
                break;
            case (InGameGUIState.WarStartedEnded):
                warStartedEndedSubMenu.CloseWarStartedEnded();
                break;
            case (InGameGUIState.VisitOtherBase):
                BackToBaseButtonClicked();
                break;
            case (InGameGUIState.BagMenu):
                BagMenu.BackButton();
                break;
            case (InGameGUIState.SpItemUse):
                SpItemMenu.SpItemCloseButtonClicked();
                break;
            case (InGameGUIState.EventMenu):
                EventMenu.EventCloseButtonClicked();
                break;
            case (InGameGUIState.VipTimeout):               
                VipTimeoutMenu.closeVipTimeout();               
                break;
            case (InGameGUIState.MissionsCombine):
                // These submenus are null-checked before closing; the other cases call their menus
                // directly.
                if (missionsCombineMenu != null) {
                    missionsCombineMenu.CloseMissionsCombineButtonClicked();
                }
                break;
            case (InGameGUIState.OneGift):
                if (oneGiftMenu != null) {
                    oneGiftMenu.OneGiftClose();
                }
                break;
            case (InGameGUIState.BuffPush):
                if (buffPushMenu != null) {
                    buffPushMenu.BuffPushClose();
                }
                break;
            case (InGameGUIState.BlackMarket):
                if (blackMarket != null) {
                    blackMarket.CloseBlackMarketButtonClicked();
                }
                break;
        }
    }

    /// <summary>
    /// Both player info handlers only set flags for Update, and they turn a pending warmaster popup
    /// request into the level-up popup flag.
    /// </summary>
    private void PlayerAndAllianceInfoReceived() {
        updatePlayerAndAlliance = true;
        if (ServerGUIBridge.showWarMasterPopup == true) {
            showWarmasterSubMenu = true;
            ServerGUIBridge.showWarMasterPopup = false;
        }
    }

    private void PlayerAllianceInfoUpdated() {
        updatePlayerAndAlliance = true;
        if (ServerGUIBridge.showWarMasterPopup == true) {
            showWarmasterSubMenu = true;
            ServerGUIBridge.showWarMasterPopup = false;
        }
    }

    /// <summary>
    /// War start and end share one flag, because Update only needs to re-evaluate the war button.
    /// </summary>
    private void WarStarted() {
        Debug.Log("War started!");
        warSituationChanged = true;
    }

    private void WarEnded() {
        Debug.Log("War ended!");
        warSituationChanged = true;
    }

    /// <summary>
    /// Only raises a flag; Update refreshes the daily missions badge on its next run.
    /// </summary>
    private void NewDailyMissionsReceived() {
        newDailyMissionsReceived = true;
    }

    /// <summary>
    /// Runs when a building or item event fires. It refreshes the context menu, shows a one-time
    /// bubble if the item is listed, and unlocks HUD buttons.
    /// </summary>
    private void GameEventHappened(int itemId)
    {
        UpdateContextMenuItems();
        if (GVar.Instance.user.DoesOneTimeBubbleListContain(itemId) == true)
        {
            SetupBubbleToBuilding(ControllerHelper.touchClicker.GetBuildingWithId(itemId).transform.FindChild(GVar.Instance.GUITarget).position, GVar.Instance.playerBase.GetBuildingWithId(itemId));
        }
        // The editor, daily tasks and community buttons unlock from HQ level 3 in the home base.
        // This code only activates them and never hides them.
        if (GVar.Instance.playerBase.GetHQ().level >= 3 && editorButton != null && GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.Home) {
            editorButton.SetActive(true);
        }
        if (GVar.Instance.playerBase.GetHQ().level >= 3 && dailyTasksButton != null && GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.Home) {
            dailyTasksButton.SetActive(true);
        }
        // The community button also needs PaySDK.bShowCommunity to return true.
        if (GVar.Instance.playerBase.GetHQ().level >= 3 && communityButton != null && GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.Home && PaySDK.bShowCommunity()) {
            communityButton.SetActive(true);
        }
        if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.Home) {
            CheckIfWeShouldShowLevelUpNotifications();
        }
    }

    /// <summary>
    /// If the destroyed item is the destructable the player last selected, its context menu is
    /// closed.
    /// </summary>
    private void GameEventDestruction(int destructableId)
    {
        if (ControllerHelper.touchClicker.GetLastHitType() == TouchClicker.SelectedType.Destructable && ControllerHelper.touchClicker.GetLastClickedDestroyable() != null && destructableId == ControllerHelper.touchClicker.GetLastClickedDestroyable().id)
        {
            HideContextMenu(true);
        }
    }

    /// <summary>
    /// Finished training can change the building's label, and an open training menu is repopulated
    /// to show the new counts.
    /// </summary>
    private void UnitTrainingCompleted(int buildingId) {
        RecheckBuildingTextPositionIfNeeded(buildingId);
        if (currentState == InGameGUIState.TrainInfantry) {
            trainSubMenu.ForcePopulateSubMenu();
        }
    }

    private void CardDevelopCompleted(int buildingId) {
        RecheckBuildingTextPositionIfNeeded(buildingId);
    }

    /// <summary>
    /// The single path for normal state changes. The order is: hide the context and chat menus,
    /// hide the old state's elements, show the new ones, then record currentState.
    /// </summary>
    public void ChangeStateTo(InGameGUIState newState, bool withAnimation = true)
    {
        // Requesting the current state does nothing, so repeated requests never replay animations
        // or reset timers.
        if (currentState == newState)
        {
            Debug.Log(this.name + " not changed, because newState is same!");
            return;
        }

        // Any pending delayed editor display is cancelled, so it cannot appear over the new state.
        CancelInvoke("DelayedShowEditor");
        // Opening Shop, Achievements or LevelUp over a visible context menu remembers it. The next
        // change to Basic shows it again.
        if (contextMenuVisible == true)
        {
            HideContextMenu(true);
            if (newState == InGameGUIState.Shop || newState == InGameGUIState.Achievements || newState == InGameGUIState.LevelUp)
            {
                didShopHideContextMenu = true;
            }
        }
        if (newState == InGameGUIState.Basic && didShopHideContextMenu == true)
        {
            didShopHideContextMenu = false;
            ShowContextMenu(true);
        }

        HideChatMenu(true);
        // The old state must be hidden before currentState is overwritten, because the hide call
        // is given the state that is ending.
        HideElements(currentState, withAnimation);
        ShowElements(newState, withAnimation, false);
        currentState = newState;

        // The Basic entry time gates Update's popup chain, which waits one second after this
        // moment.
        if (currentState == InGameGUIState.Basic)
        {
            lastBasicUiStateTimeStamp = Time.realtimeSinceStartup;
        }

        // Basic restarts the no-action timer, and the listed full-screen states stop it. Any other
        // state leaves the timer as it was.
        switch (currentState)
        {
            case InGameGUIState.Basic:
                startNoActionTimer();
                break;
            case InGameGUIState.VisitOtherBase:
            case InGameGUIState.FindMatch:
            case InGameGUIState.SelectDefenceUnit:
            case InGameGUIState.Alliance:
            case InGameGUIState.AllianceWar:
            case InGameGUIState.TopList:
            case InGameGUIState.Replay:
            case InGameGUIState.Reinforce:
            case InGameGUIState.Editor:
                stopNoActionTimer();
                break;
        }
    }

    /// <summary>
    /// Only one state is remembered: a second push overwrites it, and popState returns to the most
    /// recent push's starting state.
    /// </summary>
    public void pushState(InGameGUIController.InGameGUIState newState) {
        oldState = GetCurrentState();
        ChangeStateTo(newState, true);
    }

    /// <summary>
    /// Goes through ChangeStateTo, so popping onto the current state changes nothing.
    /// </summary>
    public void popState() {
        ChangeStateTo(oldState, true);
    }

	/// <summary>
	/// Skips the same-state check, the context and chat menu handling, and the no-action timer. It
	/// only swaps the elements without animation and records the state.
	/// </summary>
	public void ForceChangeStateToWithOutAnimation(InGameGUIState newState)
	{
		HideElements(currentState, false);
		ShowElements(newState, false, true);
		currentState = newState;
	}

    public InGameGUIState GetCurrentState() {
        return currentState;
    }
}
