/*
 * Holds part of the in-game GUI controller: the enums for context-menu actions and GUI states,
 * handlers that confirm finishing or boosting the last clicked building, menu openers that switch
 * state through ChangeStateTo, daily counters kept in PlayerPrefs, the quick-chat line and two
 * scrolling broadcast tickers. The building handlers store the clicked building in a field before
 * showing a popup, and the popup's callback later acts on that field. Each ticker keeps a queue of
 * pending strings and a list of live labels. Showing a label, its two tween legs and its removal
 * are chained through Invoke and tween-finished callbacks named by string, so the next message
 * starts once the previous label's right edge has reached x = 0.
 */
using System;
using UnityEngine;

public partial class InGameGUIController : MonoBehaviour
{
    /// <summary>
    /// Actions a building context-menu button can trigger.
    /// </summary>
    public enum ContextMenuButtonAction
    {
        Nothing,
        Info,
        Destruct,
        Upgrade,
        Harvest,
        Train,
        FinishUpgradeNow,
        FinishBuildNow,
        FinishDestructNow,
        Boost,
        SelectDefence,
        Develop,
        Alliance,
        AllianceWar,
        Rearm,
        RearmAll,
        CancelBuild,
        CancelUpgrade,
        CancelDestruct,
        SellDecoration,
        Reinforce,
        SelectShootMode,
        Reload,
        ReloadAll,
        Research
    }

    /// <summary>
    /// GUI states that can be passed to ChangeStateTo.
    /// </summary>
    public enum InGameGUIState
    {
        Nothing,
        Basic,
        Shop,
        TrainInfantry,
        Battle,
        BuildingInfo,
        VisitOtherBase,
        BuildingUpgrade,
        FindMatch,
        SelectDefenceUnit,
        Develop,
        Alliance,
        AllianceWar,
        Achievements,
        BattleLog,
        TopList,
        WarStartedEnded,
        Friends,
        Settings,
        TutorialFakeBattle,
        Replay,
        Credits,
        RankTimer,
        AllianceInfo,
        Reinforce,
        LevelUp,
        DiscountInfo,
        DebugButtons,
        WatchVideo,
        FacebookLike,
        Announcement,
        DailyTasks,
        Research,
        Editor,
        MothCardSell,
        NoActionTips,
        BagMenu,
        SpItemUse,
        EventMenu,
        VipTimeout,
        GiftToR,
        MissionsCombine,
        OneGift,
        BuffPush,
        BlackMarket
    }

    public void FinishBuildNow()
    {
            // Kept in a field because ActualFinishBuildAction runs later as the popup callback and
            // needs the same building.
            lastFinishBuildBuilding = ControllerHelper.touchClicker.GetLastClickedBuilding();
            // Once the tutorial is finished the player must confirm a medal cost derived from the
            // remaining build time. During the tutorial the build completes at once with no popup.
            if (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Finished)
            {
                var remainingBuildTimeSpan = lastFinishBuildBuilding.GetBuildTimeRemaining();
                finishWithMedalsPopup.ShowFinishBuildConfirmationPopup(lastFinishBuildBuilding.buildingType,
                    GVar.Instance.ConvertTimeToMedals(remainingBuildTimeSpan), ActualFinishBuildAction);
            }
            else
            {
                ActualFinishBuildAction();
            }
    }

    public void GoldBoost()
    {
            // Stored before the popup so ActualBoostAction, passed as its callback, boosts this
            // building.
            lastBoostTargetBuilding = ControllerHelper.touchClicker.GetLastClickedBuilding();
            finishWithMedalsPopup.ShowBoostConfirmationPopup(GetBoostTextOfBuilding(lastBoostTargetBuilding), 
            lastBoostTargetBuilding.GetBoostPrice(), ActualBoostAction);
    }

    public void SteelBoost()
    {
        lastBoostTargetBuilding = ControllerHelper.touchClicker.GetLastClickedBuilding();
        finishWithMedalsPopup.ShowBoostConfirmationPopup(GetBoostTextOfBuilding(lastBoostTargetBuilding), 
            lastBoostTargetBuilding.GetBoostPrice(), ActualBoostAction);
    }

    public void OpenEventMenu() {
        // Blocked while the tutorial is running; the same guard opens the other menu handlers
        // below.
        if (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Started) { return; }
        // Shares mainHudLastClickTime with other HUD buttons, so a second tap too soon after any
        // of them is ignored.
        if (!GUIHelper.IsGoodClickTimeFor(ref mainHudLastClickTime)) { return; }
        // Put the selected building back and dismiss any open OK/Cancel popup before the state
        // changes.
        if (ControllerHelper.touchClicker != null) { ControllerHelper.touchClicker.ResetBuildingPositionIfBuildingIsSelected(); }
        PressCancelIfOkAndCancelIsOpen();

        if (EventMenu != null) ChangeStateTo(InGameGUIState.EventMenu, true);
    }

