/*
 * Builds and runs the in-game events panel: ClickInit adds one cloned tab button for each
 * promotion it sets up (seven-day login, cumulative recharge, channel gift or gift-code exchange,
 * and two gift packs). Each tab is linked to its content panel through UIToggledObjects, and that
 * panel's labels and reward icons are filled in. Tabs are kept in TogBtnList in creation order,
 * which RefreshUI reads by position to show unread red dots, while EventObjectList holds them by
 * EventType so setPage can choose the opening tab. Claim handlers give items through
 * GVar.Instance.user, record the claim with PaySDK.setRewardState and grey the button. Seven-day
 * recharge claim states live in PlayerPrefs keys "HaveGet_Item_1" to "HaveGet_Item_7", which Start
 * wipes when the promotion window changes and which PurchaseSuccessCall advances on the next
 * Update.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Members such as targetParent (the root holding every event panel) and parentScript (the owning
/// in-game GUI controller) are not declared here, so they come from SubMenuBase.
/// </summary>
public class EventSubMenu : SubMenuBase
{
	/// <summary>
	/// The numeric values are used as indexes into EventObjectList, which has nine slots (0 to 8).
	/// None is 9, so it falls outside the array, and setPage(None) clears the starting flag on
	/// every tab.
	/// </summary>
	public enum EventType
	{
		/// <summary>
		/// Only the first value is numbered explicitly; the rest follow in order, so RechargeDouble
		/// is 1 and AllianceWar is 8.
		/// </summary>
		FirstRecharge=0,
		RechargeDouble,
		RechargeCount,
        ChannelGift,
        Mystery,
        RookieGift,
        ChariotGift,
        RechargeSeven,
        AllianceWar,
        None,
	}
    /// <summary>
    /// Template for one tab button. Its parent holds a UIGrid and its grandparent a UIScrollView;
    /// every tab is cloned as a sibling of this template, and the template itself is hidden once
    /// cloning is done.
    /// </summary>
    public GameObject clonableEventListItem;
    /// <summary>
    /// Template for one cumulative-recharge tier row. Its btnGet sprite atlas is also the source
    /// for every greyed-out claim button in this class, so changing that child affects several
    /// panels.
    /// </summary>
    public GameObject clonableEventAchievement;
    /// <summary>
    /// Cloned tab buttons in the order the setters created them. RefreshUI addresses entries by
    /// fixed index, so this order is part of the contract with ClickInit.
    /// </summary>
    private List<GameObject> TogBtnList = new List<GameObject>();

    /// <summary>
    /// Cumulative recharge thresholds in yuan, one per tier row from "6元" to "600元". Each value is
    /// also the reward id passed to getRechageCountAchievementRecord and setRewardState for that
    /// tier.
    /// </summary>
    private readonly int[] m_RechargeLevel = new int[7] { 6, 10, 30, 60, 120, 300, 600 };
    

    int tog_satate;
	//打开页面按钮
    private UIToggledObjects[] EventObjectList = new UIToggledObjects[9];

    /// <summary>
    /// Fallback day table, used when the server table fails to parse. Days are separated by '|',
    /// items within a day by ';', and each item is "type:amount". Parsing this string gives seven
    /// days, and the last segment "7:1;11:1" becomes a day with two items.
    /// </summary>
    private string defaultSevenRewardData = "2:2|5:2|23:1|39:3|3:1|16:1|7:1;11:1";
    //引导   充值7天接收逻辑服务器提交完成标致位
    bool canSaveSevenState = false;

    private GameResource gameResourceToBuyAfterOk;
    /// <summary>
    /// Click throttle timestamp shared by RookieButtonClicked and ChariotButtonClicked. It is kept
    /// apart from parentScript.mainHudLastClickTime, which the claim buttons use.
    /// </summary>
    private float coldTime;

    /// <summary>
    ///充值签到循环记录标签
    /// </summary>
    GameObject[] sevenItems = new GameObject[7];

    /// <summary>
    /// 首冲按钮点击后直接乘到充值奖励页面
    /// </summary>
    EventType nSetPage = EventType.None;

	// Use this for initialization
	void Start () 
	{
        // Brings the locally stored seven-day claim records into line with the current promotion
        // window, before any panel reads them.
        if (PaySDK.isPromotionEnable(PaySDK.Promotion.RechargeSeven))
        {
            // The comparison is a plain string equality against the server's start time. The
            // "2010-01-01" default makes a first run with no stored key count as a change, so the
            // records are wiped and the current start time is saved. Any change in the start-time
            // string also triggers a wipe.
            if (!PlayerPrefs.GetString("RechargeSevenStartTime", "2010-01-01").Equals(PaySDK.getPromotionStartTime(PaySDK.Promotion.RechargeSeven)))
            {
                //活动时间变更 清空奖励所有签到记录
                for (int i = 1; i <= 7; i++)
                {
                    // These keys follow "HaveGet_" plus the row names "Item_1" to "Item_7" created
                    // in setRechargeSevenEvent. SendAchievementSeven builds the same key from the
                    // row name when it saves a claim.
                    PlayerPrefs.DeleteKey("HaveGet_Item_" + i);
                }
                PlayerPrefs.SetString("RechargeSevenStartTime", PaySDK.getPromotionStartTime(PaySDK.Promotion.RechargeSeven));
            }
        }
        else //清除所有记录
        {
            // Records are cleared only if a start time was stored earlier. Once the key is
            // deleted, this branch does nothing on later launches while the promotion stays
            // disabled.
            if (PlayerPrefs.HasKey("RechargeSevenStartTime"))
            {
                for (int i = 1; i <= 7; i++)
                {
                    PlayerPrefs.DeleteKey("HaveGet_Item_" + i);
                }
                PlayerPrefs.DeleteKey("RechargeSevenStartTime");
            }
            
        }
	}

    /// <summary>
    /// Update runs only while this component is enabled and its GameObject is active. A flag raised
    /// by PurchaseSuccessCall() is therefore processed on the next such frame, not at the moment of
    /// the call.
    /// </summary>
    void Update()
    {
        if (canSaveSevenState)
        {
            // Calls the private overload. Its string argument is ignored, and the overload lowers
            // the flag again, so each raise leads to exactly one state update.
            PurchaseSuccessCall(string.Empty);
        }
    }

	/// <summary>
	/// The events panel starts hidden, and ClickInit fills it when it is opened.
	/// </summary>
	public override void Init()
	{
		 base.Init();
		 targetParent.SetActive(false);
	}

	// X button in the panel
	public void EventCloseButtonClicked()
	{
        // Without an owning controller there is no state to leave, so the click is ignored.
        if (parentScript == null)
		{
			return;
		}
		
		// The close button acts only while the controller is in the EventMenu state; in any other
		// state the click does nothing.
		if (parentScript.GetCurrentState() == InGameGUIController.InGameGUIState.EventMenu)
        {
            // When this flag is set, it is cleared so the detour happens once. The close then
            // leads to the month-card sale state instead of Basic, unless PaySDK reports SMS
            // payment.
            if (  PaySDK.Show_onStart_VIP )
            {
                PaySDK.Show_onStart_VIP = false;

                if (PaySDK.isSMS())
                {
                    parentScript.ChangeStateTo(InGameGUIController.InGameGUIState.Basic, true);
                }
                else
                {
                    parentScript.ChangeStateTo(InGameGUIController.InGameGUIState.MothCardSell, false);
                    // The month-card dialog is filled explicitly right after the state change, so
                    // it shows content when it appears.
                    parentScript.dlgMonthCard.ForcePopulateSubMenu();
                }
            }
			else
            parentScript.ChangeStateTo(InGameGUIController.InGameGUIState.Basic, true);
		}
	}
    /// <summary>
    /// Removes all tog buttons before repopulate the list
    /// </summary>
    public void removeAllTogBtn()
    {
        // The count is read once, before the loop destroys the entries.
        int cnt = TogBtnList.Count;

        for (int i = 0; i < cnt; i++)
        {
            // Unity's Destroy takes effect at the end of the frame, while the list is emptied at
            // once, so the list no longer refers to these tabs.
            Destroy(TogBtnList[i]);
        }

        TogBtnList.Clear();

        // Lays out the grid again after the tabs are removed.
        clonableEventListItem.transform.parent.GetComponent<UIGrid>().Reposition();
    }

	/// <summary>
	/// Tabs are appended without removing earlier ones, so run removeAllTogBtn before calling this
	/// again. The order of the setter calls below fixes the TogBtnList order that RefreshUI relies
	/// on.
	/// </summary>
	public void ClickInit(){
        //活动页显示
        PaySDK.requestRecharge();
		  // The panel title is localised through the TextManager key TITLE_EVENT.
		  UILabel titleLabel = targetParent.transform.Find("TabText").GetComponent<UILabel>();
          if (titleLabel != null)
          {
              titleLabel.text = TextManager.GetText("TITLE_EVENT");
          }
        //7天连续登录
          SetSevenLoginEvent();
        
        // Each setter either adds a tab or, when its promotion is disabled, hides its panel and
        // adds nothing.
        setRechargeCountEvent();
        setChannelGiftEvent();
        setRookieGiftEvent();
        setChariotGiftEvent();

        // The template was active while it was cloned, so it is hidden only now, after all clones
        // exist, and does not show as an extra tab.
        clonableEventListItem.SetActive(false);

        clonableEventListItem.transform.parent.parent.GetComponent<UIScrollView>().firstPress = true;

        // Lays out the tabs just added in the grid.
        clonableEventListItem.transform.parent.GetComponent<UIGrid>().Reposition();
        // Shows the unread dots on the tabs that were just created.
        RefreshUI();
    }
    //首次充值活动
    private void setFirstRechargeEvent()
    {
        // When the promotion is disabled, its panel is hidden and no tab is created, so
        // EventObjectList keeps a null in the FirstRecharge slot.
        if (!PaySDK.isPromotionEnable(PaySDK.Promotion.RechargeFirst))
        {
            targetParent.transform.Find("Panel - RechangeFirst").gameObject.SetActive(false);
            return;
        }
        // NGUITools.AddChild instantiates the template under the given parent, so the new tab
        // becomes a sibling of the template in the same grid.
        GameObject newEventItem = NGUITools.AddChild(clonableEventListItem.transform.parent.gameObject, clonableEventListItem);
        // NGUI's UIToggledObjects turns on the objects in its activate list while the tab's toggle
        // is checked, which is how selecting a tab shows its panel.
        newEventItem.transform.GetComponent<UIToggledObjects>().activate.Add(targetParent.transform.Find("Panel - RechangeFirst").gameObject);

        newEventItem.transform.Find("TabText").GetComponent<UILabel>().text = TextManager.GetText("TOG_RECHAGE_FIRST");
        newEventItem.SetActive(true);

        TogBtnList.Add(newEventItem);
        //UI关联
        EventObjectList[(int)EventType.FirstRecharge] = newEventItem.transform.GetComponent<UIToggledObjects>();

        // Shows the promotion window as start time, the character 至, then finish time.
        UILabel totalRechageTime = targetParent.transform.Find("Panel - RechangeFirst/title/label(totalRechageTime)").GetComponent<UILabel>();
        if (totalRechageTime != null)
        {
            totalRechageTime.text = PaySDK.getPromotionStartTime(PaySDK.Promotion.RechargeFirst) + "至" + PaySDK.getPromotionFinishTime(PaySDK.Promotion.RechargeFirst);
        }
        //奖励
        UILabel RewardLabel = targetParent.transform.Find("Panel - RechangeFirst/title/SpriteItem/Label").GetComponent<UILabel>();
        if (RewardLabel != null)
        {
            RewardLabel.text = "首次充值任意金额可领取：";
        }
        Transform btnGo = targetParent.transform.Find("Panel - RechangeFirst/btnGoRechage");
        // In this class a false record for an id means the reward was already claimed (the same
        // reading appears in getFirstRecharge and setAchievementItem). Id 0 stands for the
        // first-recharge reward.
        if (!PaySDK.getRechageCountAchievementRecord(0))
        {
            if (btnGo.Find("Background").GetComponent<UISprite>() != null)
            {
                Debug.Log(btnGo.Find("Background").GetComponent<UISprite>().atlas.name);
                // The atlas name is checked for "grey", so opening the panel again does not grey
                // an atlas that is already greyed.
                if (!btnGo.Find("Background").GetComponent<UISprite>().atlas.name.Contains("grey"))
                {
                    btnGo.Find("Background").GetComponent<UISprite>().atlas = ControllerHelper.atlasHandler.GetGreyScaledAtlasWithNormal(btnGo.Find("Background").GetComponent<UISprite>().atlas);
                }
            }
            if (btnGo.GetComponent<UIButtonMessage>() != null)
            {
				btnGo.GetComponent<UIButtonMessage>().enabled = false;
            }

            if (btnGo.Find("Label") != null)
            {
                btnGo.Find("Label").GetComponent<UILabel>().text = TextManager.GetText("EVENT_RECHAGE_ALREADY_GET");
            }
        }


        // Six reward icons BagItem_0 to BagItem_5 are paired with labels LabItem_1 to LabItem_6,
        // one index higher. Keep these items in step with getFirstRecharge, which grants the same
        // six items and amounts.
        Transform item0=targetParent.transform.Find("Panel - RechangeFirst/title/SpriteItem/BagItem_0");
        if (item0 != null)
        {
            BagSubMenu.setItemInfo(item0, BagManager.BagItemType.Res_Supplies_5k, 1);
        }
        UILabel ItemText1=targetParent.transform.Find("Panel - RechangeFirst/title/SpriteItem/LabItem_1").GetComponent<UILabel>();
        if (ItemText1 != null)
        {
            ItemText1.text = "5000钢材";
        }
        Transform item1 = targetParent.transform.Find("Panel - RechangeFirst/title/SpriteItem/BagItem_1");
        if (item1 != null)
        {
            BagSubMenu.setItemInfo(item1, BagManager.BagItemType.Res_Coins_5k, 1);
        }
        UILabel ItemText2 = targetParent.transform.Find("Panel - RechangeFirst/title/SpriteItem/LabItem_2").GetComponent<UILabel>();
        if (ItemText2 != null)
        {
            ItemText2.text = "5000金币";
        }
        Transform item2 = targetParent.transform.Find("Panel - RechangeFirst/title/SpriteItem/BagItem_2");
        if (item2 != null)
        {
            BagSubMenu.setItemInfo(item2, BagManager.BagItemType.BuildSpeed_5m, 12);
        }
        UILabel ItemText3 = targetParent.transform.Find("Panel - RechangeFirst/title/SpriteItem/LabItem_3").GetComponent<UILabel>();
        if (ItemText3 != null)
        {
            ItemText3.text = "5分钟加速";
        }

        Transform item3 = targetParent.transform.Find("Panel - RechangeFirst/title/SpriteItem/BagItem_3");
        if (item3 != null)
        {
            BagSubMenu.setItemInfo(item3, BagManager.BagItemType.BuildSpeed_30m, 12);
        }
        UILabel ItemText4 = targetParent.transform.Find("Panel - RechangeFirst/title/SpriteItem/LabItem_4").GetComponent<UILabel>();
        if (ItemText4 != null)
        {
            ItemText4.text = "30分钟加速";
        }

        Transform item4 = targetParent.transform.Find("Panel - RechangeFirst/title/SpriteItem/BagItem_4");
        if (item4 != null)
        {
            BagSubMenu.setItemInfo(item4, BagManager.BagItemType.CoinsSpeed_1h_2, 1);
        }
        UILabel ItemText5 = targetParent.transform.Find("Panel - RechangeFirst/title/SpriteItem/LabItem_5").GetComponent<UILabel>();
        if (ItemText5 != null)
        {
            ItemText5.text = "一小时双倍";
        }

        Transform item5 = targetParent.transform.Find("Panel - RechangeFirst/title/SpriteItem/BagItem_5");
        if (item5 != null)
        {
            BagSubMenu.setItemInfo(item5, BagManager.BagItemType.SupplieSpeed_1h_2, 1);
        }
        UILabel ItemText6 = targetParent.transform.Find("Panel - RechangeFirst/title/SpriteItem/LabItem_6").GetComponent<UILabel>();
        if (ItemText6 != null)
        {
            ItemText6.text = "一小时双倍";
        }
    }

    //充送活动
    private void setRechargeDoubleEvent()
    {
        if (!PaySDK.isPromotionEnable(PaySDK.Promotion.RechargeDouble))
        {
            targetParent.transform.Find("Panel - EvnetRechage").gameObject.SetActive(false);
            return;
        }
		// The tab is linked to "Panel - RechangeDouble", and its date and bonus labels are filled
		// from the RechargeDouble promotion.
		GameObject newEventItem = NGUITools.AddChild(clonableEventListItem.transform.parent.gameObject, clonableEventListItem);
        newEventItem.transform.GetComponent<UIToggledObjects>().activate.Add(targetParent.transform.Find("Panel - RechangeDouble").gameObject);
		
        newEventItem.transform.Find("TabText").GetComponent<UILabel>().text = TextManager.GetText("TOG_RECHAGE_DOUBLE");
        newEventItem.SetActive(true);

        TogBtnList.Add(newEventItem);
        //UI关联
        EventObjectList[(int)EventType.RechargeDouble] = newEventItem.transform.GetComponent<UIToggledObjects>();
        // Assigning onClick replaces any earlier handler on this tab. The handler clears the tab's
        // unread flag.
        UIEventListener.Get(newEventItem).onClick = btRechargeDouble;

        UILabel totalRechageLabel = targetParent.transform.Find("Panel - RechangeDouble/title/label(totalRechage)").GetComponent<UILabel>();
        if (totalRechageLabel != null)
        {
            totalRechageLabel.text = TextManager.GetText("NOTIC_RECHAGE_DOUBLE");
        }
        UILabel totalRechageTime = targetParent.transform.Find("Panel - RechangeDouble/title/label(totalRechageTime)").GetComponent<UILabel>();
        if (totalRechageTime != null)
        {
            totalRechageTime.text = PaySDK.getPromotionStartTime(PaySDK.Promotion.RechargeDouble) + "至" + PaySDK.getPromotionFinishTime(PaySDK.Promotion.RechargeDouble);
        }

        UILabel DoubleRechange = targetParent.transform.Find("Panel - RechangeDouble/Label(DoubleRechange)").GetComponent<UILabel>();
        if (DoubleRechange != null)
        {
            //UI设置
            string vStr = PaySDK.sendMsgToSvr(PaySDK.MSG_ID_RechargeDouble_Time, string.Empty);
            // The server reply is expected as two integers joined by '|', and the label shows the
            // first value and their sum. For example "100|50" gives 100 and 150. A reply without
            // exactly two parts, or with a part that does not parse, leaves the label as it was.
            string[] s = vStr.Split('|');
            if (s.Length == 2)
            {
                try
                {
                    // A parse failure is caught and ignored, so a malformed reply does not
                    // interrupt the tab setup.
                    DoubleRechange.text = string.Format(TextManager.GetText("NOTIC_RECHARGE_DOUBLE_TEXT"), int.Parse(s[0]), (int.Parse(s[0])+int.Parse(s[1])));
                }
                catch (Exception)
                {
                    
                }
            }
        }
    }


    //累计充值活动
    private void setRechargeCountEvent()
    {
        // When the promotion is disabled, the cumulative-recharge panel is hidden and no tier rows
        // are created.
        if (!PaySDK.isPromotionEnable(PaySDK.Promotion.RechargeCount))
        {
            targetParent.transform.Find("Panel - EvnetRechage").gameObject.SetActive(false);
            return;
        }
		GameObject newEventItem = NGUITools.AddChild(clonableEventListItem.transform.parent.gameObject, clonableEventListItem);
        newEventItem.transform.GetComponent<UIToggledObjects>().activate.Add(targetParent.transform.Find("Panel - EvnetRechage").gameObject);

        newEventItem.transform.Find("TabText").GetComponent<UILabel>().text = TextManager.GetText("TOG_RECHAGE_COUNT");
        newEventItem.SetActive(true);

        TogBtnList.Add(newEventItem);
        //UI关联
        EventObjectList[(int)EventType.RechargeCount] = newEventItem.transform.GetComponent<UIToggledObjects>();

        // Opening this tab clears its unread dot through btRechargeCount.
        UIEventListener.Get(newEventItem).onClick = btRechargeCount;
        //充值活动
        UILabel totalRechageLabel = targetParent.transform.Find("Panel - EvnetRechage/Scroll View(ReChange) /title/label(totalRechage)").GetComponent<UILabel>();
        if (totalRechageLabel != null)
        {
            // This panel's label paths contain a space before the slash in "Scroll View(ReChange)
            // /", and Find must match the hierarchy names exactly.
            totalRechageLabel.text = TextManager.GetText("NOTIC_RECHAGE_COUNT");
        }

        UILabel totalRechageTime = targetParent.transform.Find("Panel - EvnetRechage/Scroll View(ReChange) /title/label(totalRechageTime)").GetComponent<UILabel>();
        if (totalRechageTime != null)
        {
            totalRechageTime.text = PaySDK.getPromotionStartTime(PaySDK.Promotion.RechargeCount) + "至" + PaySDK.getPromotionFinishTime(PaySDK.Promotion.RechargeCount);
        }

        //生成档位
        GameObject newEventAchievement=null;
        //生成 对应的item
        //累计充值
        float totalRechage = float.Parse(PaySDK.getRechargeCount(PaySDK.Promotion.RechargeCount));

        // The total is parsed with float.Parse. A non-numeric string throws here, after the tab
        // was added but before any tier rows exist. Each of the seven rows below is cloned next to
        // clonableEventAchievement. Its label ("6元" and so on) must stay exactly as written,
        // because SendAchievementRechageCount picks the tier by that text.
        newEventAchievement = NGUITools.AddChild(clonableEventAchievement.transform.parent.gameObject, clonableEventAchievement);
        // The three items shown for each tier must match the items granted in the same tier's case
        // in SendAchievementRechageCount.
        setAchievementItem(newEventAchievement.transform, "6元", new BagItem(BagManager.BagItemType.Res_Supplies_2k, 1), new BagItem(BagManager.BagItemType.Res_Coins_2k, 1), new BagItem(BagManager.BagItemType.BuildSpeed_5m, 1), m_RechargeLevel[0], totalRechage);

        newEventAchievement = NGUITools.AddChild(clonableEventAchievement.transform.parent.gameObject, clonableEventAchievement);
        setAchievementItem(newEventAchievement.transform, "10元", new BagItem(BagManager.BagItemType.Res_Supplies_2k, 3), new BagItem(BagManager.BagItemType.Res_Coins_2k, 3), new BagItem(BagManager.BagItemType.BuildSpeed_5m, 3), m_RechargeLevel[1], totalRechage);

        newEventAchievement = NGUITools.AddChild(clonableEventAchievement.transform.parent.gameObject, clonableEventAchievement);
        setAchievementItem(newEventAchievement.transform, "30元", new BagItem(BagManager.BagItemType.Res_Supplies_5k, 2), new BagItem(BagManager.BagItemType.Res_Coins_5k, 2), new BagItem(BagManager.BagItemType.BuildSpeed_30m, 2), m_RechargeLevel[2], totalRechage);

        newEventAchievement = NGUITools.AddChild(clonableEventAchievement.transform.parent.gameObject, clonableEventAchievement);
        setAchievementItem(newEventAchievement.transform, "60元", new BagItem(BagManager.BagItemType.Res_Supplies_5k, 3), new BagItem(BagManager.BagItemType.Res_Coins_5k, 3), new BagItem(BagManager.BagItemType.BuildSpeed_1h, 3), m_RechargeLevel[3], totalRechage);

        newEventAchievement = NGUITools.AddChild(clonableEventAchievement.transform.parent.gameObject, clonableEventAchievement);
        setAchievementItem(newEventAchievement.transform, "120元", new BagItem(BagManager.BagItemType.Res_Supplies_10k, 2), new BagItem(BagManager.BagItemType.Res_Coins_10k, 2), new BagItem(BagManager.BagItemType.SupplieSpeed_2h_2, 3), m_RechargeLevel[4], totalRechage);

        newEventAchievement = NGUITools.AddChild(clonableEventAchievement.transform.parent.gameObject, clonableEventAchievement);
        setAchievementItem(newEventAchievement.transform, "300元", new BagItem(BagManager.BagItemType.Res_Supplies_20k, 2), new BagItem(BagManager.BagItemType.Res_Coins_20k, 2), new BagItem(BagManager.BagItemType.SupplieSpeed_6h_2, 3), m_RechargeLevel[5], totalRechage);

        newEventAchievement = NGUITools.AddChild(clonableEventAchievement.transform.parent.gameObject, clonableEventAchievement);
        setAchievementItem(newEventAchievement.transform, "600元", new BagItem(BagManager.BagItemType.Res_Supplies_50k, 3), new BagItem(BagManager.BagItemType.Res_Coins_50k, 3), new BagItem(BagManager.BagItemType.SupplieSpeed_1d_2, 3), m_RechargeLevel[6], totalRechage);

        // The template is hidden after cloning, the rows are laid out, and the scroll view is
        // reset so the list starts at its first row.
        clonableEventAchievement.gameObject.SetActive(false);
        clonableEventAchievement.transform.parent.GetComponent<UIGrid>().Reposition();
        clonableEventAchievement.transform.parent.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    //渠道活动
    private void setChannelGiftEvent()
    {
        // This tab is controlled by the UC promotion flag, and the texts depend on a channel id
        // string returned by the server.
        if (!PaySDK.isPromotionEnable(PaySDK.Promotion.UC))
        {
            targetParent.transform.Find("Panel - UC").gameObject.SetActive(false);
            return;
        }
        string channelId = PaySDK.sendMsgToSvr(PaySDK.MSG_ID_GetChannelID, string.Empty);
        //9360 查看是否是9360渠道号 生成礼包码渠道页面
        if (channelId.Equals("9360"))
        {
            // For channel id "9360" the gift-code tab from setMystery replaces this one. The
            // ChannelGift slot of EventObjectList then stays empty and the Mystery slot is filled
            // instead.
            setMystery();
            return;
        }
        
		GameObject newEventItem = NGUITools.AddChild(clonableEventListItem.transform.parent.gameObject, clonableEventListItem);
        newEventItem.transform.GetComponent<UIToggledObjects>().activate.Add(targetParent.transform.Find("Panel - UC").gameObject);

        string chanel = string.Empty;
        // Channel id "9287" selects the TOG_UC texts; every other id except "9360" gets the
        // generic channel texts.
        if (channelId.Equals("9287"))
        {
            chanel = TextManager.GetText("TOG_UC");
        }
        else
        {
            chanel = TextManager.GetText("TOG_CHANNEL");
        }
        newEventItem.transform.Find("TabText").GetComponent<UILabel>().text = chanel;
        newEventItem.SetActive(true);

        TogBtnList.Add(newEventItem);
        //UI关联
        EventObjectList[(int)EventType.ChannelGift] = newEventItem.transform.GetComponent<UIToggledObjects>();
        UIEventListener.Get(newEventItem).onClick = btChannelGift;

        // The code exchange sub-panel starts hidden; SettingsButtonClickedByEvent shows it and
        // BackToUC hides it.
        targetParent.transform.Find("Panel - UC/Exchage").gameObject.SetActive(false);

        UILabel totalRechageTime = targetParent.transform.Find("Panel - UC/title/label(totalRechageTime)").GetComponent<UILabel>();
        if (totalRechageTime != null)
        {
            string chanelText = string.Empty;
            if (channelId.Equals("9287"))
            {
                chanelText = TextManager.GetText("PROMOTION_UC");
            }
            else
            {
                chanelText = TextManager.GetText("PROMOTION_CHANNEL");
            }
            totalRechageTime.text = chanelText;
        }
        //奖励
        UILabel RewardLabel = targetParent.transform.Find("Panel - UC/title/SpriteItem/Label").GetComponent<UILabel>();
        if (RewardLabel != null)
        {
            string chanelText = string.Empty;
            if (channelId.Equals("9287"))
            {
                chanelText = TextManager.GetText("PROMOTION_UC_AD");
            }
            else
            {
                chanelText = TextManager.GetText("PROMOTION_CHANNEL_AD");
            }
            RewardLabel.text = chanelText;
        }
        //装备
        UILabel ItemText1 = targetParent.transform.Find("Panel - UC/title/SpriteItem/LabItem_1").GetComponent<UILabel>();
        if (ItemText1 != null)
        {
            ItemText1.text = "2000钢材";
        }
        UILabel ItemText2 = targetParent.transform.Find("Panel - UC/title/SpriteItem/LabItem_2").GetComponent<UILabel>();
        if (ItemText2 != null)
        {
            ItemText2.text = "2000金币";
        }
        UILabel ItemText3 = targetParent.transform.Find("Panel - UC/title/SpriteItem/LabItem_3").GetComponent<UILabel>();
        if (ItemText3 != null)
        {
            ItemText3.text = "5分钟加速";
        }

        // Three icons BagItem_0 to BagItem_2 are paired here with labels LabItem_1 to LabItem_3.
        Transform item0 = targetParent.transform.Find("Panel - UC/title/SpriteItem/BagItem_0");
        if (item0 != null)
        {
            BagSubMenu.setItemInfo(item0, BagManager.BagItemType.Res_Supplies_2k, 1);
        }
        Transform item1 = targetParent.transform.Find("Panel - UC/title/SpriteItem/BagItem_1");
        if (item1 != null)
        {
            BagSubMenu.setItemInfo(item1, BagManager.BagItemType.Res_Coins_2k, 1);
        }
        Transform item2 = targetParent.transform.Find("Panel - UC/title/SpriteItem/BagItem_2");
        if (item2 != null)
        {
            BagSubMenu.setItemInfo(item2, BagManager.BagItemType.BuildSpeed_5m, 12);
        }
    }

    /// <summary>
    /// setMystery does not check a promotion flag itself; the only shown caller is
    /// setChannelGiftEvent, for channel id "9360".
    /// </summary>
    private void setMystery()
    {
        GameObject newEventItem = NGUITools.AddChild(clonableEventListItem.transform.parent.gameObject, clonableEventListItem);
        newEventItem.transform.GetComponent<UIToggledObjects>().activate.Add(targetParent.transform.Find("Panel - mystery").gameObject);
        // This tab shares btChannelGift with the channel tab, so both use the same
        // DataRed.ChannelGift flag, and RefreshUI's channel slot covers either tab.
        UIEventListener.Get(newEventItem).onClick = btChannelGift;
        newEventItem.transform.Find("TabText").GetComponent<UILabel>().text = TextManager.GetText("TOG_MYSTERY");
        newEventItem.SetActive(true);

        TogBtnList.Add(newEventItem);
        //UI关联
        EventObjectList[(int)EventType.Mystery] = newEventItem.transform.GetComponent<UIToggledObjects>();

        // The exchange sub-panel opens through MysteryGiftExchangeClicked and closes through
        // BackToMystery.
        targetParent.transform.Find("Panel - mystery/Exchage").gameObject.SetActive(false);

        UILabel totalRechageTime = targetParent.transform.Find("Panel - mystery/title/label(totalRechageTime)").GetComponent<UILabel>();
        if (totalRechageTime != null)
        {
            totalRechageTime.text = TextManager.GetText("PROMOTION_MYSTERY");
        }
        //奖励
        UILabel RewardLabel = targetParent.transform.Find("Panel - mystery/title/SpriteItem/Label").GetComponent<UILabel>();
        if (RewardLabel != null)
        {
            RewardLabel.text = TextManager.GetText("PROMOTION_MYSTERY_AD");
        }
    }

    //天降奇兵礼包活动
    private void setRookieGiftEvent()
    {
        // When the promotion is disabled, its panel is hidden and no tab is created, which shifts
        // RefreshUI's positional mapping.
        if (!PaySDK.isPromotionEnable(PaySDK.Promotion.RookieGift))
        {
            targetParent.transform.Find("Panel - RooikeGift").gameObject.SetActive(false);
            return;
        }
        GameObject newEventItem = NGUITools.AddChild(clonableEventListItem.transform.parent.gameObject, clonableEventListItem);
        newEventItem.transform.GetComponent<UIToggledObjects>().activate.Add(targetParent.transform.Find("Panel - RooikeGift").gameObject);

        // This tab title is a fixed string rather than a TextManager key.
        newEventItem.transform.Find("TabText").GetComponent<UILabel>().text = "天降奇兵礼包";
        newEventItem.SetActive(true);

        TogBtnList.Add(newEventItem);
        //UI关联
        EventObjectList[(int)EventType.RookieGift] = newEventItem.transform.GetComponent<UIToggledObjects>();
        UIEventListener.Get(newEventItem).onClick = btRookieGift;


        // The date label sits directly under the panel as "date", unlike the
        // "title/label(totalRechageTime)" path used by the recharge panels.
        UILabel totalRechageTime = targetParent.transform.Find("Panel - RooikeGift/date").GetComponent<UILabel>();
        if (totalRechageTime != null)
        {
            totalRechageTime.text = PaySDK.getPromotionStartTime(PaySDK.Promotion.RookieGift) + "至" + PaySDK.getPromotionFinishTime(PaySDK.Promotion.RookieGift);
        }
    }


    //铁甲风暴礼包活动
    private void setChariotGiftEvent()
    {
        // Works the same way as setRookieGiftEvent, but for the ChariotGift promotion and "Panel -
        // ChariotGift".
        if (!PaySDK.isPromotionEnable(PaySDK.Promotion.ChariotGift))
        {
            targetParent.transform.Find("Panel - ChariotGift").gameObject.SetActive(false);
            return;
        }
        GameObject newEventItem = NGUITools.AddChild(clonableEventListItem.transform.parent.gameObject, clonableEventListItem);
        newEventItem.transform.GetComponent<UIToggledObjects>().activate.Add(targetParent.transform.Find("Panel - ChariotGift").gameObject);

        newEventItem.transform.Find("TabText").GetComponent<UILabel>().text = "铁甲风暴礼包";
        newEventItem.SetActive(true);

        TogBtnList.Add(newEventItem);
        //UI关联
        EventObjectList[(int)EventType.ChariotGift] = newEventItem.transform.GetComponent<UIToggledObjects>();
        // Opening this tab clears its unread dot through btChariotGift.
        UIEventListener.Get(newEventItem).onClick = btChariotGift;


        UILabel totalRechageTime = targetParent.transform.Find("Panel - ChariotGift/date").GetComponent<UILabel>();
        if (totalRechageTime != null)
        {
            totalRechageTime.text = PaySDK.getPromotionStartTime(PaySDK.Promotion.ChariotGift) + "至" + PaySDK.getPromotionFinishTime(PaySDK.Promotion.ChariotGift);
        }
    }


    //充值七天活动
    private void setRechargeSevenEvent()
    {
        // The seven-day recharge panel is loaded from Resources on first use. It is placed as a
        // sibling of "Panel - EvnetRechage" and copies that panel's local position, rotation and
        // scale, so both occupy the same spot.
        if (targetParent.transform.Find("Panel - EvnetSeven") == null)
        {
            Transform panelTF = targetParent.transform.Find("Panel - EvnetRechage");
            GameObject targetGo = UnityEngine.GameObject.Instantiate(Resources.Load("Panel - EvnetSeven") as GameObject) as GameObject;
            targetGo.name = "Panel - EvnetSeven";
            targetGo.transform.parent = panelTF.parent;
            targetGo.transform.localPosition = panelTF.localPosition;
            targetGo.transform.localRotation = panelTF.localRotation;
            targetGo.transform.localScale = panelTF.localScale;
        }
        // The panel is created before this check, so even when the promotion is disabled a "Panel
        // - EvnetSeven" exists to hide, and later lookups find it.
        if (!PaySDK.isPromotionEnable(PaySDK.Promotion.RechargeSeven))
        {
            targetParent.transform.Find("Panel - EvnetSeven").gameObject.SetActive(false);
            return;
        }
            //道具组字符串解析
            Dictionary<int, BagItem[]> allDayItems = new Dictionary<int, BagItem[]>();
            // The day number counts whole days since the promotion start, plus one, so the start
            // day is day 1. A timestamp 2 days and 5 hours after the start gives Days 2 and day 3.
            // TimeSpan.Days truncates, so a timestamp up to a day before the start also yields day
            // 1.
            int nowDay = (GVar.Instance.timestamp - DateTime.Parse(PaySDK.getPromotionStartTime(PaySDK.Promotion.RechargeSeven))).Days + 1;
            #region 解析按天掉落物
            // Asks the server for the per-day reward table, which has the same format as
            // defaultSevenRewardData.
            string sevenData = PaySDK.sendMsgToSvr(PaySDK.MSG_ID_Promotion_G1, "96");
            // Any parse error switches to the default table. An empty reply splits into one empty
            // item, and int.Parse("") throws. An item without ':' throws an index error. Both end
            // in the catch block.
            try
            {
                string[] spliteAllDay = sevenData.Split('|');
                for (int i = 0; i < spliteAllDay.Length; i++)
                {
                    string[] everyDay = spliteAllDay[i].Split(';');
                    BagItem[] boxItems = new BagItem[everyDay.Length];
                    for (int j = 0; j < everyDay.Length; j++)
                    {
                        string[] itemSplite = everyDay[j].Split(':');
                        boxItems[j] = new BagItem((BagManager.BagItemType)int.Parse(itemSplite[0]), int.Parse(itemSplite[1]));
                    }
                    allDayItems.Add(i + 1, boxItems);
                }
            }
            catch
            {
                // Days parsed before the failure are cleared first; otherwise adding the same day
                // keys again would throw on duplicates.
                allDayItems.Clear();
                sevenData = this.defaultSevenRewardData;
                string[] spliteAllDay = sevenData.Split('|');
                for (int i = 0; i < spliteAllDay.Length; i++)
                {
                    string[] everyDay = spliteAllDay[i].Split(';');
                    BagItem[] boxItems = new BagItem[everyDay.Length];
                    for (int j = 0; j < everyDay.Length; j++)
                    {
                        string[] itemSplite = everyDay[j].Split(':');
                        boxItems[j] = new BagItem((BagManager.BagItemType)int.Parse(itemSplite[0]), int.Parse(itemSplite[1]));
                    }
                    allDayItems.Add(i + 1, boxItems);
                }
            }
            #endregion

            // Item0 is the template row in the seven-day grid. Rows are cloned from it, and its
            // button atlas is used to restore the enabled look.
            GameObject eventPanel = targetParent.transform.Find("Panel - EvnetSeven/Scroll View(ReChange) /UIGrid/Item0").gameObject;

            GameObject newEventItem = NGUITools.AddChild(clonableEventListItem.transform.parent.gameObject, clonableEventListItem);
            newEventItem.transform.GetComponent<UIToggledObjects>().activate.Add(targetParent.transform.Find("Panel - EvnetSeven").gameObject);

            newEventItem.transform.Find("TabText").GetComponent<UILabel>().text = TextManager.GetText("TOG_RECHAGE_SEVEN");
            newEventItem.SetActive(true);

            TogBtnList.Add(newEventItem);
            //UI关联
            EventObjectList[(int)EventType.RechargeSeven] = newEventItem.transform.GetComponent<UIToggledObjects>();

            UIEventListener.Get(newEventItem).onClick = btRechargeSeven;

            //充值活动
            UILabel totalRechageLabel = targetParent.transform.Find("Panel - EvnetSeven/Scroll View(ReChange) /title/label(totalRechage)").GetComponent<UILabel>();
            if (totalRechageLabel != null)
            {
                totalRechageLabel.text = TextManager.GetText("SEVEV_NOTIC_RECHAGE");
            }

            UILabel totalRechageTime = targetParent.transform.Find("Panel - EvnetSeven/Scroll View(ReChange) /title/label(totalRechageTime)").GetComponent<UILabel>();
            if (totalRechageTime != null)
            {
                totalRechageTime.text = "活动时间 :" + PaySDK.getPromotionStartTime(PaySDK.Promotion.RechargeSeven) + "至" + PaySDK.getPromotionFinishTime(PaySDK.Promotion.RechargeSeven);
            }

            //生成档位
            GameObject newEventAchievement = null;
            //生成 对应的item
            //（暂时无用）累计充值
            float totalRechage = float.Parse(PaySDK.getRechargeCount(PaySDK.Promotion.RechargeSeven));
            // Exactly seven rows are built, and allDayItems must hold keys 1 to 7. A table that
            // parses but has fewer days makes the lookup below throw KeyNotFoundException.
            for (int index = 0; index < 7; index++)
            {
                // Unity's bool conversion treats destroyed objects as missing, so a row that was
                // destroyed is created again. Other rows are reused across calls.
                if (!sevenItems[index])
                {
                    newEventAchievement = NGUITools.AddChild(eventPanel.transform.parent.gameObject, eventPanel);
                    // The row name Item_1 to Item_7 is the key that SendAchievementSeven and the
                    // PlayerPrefs records use to identify the day.
                    newEventAchievement.name = "Item_" + (index + 1);
                    newEventAchievement.transform.localScale = new Vector3(0.5f, 1, 1);
                    sevenItems[index] = newEventAchievement;
                }
                else
                {
                    newEventAchievement = sevenItems[index];
                }
                setSevenAchievementItem(newEventAchievement.transform, allDayItems[index + 1], index + 1, nowDay);
            }

            // The template row is hidden once the seven rows are built from it.
            eventPanel.SetActive(false);

            // This part re-lays out the grid and scroll view that hold clonableEventAchievement,
            // the cumulative tier template.
            clonableEventAchievement.gameObject.SetActive(false);
            clonableEventAchievement.transform.parent.GetComponent<UIGrid>().Reposition();
            clonableEventAchievement.transform.parent.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// This setter does not check any promotion flag, so every call adds an alliance war tab and
    /// fills the slot at EventType.AllianceWar.
    /// </summary>
    private void setAllianceWarEvent()
    {
        GameObject newEventItem = NGUITools.AddChild(clonableEventListItem.transform.parent.gameObject, clonableEventListItem);
        newEventItem.transform.GetComponent<UIToggledObjects>().activate.Add(targetParent.transform.Find("Panel - AllianceWar").gameObject);

        newEventItem.transform.Find("TabText").GetComponent<UILabel>().text = TextManager.GetText("TOG_ALLIANCEWAR");
        newEventItem.SetActive(true);

        TogBtnList.Add(newEventItem);
        //UI关联
        EventObjectList[(int)EventType.AllianceWar] = newEventItem.transform.GetComponent<UIToggledObjects>();


        UILabel labelText = targetParent.transform.Find("Panel - AllianceWar/text").GetComponent<UILabel>();
        if (labelText != null)
        {
            labelText.text = TextManager.GetText("EVENT_ALLIANCEWAR_TEXT0");
        }
        UILabel labelText1 = targetParent.transform.Find("Panel - AllianceWar/text1").GetComponent<UILabel>();
        if (labelText1 != null)
        {
            labelText1.text = TextManager.GetText("EVENT_ALLIANCEWAR_TEXT1");
        }

    }
    //设置显示档位的item
    public void setAchievementItem(Transform transform, string rechage, BagItem one, BagItem two, BagItem three, int moneyValue, float UserRecharge)
    {
        // The tier text written here is also what SendAchievementRechageCount reads to identify
        // the tier, so the two must stay identical.
        UILabel rechageLevel = transform.Find("Label(RechangeLevel)").GetComponent<UILabel>();
        if (rechageLevel != null)
        {
            rechageLevel.text = rechage;
        }
        UILabel alreadyRechage = transform.Find("Label(RechageAlready)").GetComponent<UILabel>();
        if (alreadyRechage != null)
        {
            // The recharged amount comes straight from PaySDK for RechargeCount, not from
            // UserRecharge, so every tier row shows the same total.
            alreadyRechage.text = string.Format(TextManager.GetText("EVENT_ALREADY_RECHAGE"), PaySDK.getRechargeCount(PaySDK.Promotion.RechargeCount));
        }

        Transform item0 = transform.Find("BagItem_0");
        if (item0 != null)
        {
            BagSubMenu.setItemInfo(item0, one.type, one.amount);
        }
        Transform item1 = transform.Find("BagItem_1");
        if (item1 != null)
        {
            BagSubMenu.setItemInfo(item1, two.type, two.amount);
        }
        Transform item2 = transform.Find("BagItem_2");
        if (item2 != null)
        {
            BagSubMenu.setItemInfo(item2, three.type, three.amount);
        }

        // Rows copy the template's scale so every tier matches it.
        transform.localScale = clonableEventAchievement.transform.localScale;

        // Only tiers already reached are checked. With a total of 45, the 6, 10 and 30 tiers are
        // checked and 60 and above are not. An unreached tier keeps its button enabled, and
        // clicking it opens the shop.
        if (UserRecharge >= moneyValue)
        {
            
            if (!PaySDK.getRechageCountAchievementRecord(moneyValue))
            {
                // The greyed atlas is built from the template's button, not this row's, so
                // refreshing a row that is already grey starts again from the normal atlas.
                transform.Find("btnGet").GetComponent<UISprite>().atlas = ControllerHelper.atlasHandler.GetGreyScaledAtlasWithNormal(clonableEventAchievement.transform.Find("btnGet").GetComponent<UISprite>().atlas);
                transform.Find("btnGet").GetComponent<UIButtonMessage>().enabled = false;
                transform.Find("btnGet/Label").GetComponent<UILabel>().text = TextManager.GetText("EVENT_RECHAGE_ALREADY_GET");
            }
        }
    }

    //设置显示档位的item
    public void setSevenAchievementItem(Transform _transform, BagItem[] items, int index,int currentDay)
    {
        // Row height grows by 90 for each reward item. Two items give a 1320x180 sprite and a
        // matching collider.
        _transform.GetComponent<UISprite>().SetDimensions(1320, 90 * items.Length);
        _transform.GetComponent<BoxCollider>().size = new Vector3(1320, 90 * items.Length);
        // CHINESEDAYS_TEXTS is a comma-separated list of day names, and day N uses entry N-1. A
        // list with fewer than seven entries throws for the later days.
        string[] DaysText = TextManager.GetText("CHINESEDAYS_TEXTS").Split(',');

        UILabel numbersText = _transform.FindChild("NumbersText").GetComponent<UILabel>();
        if (numbersText)
        {
            numbersText.text = DaysText[(index - 1)];
        }
        UISprite numbersSprite = _transform.FindChild("NumbersSprite").GetComponent<UISprite>();
        if (numbersSprite)
        {
            // The day badge sprites must be named Numbers_1 to Numbers_7.
            numbersSprite.spriteName = "Numbers_" + index;
        }
        GameObject bagItem = null;
        bool planRecharge = PaySDK.getRechageCountAchievementRecord(10000 + index);
        // A missing key reads as 0, and that value is compared with RechargeSevenState as it
        // stands.
        int state = PlayerPrefs.GetInt("HaveGet_Item_" + index, 0);
        // A day that is not yet claimed is enabled only when it is the current day. For example,
        // with day 3 current, Item_3 keeps its button enabled and every other unclaimed day is
        // greyed.
        if (state == (int)RechargeSevenState.NotReceive || state == (int)RechargeSevenState.NoRecharge)
        {
            if (index != currentDay)
            {
                _transform.Find("btnGet").GetComponent<UISprite>().atlas = ControllerHelper.atlasHandler.GetGreyScaledAtlasWithNormal(clonableEventAchievement.transform.Find("btnGet").GetComponent<UISprite>().atlas);
                _transform.FindChild("btnGet").GetComponent<UIButtonMessage>().enabled = false;
            }
            else
            {
                // Restores the normal look by copying the atlas of the template row's button.
                _transform.Find("btnGet").GetComponent<UISprite>().atlas = _transform.parent.FindChild("Item0/btnGet").GetComponent<UISprite>().atlas;
                _transform.FindChild("btnGet").GetComponent<UIButtonMessage>().enabled = true;
            }
        }
        else if (state == (int)RechargeSevenState.HaveReceive)
        {
            _transform.Find("btnGet").GetComponent<UISprite>().atlas = ControllerHelper.atlasHandler.GetGreyScaledAtlasWithNormal(clonableEventAchievement.transform.Find("btnGet").GetComponent<UISprite>().atlas);
            _transform.FindChild("btnGet").GetComponent<UIButtonMessage>().enabled = false;
            _transform.FindChild("btnGet/Label").GetComponent<UILabel>().text = TextManager.GetText("EVENT_RECHAGE_ALREADY_GET");
        }

        // BagItem_0 inside the row's grid is the template. One scaled clone is made per reward,
        // then the template is hidden.
        Transform defaultItemTF = _transform.FindChild("UIGrid/BagItem_0");
        for (int i = 0; i < items.Length; i++)
        {
            bagItem = NGUITools.AddChild(defaultItemTF.parent.gameObject, defaultItemTF.gameObject);
            bagItem.transform.localScale = Vector3.one * 0.75f;
            if (bagItem != null)
            {
                BagSubMenu.setItemInfo(bagItem.transform, items[i].type, items[i].amount);
                // The [FFFF00] tag is NGUI colour markup, so the amount shows in yellow after the
                // item name.
                bagItem.transform.FindChild("Label(depict)").GetComponent<UILabel>().text = BagSubMenu.GetItemName(BagManager.GetItemInfoByType(items[i].type)) + " [FFFF00]x" + items[i].amount;
            }
        }
        defaultItemTF.gameObject.SetActive(false);
    }
    /* 领取首充奖励 */
    public void getFirstRecharge(GameObject caller)
	{
        // The claim buttons share parentScript.mainHudLastClickTime as their throttle, passed by
        // ref so the helper can update it.
        if (!GUIHelper.IsGoodClickTimeFor(ref parentScript.mainHudLastClickTime))
        {
            return;
        }

        // With no first recharge yet, the click opens the recharge shop instead of claiming. This
        // value goes through int.Parse, while other totals in this class use float.Parse.
        if (int.Parse(PaySDK.getRechargeCount(PaySDK.Promotion.RechargeFirst)) <= 0)
        {
            parentScript.OpenRechageShop();
            return;
        }

        // Items are granted only while record 0 is still true. setRewardState(0) then stores the
        // claim under the same id that setFirstRechargeEvent queries.
        if (int.Parse(PaySDK.getRechargeCount(PaySDK.Promotion.RechargeFirst)) > 0 && PaySDK.getRechageCountAchievementRecord(0))
        {
            GVar.Instance.user.addBagItem(BagManager.BagItemType.Res_Supplies_5k, 1, true);
            GVar.Instance.user.addBagItem(BagManager.BagItemType.Res_Coins_5k, 1, true);
            GVar.Instance.user.addBagItem(BagManager.BagItemType.BuildSpeed_5m, 12, true);
            GVar.Instance.user.addBagItem(BagManager.BagItemType.BuildSpeed_30m, 12, true);
            GVar.Instance.user.addBagItem(BagManager.BagItemType.SupplieSpeed_1h_2, 1, true);
            GVar.Instance.user.addBagItem(BagManager.BagItemType.CoinsSpeed_1h_2, 1, true);

            PaySDK.setRewardState(0);
        }
        // This greying runs whenever the recharge count is above zero, so the button ends up
        // disabled whether or not items were granted on this click.
        if (caller.transform.Find("Background").GetComponent<UISprite>() != null)
        {
            caller.transform.Find("Background").GetComponent<UISprite>().atlas = ControllerHelper.atlasHandler.GetGreyScaledAtlasWithNormal(caller.transform.Find("Background").GetComponent<UISprite>().atlas);
        }
        if (caller.transform.GetComponent<UIButtonMessage>() != null)
        {
			caller.transform.GetComponent<UIButtonMessage>().enabled = false;
        }

        if (caller.transform.Find("Label") != null)
        {
            caller.transform.Find("Label").GetComponent<UILabel>().text = TextManager.GetText("EVENT_RECHAGE_ALREADY_GET");
        }
        // The statistics payload is the login count and the player level joined by '|'.
        int loginCount = PlayerPrefs.GetInt(PlayerPrefsKeys.LoginCount, 0);
        Statistics.sendSuc(Statistics.MainID_Event, EventType.FirstRecharge.ToString(), "" + loginCount + "|" + GVar.Instance.user.level);
	}




    /// <summary>
    /// Only raises the flag. Update then runs the private overload, so the PlayerPrefs write
    /// happens on this component's next frame.
    /// </summary>
    public void PurchaseSuccessCall()
    {
        canSaveSevenState = true;
    }



    /// <summary>
    /// 购买物品成功后标记当天奖励可领取
    /// </summary>
    private void PurchaseSuccessCall(string str)
    {
        // Recomputes the current day the same way setRechargeSevenEvent does, so both agree on
        // which row counts as today.
        if (PaySDK.isPromotionEnable(PaySDK.Promotion.RechargeSeven))
        {
            int nowDay = (GVar.Instance.timestamp - DateTime.Parse(PaySDK.getPromotionStartTime(PaySDK.Promotion.RechargeSeven))).Days + 1;
            // Only days 1 to 7 are considered, and only a day still in the NoRecharge state moves
            // to NotReceive. A day already claimed, or a day 8 or later, is left unchanged.
            if (nowDay < 8 && PlayerPrefs.GetInt("HaveGet_Item_" + nowDay, 0) == (int)RechargeSevenState.NoRecharge)
            {
                PlayerPrefs.SetInt("HaveGet_Item_" + nowDay, (int)RechargeSevenState.NotReceive);
            }
        }
        // The flag is cleared even when the promotion is disabled, so one purchase leads to at
        // most one check.
        canSaveSevenState = false;
    }

    //充值七天逻辑。领取不同的奖励
    public void SendAchievementSeven(GameObject caller)
    {
        // Uses the same shared click throttle as the other claim handlers.
        if (!GUIHelper.IsGoodClickTimeFor(ref parentScript.mainHudLastClickTime))
        {
            return;
        }
        #region 解析按天掉落物
        Dictionary<int, BagItem[]> allDayItems = new Dictionary<int, BagItem[]>();
        TimeSpan leftTimeSpan = GVar.Instance.timestamp - DateTime.Parse(PaySDK.getPromotionStartTime(PaySDK.Promotion.RechargeSeven));
        // Same day formula as in setRechargeSevenEvent and PurchaseSuccessCall.
        int dayNum = leftTimeSpan.Days + 1;
        int haveGetState = PlayerPrefs.GetInt("HaveGet_Item_" + dayNum, 0);
        // The check uses today's stored state, not the clicked row's state.
        // setSevenAchievementItem enables only today's row, so the two normally match.
        if(haveGetState==(int)RechargeSevenState.NoRecharge)
        {
            parentScript.OpenRechageShop();
            return;
        }
        // The day table is fetched and parsed again, with the same fallback as in
        // setRechargeSevenEvent, so the items granted match those displayed.
        string sevenData = PaySDK.sendMsgToSvr(PaySDK.MSG_ID_Promotion_G1, "96");
        try
        {
            string[] spliteAllDay = sevenData.Split('|');
            for (int i = 0; i < spliteAllDay.Length; i++)
            {
                string[] everyDay = spliteAllDay[i].Split(';');
                BagItem[] boxItems = new BagItem[everyDay.Length];
                for (int j = 0; j < everyDay.Length; j++)
                {
                    string[] itemSplite = everyDay[j].Split(':');
                    boxItems[j] = new BagItem((BagManager.BagItemType)int.Parse(itemSplite[0]), int.Parse(itemSplite[1]));
                }
                allDayItems.Add(i + 1, boxItems);
            }
        }
        catch
        {
            Debug.LogError("Seven Error");
            allDayItems.Clear();
            sevenData = this.defaultSevenRewardData;
            string[] spliteAllDay = sevenData.Split('|');
            for (int i = 0; i < spliteAllDay.Length; i++)
            {
                string[] everyDay = spliteAllDay[i].Split(';');
                BagItem[] boxItems = new BagItem[everyDay.Length];
                for (int j = 0; j < everyDay.Length; j++)
                {
                    string[] itemSplite = everyDay[j].Split(':');
                    boxItems[j] = new BagItem((BagManager.BagItemType)int.Parse(itemSplite[0]), int.Parse(itemSplite[1]));
                }
                allDayItems.Add(i + 1, boxItems);
            }
        }
        #endregion
        string rewardNames = string.Empty;
        // The button is a child of its row, so the parent's name (Item_1 to Item_7) selects the
        // day. Any other name returns without granting items or saving state.
        switch (caller.transform.parent.name)
        {
            case "Item_1":
                for (int i = 0; i < allDayItems[1].Length; i++)
                {
                    GVar.Instance.user.addBagItem(allDayItems[1][i].type, allDayItems[1][i].amount, true);
                    rewardNames += BagSubMenu.GetItemName(BagManager.GetItemInfoByType(allDayItems[1][i].type)) + "[FFFF00]x" + allDayItems[1][i].amount + "   ";
                }
                // The reward id is 10000 plus the day, the same id setSevenAchievementItem queries
                // with getRechageCountAchievementRecord.
                PaySDK.setRewardState(10001);
                break;
            case "Item_2":
                for (int i = 0; i < allDayItems[2].Length; i++)
                {
                    GVar.Instance.user.addBagItem(allDayItems[2][i].type, allDayItems[2][i].amount, true);
                    rewardNames += BagSubMenu.GetItemName(BagManager.GetItemInfoByType(allDayItems[2][i].type)) + " [FFFF00]x" + allDayItems[2][i].amount + "   ";
                }
                PaySDK.setRewardState(10002);
                break;
            case "Item_3":
                for (int i = 0; i < allDayItems[3].Length; i++)
                {
                    GVar.Instance.user.addBagItem(allDayItems[3][i].type, allDayItems[3][i].amount, true);
                    rewardNames += BagSubMenu.GetItemName(BagManager.GetItemInfoByType(allDayItems[3][i].type)) + " [FFFF00]x" + allDayItems[3][i].amount + "   ";
                }
                PaySDK.setRewardState(10003);
                break;
            case "Item_4":
                for (int i = 0; i < allDayItems[4].Length; i++)
                {
                    GVar.Instance.user.addBagItem(allDayItems[4][i].type, allDayItems[4][i].amount, true);
                    rewardNames += BagSubMenu.GetItemName(BagManager.GetItemInfoByType(allDayItems[4][i].type)) + " [FFFF00]x" + allDayItems[4][i].amount + "   ";
                }
                PaySDK.setRewardState(10004);
                break;
            case "Item_5":
                for (int i = 0; i < allDayItems[5].Length; i++)
                {
                    GVar.Instance.user.addBagItem(allDayItems[5][i].type, allDayItems[5][i].amount, true);
                    rewardNames += BagSubMenu.GetItemName(BagManager.GetItemInfoByType(allDayItems[5][i].type)) + " [FFFF00]x" + allDayItems[5][i].amount + "   ";
                }
                PaySDK.setRewardState(10005);

                break;
            case "Item_6":
                for (int i = 0; i < allDayItems[6].Length; i++)
                {
                    GVar.Instance.user.addBagItem(allDayItems[6][i].type, allDayItems[6][i].amount, true);
                    rewardNames += BagSubMenu.GetItemName(BagManager.GetItemInfoByType(allDayItems[6][i].type)) + " [FFFF00]x" + allDayItems[6][i].amount + "   ";
                }
                PaySDK.setRewardState(10006);

                break;
            case "Item_7":
                for (int i = 0; i < allDayItems[7].Length; i++)
                {
                    GVar.Instance.user.addBagItem(allDayItems[7][i].type, allDayItems[7][i].amount, true);
                    rewardNames += BagSubMenu.GetItemName(BagManager.GetItemInfoByType(allDayItems[7][i].type)) + " [FFFF00]x" + allDayItems[7][i].amount + "   ";
                }
                PaySDK.setRewardState(10007);

                break;

            default:
                return;
        }
        // "HaveGet_" plus the row name gives the same "HaveGet_Item_N" key that Start clears and
        // setSevenAchievementItem reads.
        PlayerPrefs.SetInt("HaveGet_" + caller.transform.parent.name, (int)RechargeSevenState.HaveReceive);
        // The caller here is the button itself, so its own sprite is greyed. getFirstRecharge, by
        // contrast, greys a Background child.
        if (caller.transform.GetComponent<UISprite>() != null)
        {
            caller.transform.GetComponent<UISprite>().atlas = ControllerHelper.atlasHandler.GetGreyScaledAtlasWithNormal(caller.transform.GetComponent<UISprite>().atlas);
        }
        if (caller.transform.GetComponent<UIButtonMessage>() != null)
        {
			caller.transform.GetComponent<UIButtonMessage>().enabled = false;
        }

        if (caller.transform.Find("Label") != null)
        {
            caller.transform.Find("Label").GetComponent<UILabel>().text = TextManager.GetText("EVENT_RECHAGE_ALREADY_GET");
        }
        // The popup lists every granted item collected into rewardNames above.
        ControllerHelper.inGameGUIController.ShowPositiveNotificationText("恭喜你获得："+rewardNames, typeof(InGameGUIController).Name, ColorHelper.positivePopupText);

        int loginCount = PlayerPrefs.GetInt(PlayerPrefsKeys.LoginCount, 0);
        // The statistics payload is the row name, the login count and the player level, joined by
        // '|'.
        Statistics.sendSuc(Statistics.MainID_Event, EventType.RechargeSeven.ToString(), "" + caller.transform.parent.name + "|" + loginCount + "|" + GVar.Instance.user.level);

    }

	//充值数额活动逻辑
	public void SendAchievementRechageCount(GameObject caller)
	{
        // Uses the same shared click throttle as the other claim handlers.
        if (!GUIHelper.IsGoodClickTimeFor(ref parentScript.mainHudLastClickTime))
        {
            return;
        }
        float nowCount = float.Parse(PaySDK.getRechargeCount(PaySDK.Promotion.RechargeCount));
        int needCount = 0;
        // The tier comes from the row's label text. For "6元" the threshold is 6, and a total of
        // 5.5 opens the shop. Unmatched text leaves the threshold at 0, so the check passes but
        // the second switch grants nothing. The button is still greyed and statistics still sent.
        string itemName = caller.transform.parent.Find("Label(RechangeLevel)").GetComponent<UILabel>().text;
        switch (itemName)
        {
            case "6元":
                needCount = m_RechargeLevel[0];
                break;
            case "10元":
                needCount = m_RechargeLevel[1];
                break;
            case "30元":
                needCount = m_RechargeLevel[2];
                break;
            case "60元":
                needCount = m_RechargeLevel[3];
                break;
            case "120元":
                needCount = m_RechargeLevel[4];
                break;
            case "300元":
                needCount = m_RechargeLevel[5];
                break;
            case "600元":
                needCount = m_RechargeLevel[6];
                break;
            default:
                break;
        }
        //弹出充值页
        if (nowCount < needCount)
        {
            parentScript.OpenRechageShop();
            return;
        }
        int loginCount = PlayerPrefs.GetInt(PlayerPrefsKeys.LoginCount, 0);
        // Statistics are sent before the items are granted.
        Statistics.sendSuc(Statistics.MainID_Event, EventType.RechargeCount.ToString(), "" + itemName + "|" + loginCount + "|" + GVar.Instance.user.level);
        // Each case must match the items shown for the same tier in setRechargeCountEvent. The
        // setRewardState id equals that tier's m_RechargeLevel value. This method does not read
        // getRechageCountAchievementRecord, so a repeat claim is stopped only by the button
        // setAchievementItem disabled.
        switch (caller.transform.parent.Find("Label(RechangeLevel)").GetComponent<UILabel>().text)
        {
            case "6元":
                PaySDK.setRewardState(6);
                GVar.Instance.user.addBagItem(BagManager.BagItemType.Res_Supplies_2k, 1, true);
                GVar.Instance.user.addBagItem(BagManager.BagItemType.Res_Coins_2k, 1, true);
                GVar.Instance.user.addBagItem(BagManager.BagItemType.BuildSpeed_5m, 1, true);
                break;
            case "10元":
                PaySDK.setRewardState(10);
                GVar.Instance.user.addBagItem(BagManager.BagItemType.Res_Supplies_2k, 3, true);
                GVar.Instance.user.addBagItem(BagManager.BagItemType.Res_Coins_2k, 3, true);
                GVar.Instance.user.addBagItem(BagManager.BagItemType.BuildSpeed_5m, 3, true);
                break;
            case "30元":
                PaySDK.setRewardState(30);
                GVar.Instance.user.addBagItem(BagManager.BagItemType.Res_Supplies_5k, 2, true);
                GVar.Instance.user.addBagItem(BagManager.BagItemType.Res_Coins_5k, 2, true);
                GVar.Instance.user.addBagItem(BagManager.BagItemType.BuildSpeed_30m, 2, true);
                break;
            case "60元":
                PaySDK.setRewardState(60);
                GVar.Instance.user.addBagItem(BagManager.BagItemType.Res_Supplies_5k, 3, true);
                GVar.Instance.user.addBagItem(BagManager.BagItemType.Res_Coins_5k, 3, true);
                GVar.Instance.user.addBagItem(BagManager.BagItemType.BuildSpeed_1h, 3, true);
                break;
            case "120元":
                PaySDK.setRewardState(120);
                GVar.Instance.user.addBagItem(BagManager.BagItemType.Res_Supplies_10k, 2, true);
                GVar.Instance.user.addBagItem(BagManager.BagItemType.Res_Coins_10k, 2, true);
                GVar.Instance.user.addBagItem(BagManager.BagItemType.SupplieSpeed_2h_2, 3, true);
                break;
            case "300元":
                PaySDK.setRewardState(300);
                GVar.Instance.user.addBagItem(BagManager.BagItemType.Res_Supplies_20k, 2, true);
                GVar.Instance.user.addBagItem(BagManager.BagItemType.Res_Coins_20k, 2, true);
                GVar.Instance.user.addBagItem(BagManager.BagItemType.SupplieSpeed_6h_2, 3, true);
                break;
            case "600元":
                PaySDK.setRewardState(600);
                GVar.Instance.user.addBagItem(BagManager.BagItemType.Res_Supplies_50k, 3, true);
                GVar.Instance.user.addBagItem(BagManager.BagItemType.Res_Coins_50k, 3, true);
                GVar.Instance.user.addBagItem(BagManager.BagItemType.SupplieSpeed_1d_2, 3, true);
                break;
            default:
                break;
        }

        // The caller is the claim button itself, so its own sprite and message are disabled.
        if (caller.transform.GetComponent<UISprite>() != null)
        {
            caller.transform.GetComponent<UISprite>().atlas = ControllerHelper.atlasHandler.GetGreyScaledAtlasWithNormal(caller.transform.GetComponent<UISprite>().atlas);
        }
        if (caller.transform.GetComponent<UIButtonMessage>() != null)
        {
			caller.transform.GetComponent<UIButtonMessage>().enabled = false;
        }

        if (caller.transform.Find("Label") != null)
        {
            caller.transform.Find("Label").GetComponent<UILabel>().text = TextManager.GetText("EVENT_RECHAGE_ALREADY_GET");
        }
	}


    //声明唯一UC码 兑换事件响应
    public void SettingsButtonClickedByEvent()
    {
        // Shows the code entry sub-panel over the channel panel; BackToUC hides it again.
        targetParent.transform.Find("Panel - UC/Exchage").gameObject.SetActive(true);
    }
    //声明唯一UC码 兑换返回按钮事件响应
    public void BackToUC()
    {
        targetParent.transform.Find("Panel - UC/Exchage").gameObject.SetActive(false);
    }


    //9360礼包码兑换申请
    public void MysteryGiftExchangeClicked()
    {
        // Shows the gift-code entry sub-panel; BackToMystery hides it again.
        targetParent.transform.Find("Panel - mystery/Exchage").gameObject.SetActive(true);
    }
    //9360礼包码兑换返回返回
    public void BackToMystery()
    {
        targetParent.transform.Find("Panel - mystery/Exchage").gameObject.SetActive(false);
    }

    //UC礼包码兑换提交
    public void sendUcCode()
    {
        // The code is read from the input's label text and sent as is. The server reply is not
        // used here.
        string vStr = targetParent.transform.Find("Panel - UC/Exchage/ChangeCodeBg/Input/Label").GetComponent<UILabel>().text;
        PaySDK.sendMsgToSvr(PaySDK.MSG_ID_Exchange, vStr);
    }

    //9360礼包码兑换提交
    public void sendMysteryCode()
    {
        // The same exchange message id is used as for the UC code; only the input path differs.
        string vStr = targetParent.transform.Find("Panel - mystery/Exchage/ChangeCodeBg/Input/Label").GetComponent<UILabel>().text;
        PaySDK.sendMsgToSvr(PaySDK.MSG_ID_Exchange, vStr);
    }


    //天降奇兵礼包购买请求方法
    public void RookieButtonClicked()
    {
        // This throttle uses coldTime, kept apart from the claim buttons' shared timestamp.
        if (!GUIHelper.IsGoodClickTimeFor(ref coldTime))
        {
            return;
        }
        IAPAgent.PurchaseRookie();
    }
    //铁甲风暴礼包购买请求方法
    public void ChariotButtonClicked()
    {
        if (!GUIHelper.IsGoodClickTimeFor(ref coldTime))
        {
            return;
        }
        // As in RookieButtonClicked, the purchase itself goes through IAPAgent.
        IAPAgent.PurchaseChariot();
    }

    /// <summary>
    /// The normal atlas of the seven-login claim button, saved the first time the panel exists. It
    /// is used to restore the button after it was greyed.
    /// </summary>
    UIAtlas normalAtlas;
    /// <summary>
    /// When the requested tab was not created, nothing changes. Otherwise only that tab gets
    /// startsActive, the starting state NGUI gives a UIToggle. If RechargeCount (2) has a tab, it
    /// starts selected and the rest start cleared. None (9) clears every tab.
    /// </summary>
    public void setPage(EventType type)
    {
        nSetPage = type;
        int idx = (int)type;
        int length = EventObjectList.Length;
        if (idx >= 0 && idx < EventObjectList.Length && EventObjectList[idx] == null)
        {
            return;
        }
        for (int i = 0; i < length; i++)
        {
            if (EventObjectList[i] != null)
            {
                EventObjectList[i].GetComponent<UIToggle>().startsActive = i == idx ? true : false;
            }
        }
    }


    /// <summary>
    /// 设置七日连续登录UI
    /// 显示领取状态
    /// </summary>
    public void SetSevenLoginEvent()
    {
        // Slot 0 of sLoginState holds the offset in days from the game start date to the first
        // login-cycle day, and -1 means it is not set yet. Here it is set to the number of days
        // from the game start date to today.
        if (GVar.Instance.user.sLoginState[0] == -1)
        {
            int firstLoginDay = (GVar.Instance.timestamp.Date - GVar.Instance.user.gameStartedTime.Date).Days;
            Debug.Log((GVar.Instance.timestamp.Date) + " - " + (GVar.Instance.user.gameStartedTime.Date) + "=相差天数=" + GVar.Instance.user.sLoginState[0]);
            GVar.Instance.user.SetFirstSevenLoginDate(firstLoginDay);
        }

        // dayNow counts days from that anchor date, plus one, and Date ignores the time of day.
        // For example, a game start on day D with offset 2 and today at D+4 gives dayNow 3.
        int dayNow = (GVar.Instance.timestamp.Date - GVar.Instance.user.gameStartedTime.AddDays(GVar.Instance.user.sLoginState[0]).Date).Days + 1;
        Debug.Log((GVar.Instance.timestamp.Date) + " - " + (GVar.Instance.user.gameStartedTime.AddDays(GVar.Instance.user.sLoginState[0]).Date) + "=相差天数=" + dayNow + " ;   " + GVar.Instance.user.gameStartedTime + "   ;   " + GVar.Instance.user.sLoginState[0]);
        // From day 8 on, the login panel is hidden and no tab is added. RefreshUI uses the same
        // formula to know whether this tab is present.
        if (dayNow >= 8)
        {
            if (targetParent.transform.Find("Panel - SevenLogin"))
            {
                targetParent.transform.Find("Panel - SevenLogin").gameObject.SetActive(false);
            }
            return;
        }
        else
        {
            if (!targetParent.transform.Find("Panel - SevenLogin"))
            {
                // The panel is loaded once from Resources and placed at a fixed local position.
                // Its claim button's UIButtonMessage is aimed at this GameObject, so the button's
                // message is delivered to a component on it.
                GameObject sevenLoginGo = UnityEngine.Object.Instantiate(Resources.Load("Panel - SevenLogin", typeof(GameObject))) as GameObject;
                sevenLoginGo.name = "Panel - SevenLogin";
                sevenLoginGo.transform.parent = targetParent.transform;
                sevenLoginGo.transform.localPosition = new Vector3(66,-96,0);
                sevenLoginGo.transform.localScale = Vector3.one;
                targetParent.transform.Find("Panel - SevenLogin/Panel/btnGet").GetComponent<UIButtonMessage>().target = this.gameObject;
            }
            if (normalAtlas == null)
            {
                normalAtlas = targetParent.transform.Find("Panel - SevenLogin/Panel/btnGet").GetComponent<UISprite>().atlas;
            }

            GameObject newEventItem = NGUITools.AddChild(clonableEventListItem.transform.parent.gameObject, clonableEventListItem);
            newEventItem.transform.GetComponent<UIToggledObjects>().activate.Add(targetParent.transform.Find("Panel - SevenLogin").gameObject);

            newEventItem.transform.Find("TabText").GetComponent<UILabel>().text = TextManager.GetText("TOG_RECHAGE_SEVENLOGIN");
            newEventItem.SetActive(true);

            TogBtnList.Add(newEventItem);
            //UI关联
            EventObjectList[(int)EventType.RechargeSeven] = newEventItem.transform.GetComponent<UIToggledObjects>();

            UIEventListener.Get(newEventItem).onClick = btSevenLogin;


            int dtNow = (GVar.Instance.timestamp.Date - GVar.Instance.user.gameStartedTime.AddDays(GVar.Instance.user.sLoginState[0]).Date).Days + 1;
            Debug.Log("当前签到天数=" + dtNow);

            Transform trParent = targetParent.transform.Find("Panel - SevenLogin/Panel/BaseIcon");
            int[] state = GVar.Instance.user.sLoginState;
            // Slots 1 to 7 of sLoginState hold each day's claim flag. Claimed days get a cyan tint
            // and HaveReceive; earlier unclaimed days get a dark tint and HaveMiss; today and
            // later days are left clear. With dtNow 3, state[1]=1 and state[2]=0, Item1 shows
            // received, Item2 missed, and Item3 to Item7 clear.
            for (int i = 1; i <= 7; i++)
            {
                Transform trItem = trParent.FindChild("Item" + i);

                if (trItem)
                {
                    if (state[i] == 1)
                    {
                        trItem.FindChild("Block").GetComponent<UISprite>().color = new Color(0, 1, 1, 0.7f);
                        trItem.FindChild("HaveReceive").gameObject.SetActive(true);
                        trItem.FindChild("HaveMiss").gameObject.SetActive(false);
                    }
                    else if (i < dtNow)
                    {
                        trItem.FindChild("Block").GetComponent<UISprite>().color = new Color(0, 0, 0, 0.7f);
                        trItem.FindChild("HaveReceive").gameObject.SetActive(false);
                        trItem.FindChild("HaveMiss").gameObject.SetActive(true);
                    }
                    else
                    {
                        trItem.FindChild("Block").GetComponent<UISprite>().color = new Color(0, 0, 0, 0);
                        trItem.FindChild("HaveReceive").gameObject.SetActive(false);
                        trItem.FindChild("HaveMiss").gameObject.SetActive(false);
                    }
                    // The button depends only on today's flag, so every pass of the loop gives the
                    // same result. A claim made today greys it; otherwise it gets normalAtlas back
                    // and the BUTTON_ACHIEVEMENT text.
                    if (state[dtNow] == 1)
                    {
                        Transform trBtnGet = targetParent.transform.Find("Panel - SevenLogin/Panel/btnGet");
                        trBtnGet.GetComponent<UISprite>().atlas = ControllerHelper.atlasHandler.GetGreyScaledAtlasWithNormal(clonableEventAchievement.transform.Find("btnGet").GetComponent<UISprite>().atlas);
                        trBtnGet.GetComponent<UIButtonMessage>().enabled = false;

                        trBtnGet.FindChild("Label").GetComponent<UILabel>().text = TextManager.GetText("EVENT_RECHAGE_ALREADY_GET");
                    }
                    else
                    {
                        Transform trBtnGet = targetParent.transform.Find("Panel - SevenLogin/Panel/btnGet");
                        trBtnGet.GetComponent<UISprite>().atlas = normalAtlas;
                        trBtnGet.GetComponent<UIButtonMessage>().enabled = true;

                        trBtnGet.FindChild("Label").GetComponent<UILabel>().text = TextManager.GetText("BUTTON_ACHIEVEMENT");
                    }
                }
            }
        }
    }

    public void GetSevenLoginReward()
    {
        // The claim is handled by the user object. The UI below reflects it only if today's flag
        // then reads 1, so a claim that does not set the flag leaves the panel as it was.
        GVar.Instance.user.ReceiveSevenLoginReward();

        // Same day formula as SetSevenLoginEvent, so the cell updated is the one shown as today.
        int nowDay = (GVar.Instance.timestamp.Date - GVar.Instance.user.gameStartedTime.AddDays(GVar.Instance.user.sLoginState[0]).Date).Days + 1;
        if (GVar.Instance.user.sLoginState[nowDay] == 1)
        {
            Transform trItem = targetParent.transform.Find("Panel - SevenLogin/Panel/BaseIcon/Item" + nowDay);
            trItem.FindChild("Block").GetComponent<UISprite>().color = new Color(0, 1, 1, 0.7f);
            trItem.FindChild("HaveReceive").gameObject.SetActive(true);
            trItem.FindChild("HaveMiss").gameObject.SetActive(false);

            Transform trBtnGet = targetParent.transform.Find("Panel - SevenLogin/Panel/btnGet");
            trBtnGet.GetComponent<UISprite>().atlas = ControllerHelper.atlasHandler.GetGreyScaledAtlasWithNormal(clonableEventAchievement.transform.Find("btnGet").GetComponent<UISprite>().atlas);
            trBtnGet.GetComponent<UIButtonMessage>().enabled = false;

            trBtnGet.FindChild("Label").GetComponent<UILabel>().text = TextManager.GetText("EVENT_RECHAGE_ALREADY_GET");
        }
    }
    /// <summary>
    /// Each tab's click handler marks its DataRed flag as opened and redraws all dots, so the red
    /// dot disappears as soon as the tab is opened.
    /// </summary>
    public void btSevenLogin(GameObject go)
    {
        DataRed.SevenLogin = (int)EnumDataRed.openRecord;
        RefreshUI();
    }
    public void btRechargeDouble(GameObject go)
    {
        DataRed.RechargeDouble = (int)EnumDataRed.openRecord;
        RefreshUI();
    }
    public void btRechargeCount(GameObject go)
    {
        DataRed.RechargeCount = (int)EnumDataRed.openRecord;
        RefreshUI();
    }
    public void btChannelGift(GameObject go)
    {
        DataRed.ChannelGift = (int)EnumDataRed.openRecord;
        RefreshUI();
    }
    public void btRookieGift(GameObject go)
    {
        DataRed.RookieGift = (int)EnumDataRed.openRecord;
        RefreshUI();
    }
    public void btChariotGift(GameObject go)
    {
        DataRed.ChariotGift = (int)EnumDataRed.openRecord;
        RefreshUI();
    }
    /// <summary>
    /// Handler for the seven-day recharge tab made by setRechargeSevenEvent. RefreshUI does not map
    /// RechargeSeven to any tab position.
    /// </summary>
    public void btRechargeSeven(GameObject go)
    {
        DataRed.RechargeSeven = (int)EnumDataRed.openRecord;
        RefreshUI();
    }
    /// <summary>
    /// Dots are mapped by position, assuming ClickInit created every tab. With the login tab
    /// present the order is login, count, channel, rookie, chariot; without it, everything moves up
    /// one place. Any change to ClickInit's setters needs these indexes changed too.
    /// </summary>
    public void RefreshUI()
    {
        // Same day formula as SetSevenLoginEvent, so this branch matches whether the login tab was
        // created.
        int dayNow = (GVar.Instance.timestamp.Date - GVar.Instance.user.gameStartedTime.AddDays(GVar.Instance.user.sLoginState[0]).Date).Days + 1;
        try
        {
            if (dayNow >= 8)
            {
                TogBtnList[0].transform.Find("DataRed").gameObject.SetActive(DataRed.RechargeCount == (int)EnumDataRed.notRead);
                TogBtnList[1].transform.Find("DataRed").gameObject.SetActive(DataRed.ChannelGift == (int)EnumDataRed.notRead);
                TogBtnList[2].transform.Find("DataRed").gameObject.SetActive(DataRed.RookieGift == (int)EnumDataRed.notRead);
                TogBtnList[3].transform.Find("DataRed").gameObject.SetActive(DataRed.ChariotGift == (int)EnumDataRed.notRead);
            }
            else
            {
                TogBtnList[0].transform.Find("DataRed").gameObject.SetActive(DataRed.SevenLogin == (int)EnumDataRed.notRead);
                TogBtnList[1].transform.Find("DataRed").gameObject.SetActive(DataRed.RechargeCount == (int)EnumDataRed.notRead);
                TogBtnList[2].transform.Find("DataRed").gameObject.SetActive(DataRed.ChannelGift == (int)EnumDataRed.notRead);
                TogBtnList[3].transform.Find("DataRed").gameObject.SetActive(DataRed.RookieGift == (int)EnumDataRed.notRead);
                TogBtnList[4].transform.Find("DataRed").gameObject.SetActive(DataRed.ChariotGift == (int)EnumDataRed.notRead);
            }
        }
        catch(Exception e)
        {
            // With fewer tabs than expected, an out-of-range index is caught and logged here, and
            // the dots after it are left as they were.
            Debug.LogError("RefreshUI:" + e);
        }
    }
}
