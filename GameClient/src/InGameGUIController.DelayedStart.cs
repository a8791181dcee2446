/*
 * Coroutine that prepares the in-game HUD once a scene has loaded. It waits two frames, then
 * records the on-screen positions of the HUD panels and calls Init on every assigned sub-menu. It
 * hides every panel without animation and fills the player's level, experience and name. It then
 * chooses the starting GUI state from the current map mode, registering base event listeners only
 * on the player's own base. Last come badges, buttons gated by HQ level, promotion and payment
 * calls, and a possible update announcement, with a delayed tip check scheduled through Invoke.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class InGameGUIController : MonoBehaviour
{
	/// <summary>
	/// Runs as a Unity coroutine, so each yield return null resumes it on a later frame. Most of
	/// the setup below reads fields that earlier frames must have assigned. isDelayedStartDone is
	/// set only near the end, after the HUD has been configured.
	/// </summary>
	public System.Collections.IEnumerator DelayedStart()
	{
		GC.Collect();
		// Two empty yields resume the coroutine two frames after GC.Collect, so it can rely on
		// objects whose own Start ran in the first frame.
		yield return null;
		yield return null;

		// The camera's parent is optional; with no parent, isometricCameraJalvovik keeps whatever
		// value it already had.
		if (ControllerHelper.mainCamera.transform.parent != null) {
			isometricCameraJalvovik = ControllerHelper.mainCamera.transform.parent.GetComponent<IsometricCameraJalvovik>();
		}

		// Each show position is captured before any Hide call below runs, so it holds the panel's
		// scene layout position rather than a hidden one.
		if(topMid != null)
		{
			topMidShowPosition = topMid.transform.localPosition;
		}

		if(topRightCorner != null)
		{
			topRightCornerShowPosition = topRightCorner.transform.localPosition;
		}

		if(topLeftCorner != null)
		{
			topLeftCornerShowPosition = topLeftCorner.transform.localPosition;
		}

		if(botRightCorner != null)
		{
			botRightCornerShowPosition = botRightCorner.transform.localPosition;
		}

		if(contextMenuParent != null)
		{
			contextMenuShowPosition = contextMenuParent.transform.localPosition;
		}

		if(okCancelParent != null)
		{
			okCancelShowPosition = okCancelParent.transform.localPosition;
		}

		if(showVideoParent != null)
		{
			showVideoShowPosition = showVideoParent.transform.localPosition;
		}

		// Every sub-menu is optional and is initialised only when assigned in the scene. These
		// Init calls all precede LocalizeAllElementsNeeded and the Hide calls, so each menu is set
		// up before it is localised or hidden.
		if(shopSubMenu != null)
		{
			shopSubMenu.Init();
		}

		if(trainSubMenu != null)
		{
			trainSubMenu.Init();
		}

		if(messageDialog != null)
		{
			messageDialog.Init();
		}

		if(battleSubMenu != null)
		{
			battleSubMenu.Init();
		}

		if(infoBuildingSubMenu != null)
		{
			infoBuildingSubMenu.Init();
		}

		if(buildingUpgradeSubmenu != null)
		{
			buildingUpgradeSubmenu.Init();
		}

		if(findMatchSubMenu != null)
		{
			findMatchSubMenu.Init();
		}

		if(selectDefenceUnitSubMenu != null)
		{
			selectDefenceUnitSubMenu.Init();
		}

		if(techCenterSubMenu != null)
		{
			techCenterSubMenu.Init();
		}

		if(allianceSubMenu != null)
		{
			allianceSubMenu.Init();
		}

		if(allianceWarSubMenu != null)
		{
			allianceWarSubMenu.Init();
		}

		if(achievementsSubMenu != null)
		{
			achievementsSubMenu.Init();
		}

		if(tutorialSubMenu != null)
		{
			tutorialSubMenu.Init();
		}

		if(finishWithMedalsPopup != null)
		{
			finishWithMedalsPopup.Init();
		}

		if(chatSubMenu != null)
		{
			chatSubMenu.Init();
		}

		if(topListSubmenu != null)
		{
			topListSubmenu.Init();
		}

		if(attackDefenceLogSubMenu != null)
		{
			attackDefenceLogSubMenu.Init();
		}

		if(warStartedEndedSubMenu != null)
		{
			warStartedEndedSubMenu.Init();
		}

		if(settingsSubMenu != null)
		{
			settingsSubMenu.Init();
		}

		if(replaySubMenu != null)
		{
			replaySubMenu.Init();
		}

		if(creditsSubMenu != null)
		{
			creditsSubMenu.Init();
		}

		if(rankTimerSubMenu != null)
		{
			rankTimerSubMenu.Init();
		}

		if(allianceInfoSubMenu != null)
		{
			allianceInfoSubMenu.Init();
		}

		if(levelUpSubMenu != null)
		{
			levelUpSubMenu.Init();
		}

		if(buildingReinforcementSubMenu != null)
		{
			buildingReinforcementSubMenu.Init();
		}

		if(discountSubMenu != null)
		{
			discountSubMenu.Init();
		}

		if(announcementSubMenu != null)
		{
			announcementSubMenu.Init();
		}

		if(dailyTasksSubMenu != null)
		{
			dailyTasksSubMenu.Init();
		}
		if(NoActionTips != null)
		{
			NoActionTips.Init();
		}

		if(researchCenterSubMenu != null)
		{
			researchCenterSubMenu.Init();
		}

		if(blackVeilParent != null)
		{
			// The child is looked up by its exact name. Its starting colour is kept in
			// blackVeilStartColorOrg so later fades have a base colour to return to.
			blackVeilSprite = blackVeilParent.transform.Find("Sprite (white_16x16_transparency)").GetComponent<UISprite>();
			blackVeilStartColorOrg = blackVeilSprite.color;
		}

		if(cinematicBarsParent != null)
		{
			cinematicBarTopUISprite = cinematicBarsParent.transform.FindChild("Top").GetComponent<UISprite>();
			cinematicBarBottomUISprite = cinematicBarsParent.transform.FindChild("Bottom").GetComponent<UISprite>();

			// Only the top bar's colour is stored; cinematicBarsStartColor serves both bars.
			if(cinematicBarTopUISprite != null)
			{
				cinematicBarsStartColor = cinematicBarTopUISprite.color;
			}
		}

		if (dlgMonthCard != null) {
			dlgMonthCard.Init();
		}

		if (facebookLikeSubMenu != null) {
			facebookLikeSubMenu.Init();
		}

		if (BagMenu != null) {
			BagMenu.Init();
		}

		if (SpItemMenu != null) {
			SpItemMenu.Init();
		}

		if (EventMenu != null) {
			EventMenu.Init();
		}

		if (VipTimeoutMenu != null) {
			VipTimeoutMenu.Init();
		}

		if (GiftToBigR != null) {
			GiftToBigR.Init();
		}

		if(missionsCombineMenu != null)
		{
			missionsCombineMenu.Init();
		}

		if(oneGiftMenu!=null){
			oneGiftMenu.Init();
		}
		if (buffPushMenu != null) {
			buffPushMenu.Init();
		}
		if (blackMarket != null) {
			blackMarket.Init();
		}
		LocalizeAllElementsNeeded();

		// Every HideElements call here passes false, and each panel is hidden once before the
		// state for the current map mode is chosen.
		HideElements(InGameGUIState.Basic, false);

		HideElements(InGameGUIState.Shop, false);

		HideElements(InGameGUIState.TrainInfantry, false);

		HideElements(InGameGUIState.Battle, false);

		HideElements(InGameGUIState.BuildingInfo, false);

		HideElements(InGameGUIState.BuildingUpgrade, false);

		if(findMatchSubMenu != null && findMatchSubMenu.targetParent != null)
		{
			findMatchSubMenu.targetParent.GetComponent<UIFrameAnimator>().DoFastHide();
		}

		HideElements(InGameGUIState.SelectDefenceUnit, false);

		HideElements(InGameGUIState.Develop, false);

		HideElements(InGameGUIState.Alliance, false);

		HideElements(InGameGUIState.AllianceWar, false);

		HideElements(InGameGUIState.Achievements, false);

		HideElements(InGameGUIState.TopList, false);

		HideElements(InGameGUIState.WarStartedEnded, false);

		HideChatMenu(false);

		HideContextMenu(false);

		HideOkCancel(false);

		HideShowVideo();

		HideBuildingText(false);

		HideMessageDialog(false);

		HideFinishWithMedalsPopup(false);

		HideElements(InGameGUIState.VisitOtherBase, false);

		HideElements(InGameGUIState.BattleLog, false);

		HideElements(InGameGUIState.Settings, false);

		HideElements(InGameGUIState.Friends, false);

		HideElements(InGameGUIState.Replay, false);

		HideElements(InGameGUIState.Credits, false);

		HideElements(InGameGUIState.RankTimer, false);

		HideElements(InGameGUIState.AllianceInfo, false);

		HideElements(InGameGUIState.LevelUp, false);

		HideElements(InGameGUIState.DiscountInfo, false);

		HideElements(InGameGUIState.FacebookLike, false);

		HideElements(InGameGUIState.Announcement, false);

		HideElements(InGameGUIState.Reinforce, false);

		HideElements(InGameGUIState.Research, false);

		HideElements(InGameGUIState.DailyTasks, false);

		HideElements(InGameGUIState.WatchVideo, false);
		HideElements(InGameGUIState.GiftToR, false);

		HideElements(InGameGUIState.MissionsCombine, false);

		HideElements(InGameGUIState.OneGift, false);

		HideElements(InGameGUIState.BuffPush, false);

		HideBlackVeil(false);

		// The tutorial panel stays as it is while a tutorial is running, and is hidden for any
		// other status.
		if(GVar.Instance.user.tutorial.tutorialStatus != TutorialStatus.Started)
		{
			HideTutorial(false);
		}

		if(netContentLoadAnimation != null)
		{
			netContentLoadAnimation.HideIfVisible();
		}


		HideElements(InGameGUIState.MothCardSell, false);

		if(topLeftCorner != null)
		{
			updateVipIcon();
		}

		// Level and experience are filled from the stored user level before the experience values
		// are updated.
		levelNumberAmount = GVar.Instance.user.level;
		UpdateExperienceLevel(false);
		UpdateExperience();

		// The handler runs once directly so achievements already completed are reflected now. It
		// is then registered for later completions, and the flag records that registration.
		this.AchievementCompletedHandler();
		GVar.Instance.achievementAgent.AddCompletedLister( new AchievementCompletedHandler( AchievementCompletedHandler ) );
		wasAchievementCompletedHandlerAddedSuccesfully = true;

		// Only on the player's own base is the rank label filled with the space-formatted battle
		// rank and the pay verification timer started here.
		if(GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.OurHq)
		{
			rankLabel.text = StringHelper.GetSpaceToResourceAmount(GVar.Instance.user.battleRank);

			startPayVerificationTimer();
		}

		// Under the older id loading, the user's name is taken from userToLoadFromServer. This
		// happens before the name label below is filled.
		if(!GVar.Instance.useNewUserIdLoading)
		{
			GVar.Instance.user.name = GVar.Instance.userToLoadFromServer;
		}

		if(playerName != null)
		{
			playerName.text = GVar.Instance.user.name;
		}

		// One more frame passes before the base event listeners are attached.
		yield return null;

		//*** Ивенты уровень застроек:
		if(GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.OurHq)
		{
			// These listeners exist only on the player's own base. Built and level-increase events
			// go both to GameEventHappened and to TaskManager.FinishBuildingOrUpgrade.
			GVar.Instance.playerBase.gameEventSystem.AddListenerForBuildingBuilt(new BuildingBuildHandler(GameEventHappened));
			GVar.Instance.playerBase.gameEventSystem.AddListenerForBuildingLevelIncrease(new BuildingLevelIncreaseHandler(GameEventHappened));
			GVar.Instance.playerBase.gameEventSystem.AddListenerForBuildingBuilt(new BuildingBuildHandler(TaskManager.FinishBuildingOrUpgrade));
			GVar.Instance.playerBase.gameEventSystem.AddListenerForBuildingLevelIncrease(new BuildingLevelIncreaseHandler(TaskManager.FinishBuildingOrUpgrade));
			GVar.Instance.playerBase.gameEventSystem.AddListenerForBoostEnded(new BoostEndedHandler(GameEventHappened));
			GVar.Instance.playerBase.gameEventSystem.AddListenerForDestroyableRemoved(new DestroyableRemovedHandler(GameEventDestruction));

			GVar.Instance.playerBase.gameEventSystem.AddListenerForUnitTrainingCompleted(new UnitTrainingCompletedHandler(UnitTrainingCompleted));
			GVar.Instance.playerBase.gameEventSystem.AddListenerForCardDevelopCompletedHandler(new CardDevelopCompletedHandler(CardDevelopCompleted));
		}

		ShowOrHideWarButton();

		switch(GVar.Instance.playerMap.GetCurrentMapMode())
		{
			case PlayerMap.MapMode.OurHq:

					// The flag is cleared first so a return from a visit reopens a menu only once.
					// The GUI goes to Basic first, then to the saved state if that differs from
					// Basic; when the saved state is Basic, the chat opens only if the second flag
					// is set.
					if(GVar.Instance.shouldOpenMenuAfterVisit)
					{
						GVar.Instance.shouldOpenMenuAfterVisit = false;

						ChangeStateTo(InGameGUIState.Basic, true);

						if(GVar.Instance.backFromVisitInGameGUIState != InGameGUIState.Basic)
						{
							ChangeStateTo(GVar.Instance.backFromVisitInGameGUIState, true);
						}
						else if(GVar.Instance.shouldDoSomethingInMenuAfterBackFromVisit)
						{
							ShowChatMenu(true);
						}
					}
					else
					{
						ChangeStateTo(InGameGUIState.Basic, true);
					}

					CheckAndUpdateLogBadge();
					CheckAndUpdateRankBadge();

					SetEditorBadgeNumber(GVar.Instance.user.CountEditorBadgeNumber());
					SetNewBuildingsBadge(GVar.Instance.user.GetTotalNewBuildingsAvailable());

					// Unread message-log entries open the message dialog at once, after its info
					// has been requested from the battle logs.
					if(GVar.Instance.user.DoesBattleLogContainUnreadMessageLogMessages())
					{
						messageDialog.RequestMessageLogUpdateInfoFromBattleLogs();
						ShowMessageDialog(true);
					}

					CheckIfWeShouldShowLevelUpNotifications();

					// The first start on a new day (of the game clock, as SetLastLoginDate counts it).
					if(GVar.Instance.timestamp.AddHours(8).Date != GVar.Instance.user.LastLoginDate.Date)
					{
						doStartEveryday();
						GVar.Instance.user.SetLastLoginDate();
					}

				break;

			case PlayerMap.MapMode.VisitHq:

					ChangeStateTo(InGameGUIState.VisitOtherBase, true);

				break;

			case PlayerMap.MapMode.EnemyHq:

					ChangeStateTo(InGameGUIState.Battle, true);

				break;

			case PlayerMap.MapMode.ReplayHq:

					ChangeStateTo(InGameGUIState.Replay, true);

				break;
		}

		if(GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.VisitHq)
		{
			visitPlayerName.text = GVar.Instance.enemyUser.name;
			visitAllianceName.text = GVar.Instance.enemyUser.allianceName;

			if(ServerGUIBridge.enemyOrVisitPlayerInfo != null
			   && ServerGUIBridge.enemyOrVisitPlayerInfo.isWarMaster)
			{
				ChangeTopLeftCornerToWarmasterMode(visitPlayerName.transform.parent);
			}

			visitRank.text = GVar.Instance.enemyUser.battleRank.ToString();

			visitLevel.text = GVar.Instance.enemyUser.level.ToString();

			// Fraction of the way from the enemy's current level threshold to the next one. For
			// example, with xp 150, a current threshold of 100 and a next threshold of 200,
			// (150-100)/(200-100) gives 0.5.
			float percentage = (float)(GVar.Instance.enemyUser.xp - GVar.Instance.GetExperienceLevelAmount(GVar.Instance.GetExperienceLevel(GVar.Instance.enemyUser.xp))) / 
				(float)(GVar.Instance.GetExperienceLevelAmount(GVar.Instance.GetExperienceLevel(GVar.Instance.enemyUser.xp) + 1) - GVar.Instance.GetExperienceLevelAmount(GVar.Instance.GetExperienceLevel(GVar.Instance.enemyUser.xp)));

			GUIHelper.SetValueForThreePartBar(GetUISpritesOfThreePartBarOfXpBar(visitXpSliderParent), percentage);

			// The alliance block is hidden when the alliance name is shorter than two characters
			// or the alliance id is 0. The four rank elements are then moved by the same y offset:
			// 50 on an iPhone-height UI root, otherwise 115.
			if(GVar.Instance.enemyUser.allianceName.Length < 2 || GVar.Instance.enemyUser.allianceId == 0)
			{
				visitOtherHud.transform.Find("TopLeft/AllianceParent").gameObject.SetActive(false);

				Vector3 rankOffset;

				if(AspectRatioHelper.IsUIRootIphoneHeight())
				{
					rankOffset = new Vector3(0,50,0);
				}
				else
				{
					rankOffset = new Vector3(0,115,0);
				}

				// The offset is added to the current local position, so each run of this branch
				// moves the elements again.
				visitOtherHud.transform.Find("TopLeft/NameLevelParent/Label - RankTitle").localPosition += rankOffset;
				visitOtherHud.transform.Find("TopLeft/NameLevelParent/Label - Rank").localPosition += rankOffset;
				visitOtherHud.transform.Find("TopLeft/NameLevelParent/Sprite (HD_hud2_barPointy) 2").localPosition += rankOffset;
				visitOtherHud.transform.Find("TopLeft/NameLevelParent/Sprite (HD_hud2_battleRank_icon)").localPosition += rankOffset;
			}
			else
			{
				GUIHelper.SetBannerAndFrame(visitOtherHud.transform.Find("TopLeft/AllianceParent/Sprite - Banner").GetComponent<UISprite>(),
				                            visitOtherHud.transform.Find("TopLeft/AllianceParent/Sprite - Frame").GetComponent<UISprite>(),
				                            GVar.Instance.enemyUser.allianceBannerNumber,
				                            GVar.Instance.enemyUser.allianceFrameNumber,
				                            false);
			}
		}
		else if(GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.ReplayHq)
		{
		}

		// A player with no alliance (id zero or below) gets the alliance parts of the HUD turned
		// off, but only on their own base.
		if(GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.OurHq
		   && GVar.Instance.user.allianceId <= 0)
		{
			SetHudForAlliance(false);
		}

		if(BuildHelper.isReleaseMode)
		{
			HideStuffForRelease();
		}

		// The logs button is hidden on the own base when the battle log is null or empty.
		if(GVar.Instance.user.battleLog == null || GVar.Instance.user.battleLog.Count < 1)
		{
			if(logsButton != null && GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.OurHq)
			{
				logsButton.SetActive(false);
			}
		}

		// On the own base, the editor and daily-tasks buttons are hidden while the HQ is below
		// level 3. The community button below is checked in every map mode.
		if(GVar.Instance.playerBase.GetHQ().level<3
			&& editorButton != null  && GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.OurHq)
		{
			editorButton.SetActive(false);
		}

		if(GVar.Instance.playerBase.GetHQ().level<3
			&& dailyTasksButton != null && GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.OurHq)
		{
			dailyTasksButton.SetActive(false);
		}

		if(communityButton != null)
		{
			if (!PaySDK.bShowCommunity() || GVar.Instance.playerBase.GetHQ().level < 3) {
				communityButton.SetActive(false);
			}
		}

		isDelayedStartDone = true;

		if(GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.OurHq)
		{
			CheckAndUpdateDailyMissionsBadge();
		}

		// Invoke calls CheckInGameTips by name after 1.2 seconds. Its conditions are checked at
		// that later moment, not now.
		Invoke("CheckInGameTips", 1.2f);

		startPayVerificationTimer ();

		/* 撑死促销 */
		if (PaySDK.isPromotionEnable (PaySDK.Promotion.RechargeDouble)) {
			// The server reply must split on '|' into exactly two fields; any other count leaves
			// the offer fields unchanged. Field 1 is the length in hours.
			String[] timeParam = PaySDK.sendMsgToSvr (PaySDK.MSG_ID_RechargeDouble_Time, string.Empty).Split ('|');
			if (timeParam.Length == 2) {
				try {
					// The offer id is set to 1 before either number is parsed. A parse failure is
					// swallowed by the empty catch, leaving the id at 1 and only the fields
					// assigned before the failure changed.
					GVar.Instance.user.currentSpecialOfferId = 1;
					GVar.Instance.user.currentSpecialOfferLengthHours = int.Parse (timeParam [1]); // Duration-hours
					// 0点为起始时间
					GVar.Instance.user.currentSpecialOfferStartTime = GVar.Instance.timestamp.AddHours (8)
						.Date.AddHours (int.Parse (timeParam [0]) - 8);
				} catch (Exception) {
					// NO-OP
				}
			}
		}

		// 向计费SDK通知玩家ID
		PaySDK.getUserID (GVar.Instance.user.userID.ToString ());
		// The player id is passed to the payment SDK before the recharge request is made.
		PaySDK.requestRecharge ();
		// The gift object is shown only when showGiftToR is exactly 1.
		if (GVar.Instance.user.showGiftToR == 1 && giftToR != null) {
			giftToR.SetActive (true);
		}

		if (QuickChatBox != null) {
			setQuickChatAlliance (bAllianceQuickMsg);
		}

		NetClient.sendUpdataNews();

		// An update announcement is prepared only when all three hold. The stored version must be
		// below the SDK version code, the last seen announcement id must differ from the SDK
		// update code, and the tutorial must be finished.
		int version = PaySDK.getVersionCode();

		//版本更新
		if(GVar.Instance.user.Version < version && GVar.Instance.user.lastSeenAnnouncementID != PaySDK.GetUpdataCode() && GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Finished){

			// The message grants 100 medals and has two topics with matching contents. It is only
			// stored on ServerGUIBridge here, not shown.
			AnnouncementsMessage ann = new AnnouncementsMessage();
			ann.giftMedalsForLatest = 100;
			string[] maintopics = new string[]{"更新补偿奖励", "B"};
			string[] maincontents = new string[]{"", "D"};

			ann.mainContents = maincontents;
			ann.mainTopics = maintopics;

			if(ann!=null){
				ServerGUIBridge.announcementsMessage = ann;
			}
		}
	}

	/// <summary>
	/// GameObject.Find returns only active objects by name. Each debug button is deactivated when
	/// found, and a missing one is skipped.
	/// </summary>
	void HideStuffForRelease()
	{
		GameObject button = GameObject.Find("Button - Debug");

		if(button != null)
		{
			button.SetActive(false);
		}

		button = GameObject.Find("Button - SelectEnemy");

		if(button != null)
		{
			button.SetActive(false);
		}
	}

	/// <summary>
	/// Extra tips are checked only when no message dialog is visible, the GUI is in the Basic state
	/// and no tutorial is running.
	/// </summary>
	void CheckInGameTips()
	{
		if(!messageDialogVisible
		   && currentState == InGameGUIState.Basic
		   && GVar.Instance.user.tutorial.tutorialStatus != TutorialStatus.Started
		   )
		{
			GVar.Instance.user.CheckAdditionalIngameTipsAndShowIfNeeded();
		}
	}
}