    public void OpenRechageShop()
    {
        if (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Started) { return; }
        if (ControllerHelper.touchClicker != null) { ControllerHelper.touchClicker.ResetBuildingPositionIfBuildingIsSelected(); }
        PressCancelIfOkAndCancelIsOpen();

        ChangeStateTo(InGameGUIState.Shop, true);
        // The state change comes first, and the shop then switches to its Treasure category.
        shopSubMenu.SwapToCategory(ShopSubMenu.ShopCategories.Treasure);
    }

    public void VipButtonClicked() {
        if (GVar.Instance.user.tutorial.tutorialStatus == TutorialStatus.Started) { return; }
        if (!GUIHelper.IsGoodClickTimeFor(ref mainHudLastClickTime)) { return; }
        if (ControllerHelper.touchClicker != null) { ControllerHelper.touchClicker.ResetBuildingPositionIfBuildingIsSelected(); }
        PressCancelIfOkAndCancelIsOpen();

        ChangeStateTo(InGameGUIState.MothCardSell, true);
    }

    void showRemoveVipYard() {
        if (VipTimeoutMenu != null) ChangeStateTo(InGameGUIState.VipTimeout, true);
    }

    public int buildNum {
        get
        {
            // A cached value of 0 is treated as "not loaded", so a stored 0 is read again from
            // PlayerPrefs on every get. The setter writes through immediately, and the other
            // counters follow the same pattern.
            if (_buildNum == 0) _buildNum = PlayerPrefs.GetInt("_buildNum", 0);
            return _buildNum;
        }
        set {
            _buildNum = value;
            PlayerPrefs.SetInt("_buildNum", _buildNum);
        }
    }
    public int steelNum
    {
        get
        {
            if (_steelNum == 0) _steelNum = PlayerPrefs.GetInt("_steelNum", 0);
            return _steelNum;
        }
        set
        {
            _steelNum = value;
            PlayerPrefs.SetInt("_steelNum", _steelNum);
        }
    }
    public int moneyNum {
        get
        {
            if (_moneyNum == 0) _moneyNum = PlayerPrefs.GetInt("_moneyNum", 0);
            return _moneyNum;
        }
        set
        {
            _moneyNum = value;
            PlayerPrefs.SetInt("_moneyNum", _moneyNum);
        }
    }

    public void doStartEveryday() {
        // The MothCardSell menu opens only when all three checks pass.
        if (GVar.Instance.user.avalableVip() &&
            GVar.Instance.user.getDayCountMonthCardLast() < 4 &&
            !PaySDK.isSMS()) {
                ChangeStateTo(InGameGUIState.MothCardSell, true);
        }
        // Assigning through the properties also writes 0 to PlayerPrefs, so the reset survives a
        // restart.
        buildNum = 0;
        steelNum = 0;
        moneyNum = 0;

        PaySDK.Show_onStart_Event = 0;

        DataRed.CleanData();
        BlackMarketSubMenu.ResetBlackMarketData();
    }

    /// <summary>
    /// Does nothing unless the requested mode matches bAllianceQuickMsg. setQuickChatAlliance sets
    /// that field first, so calls through it always pass this check.
    /// </summary>
    private void showQuickMsg(bool bAllianceMsg) {
        if (QuickChatMsg != null && this.bAllianceQuickMsg == bAllianceMsg) {
            // Two labels swap roles. The one that becomes current gets the newest message and an
            // animation started with true, and the previous one is animated with false.
            var temp = QuickChatMsg;
            QuickChatMsg = QuickChatMsg_next;
            QuickChatMsg_next = temp;
            QuickChatMsg.text = getQuickChatString(bAllianceMsg ? QuickChatMessageAlliance : QuickChatMessage);
            QuickChatMsg.GetComponent<UIFrameAnimator>().StartAnimation(true, 1f, 0f);
            QuickChatMsg_next.GetComponent<UIFrameAnimator>().StartAnimation(false, 1f, 0f);
            QuickChatBtnLabel.text = bAllianceMsg ? TextManager.GetText("QUICKCHAT_ALLIANCE") : TextManager.GetText("QUICKCHAT_GLOBAL");
        }
    }

    public void changeQuickChatMode() {
        // setQuickChatAlliance runs first so bAllianceQuickMsg already holds the toggled value
        // when it is passed to the chat sub-menu.
        setQuickChatAlliance(!bAllianceQuickMsg);
        chatSubMenu.setChatMenuMode(bAllianceQuickMsg);
    }

    public void setQuickChatAlliance(bool isAlliance) {
        bAllianceQuickMsg = isAlliance;
        showQuickMsg(isAlliance);
    }

    /// <summary>
    /// Builds one NGUI-coloured line as a colour code followed by the sender name and then a part
    /// chosen by specialMessageType. A null message yields an empty string.
    /// </summary>
    private string getQuickChatString(ChatMessage chatMsg)
    {
        string szReturn = string.Empty;
        if (chatMsg == null)
        {
            return szReturn;
        }
        string strPlayerNameColor = ColorHelper.ColorToNguiHex(ColorHelper.upgradeOrange);
        // Senders whose name already starts with this colour tag get a different name colour.
        if (chatMsg.name.StartsWith("[FCD521]"))
        {
            strPlayerNameColor = ColorHelper.ColorToNguiHex(ColorHelper.warMasterForBlueBGColor);
        }
        szReturn = szReturn + strPlayerNameColor + chatMsg.name;
        if (chatMsg.specialMessageType == 1) // requests units
        {
            szReturn = szReturn + "  " + TextManager.GetText("WHITESPACE_HAS_REQUESTED_UNITS").Trim();
        }
        else if (chatMsg.specialMessageType == 2) // wants to join alliance
        {
            szReturn = szReturn + "  " + TextManager.GetText("WHITESPACE_HAS_REQUESTED_JOIN").Trim();
        }
        else if (chatMsg.specialMessageType == 3) // donate unit
        {
            // For a donation, the donation text is formatted with chatMsg.message as its first
            // placeholder.
            szReturn = szReturn + "  " + TextManager.GetText("WHITESPACE_HAS_REQUESTED_UNITS").Trim()
                                + ColorHelper.ColorToNguiHex(ColorHelper.donatedBy) + string.Format(TextManager.GetText("DONATE_RECEIVED_CHAT_INFO"), chatMsg.message);
        }
        else if (chatMsg.specialMessageType == 4)
        {
            // This is appended directly, with no separator and no Trim, unlike types 1 to 3.
            szReturn += TextManager.GetText("WHITESPACE_HAS_WRITTEN_TO_BOARD");
        }
        else
        {
            // Any other type is ordinary chat, shown as "name: message" with the message in white.
            szReturn = szReturn + ": " + ColorHelper.ColorToNguiHex(ColorHelper.plainWhite) + chatMsg.message;
        }
        return szReturn;
    }

    private void showSysBroadcast_top(string msg) {
        // The message is always queued. It is shown now only if no label is live or the newest
        // label's right edge (width plus local x) is at or left of 0. Otherwise BroadMoveToEnd_Top
        // pulls it from the queue later.
        BroadMsgList_Top.Add(msg);
        bool startNow = true;
        if (BroadObjlist_Top.Count > 0) {
            UILabel label = BroadObjlist_Top[BroadObjlist_Top.Count - 1];
            float rightEdge = label.localSize.x + label.transform.localPosition.x;
            if (rightEdge > 0) { startNow = false; }
        }
        if (startNow) {
            showNewBroadcast_Top();
        }
    }

    private void showNewBroadcast_Top() {
        if (BroadMsgList_Top.Count > 0) {
            // Clones the inactive template under the same parent and copies its position and
            // scale, so each message starts at the template's spot.
            GameObject clone = NGUITools.AddChild(BroadMsgTop_clone.parent.gameObject, BroadMsgTop_clone.gameObject);
            var label = clone.GetComponent<UILabel>();
            label.transform.localPosition = BroadMsgTop_clone.transform.localPosition;
            label.transform.localScale = BroadMsgTop_clone.transform.localScale;
            label.gameObject.SetActive(true);
            // Takes the oldest queued message (FIFO).
            label.text = BroadMsgList_Top[0];
            BroadMsgList_Top.RemoveAt(0);
            BroadObjlist_Top.Add(label);

            // The method is invoked by name, so renaming BroadMoveStart_Top breaks the chain
            // silently.
            Invoke("BroadMoveStart_Top", 0.1f);
        }
    }

    private void BroadMoveStart_Top() {
        if (BroadObjlist_Top.Count > 0) {
            UILabel label = BroadObjlist_Top[BroadObjlist_Top.Count - 1];
            // Each leg adds a new TweenPosition. These go away when BroadMoveEnd_Top destroys the
            // label's GameObject.
            TweenPosition tween = label.gameObject.AddComponent<TweenPosition>();
            tween.from = label.transform.localPosition;
            // First leg: moves the label until its right edge reaches x = 0. The duration gives a
            // speed of 40 units per second. For example, a label 200 wide at x = 300 travels 500
            // units in 12.5 s.
            tween.to = new Vector3(-label.localSize.x, label.transform.localPosition.y, label.transform.localPosition.z);
            tween.style = UITweener.Style.Once;
            // The callback is bound by method name, so the string must match BroadMoveToEnd_Top
            // exactly.
            tween.AddOnFinished(new EventDelegate(this, "BroadMoveToEnd_Top"));
            tween.duration = (label.localSize.x + label.transform.localPosition.x) / 40;

            BroadcastBox_Top.SetActive(true);
        }
    }

    private void BroadMoveToEnd_Top() {
        if (BroadObjlist_Top.Count > 0) {
            UILabel label = BroadObjlist_Top[BroadObjlist_Top.Count - 1];
            TweenPosition tween = label.gameObject.AddComponent<TweenPosition>();
            tween.from = label.transform.localPosition;
            // Second leg: another 280 units in 7 s, again 40 units per second, which moves the
            // label fully past the left side.
            tween.to = new Vector3(-280 - label.localSize.x, label.transform.localPosition.y, label.transform.localPosition.z);
            tween.style = UITweener.Style.Once;
            tween.AddOnFinished(new EventDelegate(this, "BroadMoveEnd_Top"));
            tween.duration = 7;
        }
        // The right edge is now at 0, so the next queued message, if any, can start while this
        // label finishes scrolling.
        showNewBroadcast_Top();
    }

    private void BroadMoveEnd_Top() {
        if (BroadObjlist_Top.Count > 0) {
            // Labels finish in the order they were added, so the oldest is at index 0 and is the
            // one removed.
            Destroy(BroadObjlist_Top[0].gameObject);
            BroadObjlist_Top.RemoveAt(0);
        }

        if (BroadObjlist_Top.Count == 0) {
            // The ticker box is hidden only after the last live label is gone.
            BroadcastBox_Top.SetActive(false);
        }
    }

    private void showSysBroadcast_Bot(string msg) {
        // The bottom ticker mirrors the top one, with its own queue, label list, template and box.
        BroadMsgList_Bot.Add(msg);
        bool startNow = true;
        if (BroadObjlist_Bot.Count > 0) {
            UILabel label = BroadObjlist_Bot[BroadObjlist_Bot.Count - 1];
            float rightEdge = label.localSize.x + label.transform.localPosition.x;
            if (rightEdge > 0) { startNow = false; }
        }
        if (startNow) {
            showNewBroadcast_Bot();
        }
    }

    private void showNewBroadcast_Bot() {
        if (BroadMsgList_Bot.Count > 0) {
            GameObject clone = NGUITools.AddChild(BroadMsgBot_clone.parent.gameObject, BroadMsgBot_clone.gameObject);
            var label = clone.GetComponent<UILabel>();
            label.transform.localPosition = BroadMsgBot_clone.transform.localPosition;
            label.transform.localScale = BroadMsgBot_clone.transform.localScale;
            label.gameObject.SetActive(true);
            label.text = BroadMsgList_Bot[0];
            BroadMsgList_Bot.RemoveAt(0);
            BroadObjlist_Bot.Add(label);

            Invoke("BroadMoveStart_Bot", 0.1f);
        }
    }

    private void BroadMoveStart_Bot() {
        if (BroadObjlist_Bot.Count > 0) {
            UILabel label = BroadObjlist_Bot[BroadObjlist_Bot.Count - 1];
            TweenPosition tween = label.gameObject.AddComponent<TweenPosition>();
            tween.from = label.transform.localPosition;
            // Same two-leg timing as the top ticker: to a right edge of 0 at 40 units per second,
            // then 280 more units in 7 s.
            tween.to = new Vector3(-label.localSize.x, label.transform.localPosition.y, label.transform.localPosition.z);
            tween.style = UITweener.Style.Once;
            tween.AddOnFinished(new EventDelegate(this, "BroadMoveToEnd_Bot"));
            tween.duration = (label.localSize.x + label.transform.localPosition.x) / 40;

            BroadcastBox_Bot.SetActive(true);
        }
    }

    private void BroadMoveToEnd_Bot() {
        if (BroadObjlist_Bot.Count > 0) {
            UILabel label = BroadObjlist_Bot[BroadObjlist_Bot.Count - 1];
            TweenPosition tween = label.gameObject.AddComponent<TweenPosition>();
            tween.from = label.transform.localPosition;
            tween.to = new Vector3(-280 - label.localSize.x, label.transform.localPosition.y, label.transform.localPosition.z);
            tween.style = UITweener.Style.Once;
            tween.AddOnFinished(new EventDelegate(this, "BroadMoveEnd_Bot"));
            tween.duration = 7;
        }
        // As in the top ticker, this starts the next queued bottom message once the current
        // label's right edge reaches 0.
        showNewBroadcast_Bot();
    }

    private void BroadMoveEnd_Bot() {
        if (BroadObjlist_Bot.Count > 0) {
            // Removes the oldest bottom label and hides the box when none are left.
            Destroy(BroadObjlist_Bot[0].gameObject);
            BroadObjlist_Bot.RemoveAt(0);
        }
        
        if (BroadObjlist_Bot.Count == 0)
        {
            BroadcastBox_Bot.SetActive(false);
        }
    }
}
