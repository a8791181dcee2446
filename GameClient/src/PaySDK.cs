/*
 * Bridges the game to a native Android payment and channel layer through the current Unity
 * activity. Static helpers lazily run Init, which reads the persisted pay counters, gets the
 * activity and creates one persistent GameObject carrying this component. Every native request
 * then goes through currActivity, many of them through sendMsgToSvr with a numeric message code.
 * Product ids come from fixed indexes into GVar.Products, and prices come from the parallel
 * GVar.price array. The instance methods that take one string are not called here, which is the
 * shape of Unity messages sent to a named GameObject: onPayResult updates the pay counters in
 * PlayerPrefs and reports statistics, and the others set static flags such as canGotoLoading.
 */
using System;
using UnityEngine;

/// <summary>
/// PaySDK接口类
/// </summary>
public class PaySDK : MonoBehaviour
{
    /// <summary>
    /// Product indexes in GVar.Products follow from these counts: 0–8 are medal items, 9–11 are
    /// speed items (MedalItemCount + id), 12 is VIP and 13 is VIP2.
    /// </summary>
    public static int MedalItemCount = 9;
    public static int SpeedItemCount = 3;
    /// <summary>
    /// Computed once when the class initialises (9 + 3 = 12), so later changes to MedalItemCount or
    /// SpeedItemCount do not move it.
    /// </summary>
    public static int vipIndex = MedalItemCount + SpeedItemCount;

    public static bool isShowCommunity = false;
    public static long userID = -1;
    public static long addtionalID = 0;
    public static string AccessID = string.Empty;
    public static string Token = string.Empty;
    public static bool Show_onStart_VIP = true;
    /// <summary>
    /// Cached copy of the persisted value, where 0 doubles as "not loaded yet".
    /// </summary>
    private static int _Show_onStart_Event = 0;
    public static int Show_onStart_Event
    {
        get
        {
            // A stored 0 looks the same as an unloaded value, so the getter rereads PlayerPrefs on
            // every access until a non-zero value is set.
            if (_Show_onStart_Event == 0)
            {
                _Show_onStart_Event = PlayerPrefs.GetInt("_Show_onStart_Event", 0);
            }
            return _Show_onStart_Event;
        }
        set
        {
            _Show_onStart_Event = value;
            // The setter writes through at once, so the value survives a restart and the first get
            // after the restart reads it back.
            PlayerPrefs.SetInt("_Show_onStart_Event", _Show_onStart_Event);
        }
    }
    public static bool Show_onStart_BattleFail = false;
    public static int nBattleFailCount = 0;
    public static bool isReload = false;
    /// <summary>
    /// Fixed GVar.Products indexes for the rookie, chariot and one-time gift items, which come
    /// right after VIP2 at 13.
    /// </summary>
    public static int rookieItemCount = 14;
    public static int chariotItemCount = 15;
    public static int oneGiftCount = 16;

    /// <summary>
    /// 初始化
    /// </summary>
    private static void Init()
    {
        //从PlayerPrefs读取计数
        nPaySuc = PlayerPrefs.GetInt(PlayerPrefsKeys.PaySucCount, 0);
        nPayFail = PlayerPrefs.GetInt(PlayerPrefsKeys.PayFailCount, 0);
        nPayCancel = PlayerPrefs.GetInt(PlayerPrefsKeys.PayCancelCount, 0);

        // Only Android gets the native handles and sets bInit. Elsewhere currActivity stays null
        // and bInit stays false, so each guarded caller runs Init again.
        if (Application.platform == RuntimePlatform.Android)
        {
            //获取Native主类
            unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            //获取Native当前activity实例
            currActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");

            // The tag lookup stops a second receiver object from being created when Init runs
            // again. The object named PaySDK carries this component so its string-argument methods
            // can be reached by name, and DontDestroyOnLoad keeps it across scene loads. Assigning
            // the tag requires a tag called PaySDK in the project's tag list.
            if (GameObject.FindGameObjectWithTag("PaySDK") == null)
            {
                GameObject goPayReceive = new GameObject();
                goPayReceive.name = "PaySDK";
                goPayReceive.tag = "PaySDK";
				goPayReceive.AddComponent<PaySDK>();
                DontDestroyOnLoad(goPayReceive);
            }

            bInit = true;
        }
    }

	/// <summary>
	/// Does a linear search of GVar.Products for an exact name match and returns the price at the
	/// same index of GVar.price. An unknown product gets the value 1000000000.
	/// </summary>
	public static float GetProductPrice(string product)
	{
		int length = GVar.Products.Length;
		for (int i = 0; i < length; i++)
		{
			if (GVar.Products[i].Equals(product))
			{
				return GVar.price[i];
			}
		}
		return 1000000000f;
	}
	
    /// <summary>
    /// VIP and VIP2 sit at vipIndex and vipIndex + 1, which are 12 and 13.
    /// </summary>
    public static string GetVipID()
    {
        return GVar.Products[vipIndex];
    }
	
	public static string GetVip2ID()
    {
        return GVar.Products[vipIndex + 1];
    }

    /// <summary>
    /// id is not range-checked here; id 0 maps to index 9, the first speed item.
    /// </summary>
    public static string getSpeedItemID(int id)
    {
        return GVar.Products[MedalItemCount + id];
    }

    public static string GetRookieID()
    {
        return GVar.Products[rookieItemCount];
    }

    public static string GetChariotID()
    {
        return GVar.Products[chariotItemCount];
    }

    public static string GetOneGiftID()
    {
        return GVar.Products[oneGiftCount];
    }

    /// <summary>
    /// Valid ids are 0 to SpeedItemCount - 1 (0–2). Any other id returns a huge price instead of
    /// throwing.
    /// </summary>
    public static float getSpeedItemPrice(int id)
    {
        if (id >= 0 && id < SpeedItemCount)
        {
			return GetProductPrice(getSpeedItemID(id));
        }

        return 10000000000000f;
    }
    #region 发起支付
    /// <summary>
    /// 发起支付
    /// </summary>
    /// <param name="product">商品标识</param>
    public static bool Pay(string product)
    {
        // Lazy init. Off Android this leaves currActivity null, so the native call below throws
        // and the catch only logs the exception.
        if (bInit == false)
        {
            Init();
        }

        try
        {
            // Order info is sent to the native side as JSON: the fixed game id, the player's
            // userId as privateCode, the product name, the unit price, the special-offer flag and
            // the current time.
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table.Add("gameId", "1082");
            table.Add("privateCode", System.Convert.ToString(GVar.Instance.userId));
            table.Add("itemName", product);
            table.Add("price", GetProductPrice(product));
            table.Add("SpecialOfferPurchase", IAPAgent.isSpecialOfferPurchase.ToString());
            // 621355968000000000 is the tick count of 1970-01-01, and 10,000,000 ticks make one
            // second, so this value is Unix time in seconds.
            table.Add("time", System.Convert.ToString((System.DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000L));
            string orderInfo = JsonParser.jsonEncode(table);

            Debug.LogError("PaySDK.Pay( " + product + " ) > " + orderInfo);
            // The amount goes to showPaySDK in cents, rounded up: a price of 6 becomes 600, and
            // 0.99 becomes 99.
            int success = currActivity.Call<int>("showPaySDK", Mathf.CeilToInt(GetProductPrice(product) * 100), product, orderInfo);
        }
        catch (System.Exception ex)
        {
            Debug.LogError("PaySDK.Pay( " + product + " ) :> Exception = " + ex);
        }

        return true;
    }
    #endregion

    #region 支付回调
    /// <summary>
    /// Expects "code|channel|payId|product" with an optional fifth field, and ignores any other
    /// field count. Code "0" counts a success, "-1" only records the pay id in nPayID, and every
    /// other code counts a failure and notifies IAPAgent.
    /// </summary>
    public void onPayResult(string data)
    {
        Debug.Log("yyyyyyyyyyyyyy   111111111111111111111->onPayResult(" + "\n" + data);
        string[] payResult = data.Split('|');
        if (payResult.Length == 4 || payResult.Length == 5)
        {
            string nRetCode = payResult[0];
            string channel = payResult[1];
            string strPayID = payResult[2];
            string strProductName = payResult[3];
            string strFlag = "1";
            if (payResult.Length == 5 && string.IsNullOrEmpty(payResult[4]))
            {
                strFlag = payResult[4];
            }
            if (nRetCode.Equals("0"))
            {
                // The special-offer flag comes from the RechargeDouble promotion together with the
                // user's one-time offer. Off Android isPromotionEnable is always true, so only the
                // offer check decides.
                if (
                    (    isPromotionEnable(Promotion.RechargeDouble)
                     &&  GVar.Instance.user.IsOneTimeOfferOn(GVar.Instance.timestamp)))
                {
                    IAPAgent.isSpecialOfferPurchase = true;
                }
                // Channel id from the native side. An empty reply, as happens off Android, becomes
                // "0" in the statistics string.
                string strChn = sendMsgToSvr(MSG_ID_GetChannelID,string.Empty);
                if (string.Empty == strChn)
                {
                    strChn = "0";
                }
                nPaySuc++;
                PlayerPrefs.SetInt(PlayerPrefsKeys.PaySucCount, nPaySuc);
                // The last field packs the running totals as success|fail|cancel, for example
                // "3|1|0". The counter is saved before reporting so the total survives a restart.
                Statistics.sendMessage(Statistics.MainID_Pay, strProductName, (Mathf.CeilToInt(GetProductPrice(strProductName) * 100)).ToString(), Statistics.Success, string.Empty + nPaySuc + "|" + nPayFail + "|" + nPayCancel);
                Statistics.sendMessage(Statistics.MainID_PayInfo, strProductName, (Mathf.CeilToInt(GetProductPrice(strProductName) * 100)).ToString(), Statistics.Success, "1082"+strChn+strPayID+"11"+Convert.ToString(GVar.Instance.userId)+strProductName+IAPAgent.isSpecialOfferPurchase.ToString()+DateTime.Now.ToString());

                TDGAVirtualCurrency.OnChargeRequest(strPayID, strProductName, GetProductPrice(strProductName), "CNY", 1, channel);
                Debug.Log("-----------0----------------->___" + strPayID);
            }
            else if (nRetCode.Equals("-1"))
            {
                if (
                    (isPromotionEnable(Promotion.RechargeDouble)
                     && GVar.Instance.user.IsOneTimeOfferOn(GVar.Instance.timestamp)))
                {
                    IAPAgent.isSpecialOfferPurchase = true;
                }
                string strChn = sendMsgToSvr(MSG_ID_GetChannelID,string.Empty);
                if (string.Empty == strChn)
                {
                    strChn = "0";
                }
                nPayID = strPayID;
                Debug.Log("yyyyyyyyyyyyyy-----------1----------------->___" + strPayID);
            }
            else
            {
                // Every code other than "0" and "-1" is a failure: IAPAgent is told, and the
                // failure counter is bumped, persisted and reported.
                Debug.LogError("yyyyyyyyyyyyyy  Test remove pay id = " + strPayID + " ; nPayID =" + nPayID);
                IAPAgent.PurchaseFail(channel, 1);
                nPayFail++;
                PlayerPrefs.SetInt(PlayerPrefsKeys.PayFailCount, nPayFail);
                Statistics.sendMessage(Statistics.MainID_Pay, strProductName, (Mathf.CeilToInt(GetProductPrice(strProductName) * 100)).ToString(), Statistics.Failed, string.Empty + nPaySuc + "|" + nPayFail + "|" + nPayCancel);
                TDGAVirtualCurrency.OnChargeRequest(strPayID, strProductName, GetProductPrice(strProductName), "CNY", 1, channel);
            }
        }
    }
    /// <summary>
    /// Feeds a made-up Medal1 order into addPayID, using the current UTC time string as the order
    /// id, so PayList handling can run without a real payment.
    /// </summary>
    public static void onPayTest()
    {
        addPayID("1082", sendMsgToSvr(MSG_ID_GetChannelID,string.Empty), DateTime.UtcNow.ToString(), "1", "1", Convert.ToString(GVar.Instance.userId), "Medal1", IAPAgent.isSpecialOfferPurchase.ToString(), DateTime.Now.ToString());
    }
    /// <summary>
    /// Counts and persists a cancellation, reports it, and passes it to IAPAgent as a failure with
    /// an empty channel.
    /// </summary>
    private void onPayCancel(string productID)
    {
        nPayCancel++;
        PlayerPrefs.SetInt(PlayerPrefsKeys.PayCancelCount, nPayCancel);
        Statistics.sendSuc(Statistics.MainID_PayCancel, productID, string.Empty + nPaySuc + "|" + nPayFail + "|" + nPayCancel);
        IAPAgent.PurchaseFail(string.Empty, 1);
    }
    #endregion

    #region 支付计数
    /// <summary>
    /// 重置计费计数
    /// </summary>
    public static void resetPayCount()
    {
        // Zeroes each counter in memory and in PlayerPrefs together, so a later Init reads back
        // zeros.
        nPaySuc = 0;
        PlayerPrefs.SetInt(PlayerPrefsKeys.PaySucCount, nPaySuc);
        nPayFail = 0;
        PlayerPrefs.SetInt(PlayerPrefsKeys.PayFailCount, nPayFail);
        nPayCancel = 0;
        PlayerPrefs.SetInt(PlayerPrefsKeys.PayCancelCount, nPayCancel);
    }
    #endregion

    #region 事件统计
    /// <summary>
    /// Forwards an analytics event to the native onEvent method on Android only and does nothing
    /// elsewhere. parames defaults to an empty string so callers can omit it.
    /// </summary>
    public static void onEvent(string eventId, string subevent, string param, string sucflag, string parames = "")
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (bInit == false)
            {
                Init();
            }
            int intRes = currActivity.Call<int>("onEvent",new object[] {eventId, subevent, param, sucflag, parames});
        }
    }
    #endregion
    #region 请求应用市场sdk
    /// <summary>
    /// Central native request: Msg_Id picks the operation (one of the MSG_ID_* values) and data is
    /// its argument. Off Android it returns an empty string without calling anything, so callers
    /// see "" there unless they check the platform themselves.
    /// </summary>
    public static string sendMsgToSvr(int Msg_Id, string data)
    {
        string strRtn = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (bInit == false)
            {
                Init();
            }
            strRtn = currActivity.Call<string>("sendMessageToSvr", new object[] {Msg_Id, data});
        }
        return strRtn;
    }
    #endregion

    /// <summary>
    /// Ignores a null or empty code; otherwise it passes the code to the user's pauchaseRedeem.
    /// </summary>
    void OnExchangeCode(string code)
    {
        if (code != null && code.Length > 0)
        {
            GVar.Instance.user.pauchaseRedeem(code);
        }
    }

    private static AndroidJavaClass unityClass;
    private static AndroidJavaObject currActivity;

    #region 获取是否显示社区
    /// <summary>
    /// Message codes passed unchanged as the first argument of sendMessageToSvr. They are plain
    /// public statics, so reassigning one changes what every later request asks for.
    /// </summary>
    public static int MSG_ID_Exchange = 1;
    public static int MSG_ID_Mac = 2;
    public static int MSG_ID_GetVer = 3;
    public static int MSG_ID_bShowCommunity = 4;
    public static int MSG_ID_OpenCommunity = 5;
    public static int MSG_ID_GetChannelID = 6;
    public static int MSG_ID_GetUcSid = 7;
    public static int MSG_ID_GetPackageName = 8;
    public static int MSG_ID_CheckVersion = 9;
    public static int MSG_ID_VersionUpdate = 10;
    public static int MSG_ID_RechargeDouble_Time = 11;
    public static int MSG_ID_Promotion_Enable = 12;
    public static int MSG_ID_Promotion_StartTime = 13;
    public static int MSG_ID_Promotion_FinishTime = 14;
    public static int MSG_ID_Promotion_Recharge_Count = 15;
    public static int MSG_ID_Promotion_Recharge_State = 16;
    public static int MSG_ID_Promotion_Recharge_Set = 17;
    public static int MSG_ID_Promotion_Recharge_Request = 18;
    public static int MSG_ID_ChatCheck = 19;
    public static int MSG_ID_GetAccessID = 20;
    public static int MSG_ID_GetAccessToken = 21;
    public static int MSG_ID_bVerifyLogin = 22;
    public static int MSG_ID_GetURL = 23;
    public static int MSG_ID_ShowCyriRaLogin = 24;
    public static int MSG_ID_SetAccessID = 25;
    public static int MSG_ID_Promotion_G1 = 26;
    public static int MSG_ID_SetToken = 27;
    public static int MSG_ID_isSMS = 28;
    public static int MSG_ID_GetVerCode = 29;
    public static int MSG_ID_GetUpdataCode = 30;

    /// <summary>
    /// bInit gates Init. The three counters mirror PlayerPrefs and are reloaded by Init, and nPayID
    /// holds the last pay id reported with code "-1".
    /// </summary>
    private static bool bInit = false;
    private static int nPaySuc = 0;
    private static int nPayFail = 0;
    private static int nPayCancel = 0;
    private static string nPayID = string.Empty;

    public static string redoomText = string.Empty;
    public static bool canGotoLoading = false;

    /// <summary>
    /// 是否显示社区
    /// </summary>
    /// <returns></returns>
    public static bool bShowCommunity()
    {
        // True only when the native reply is exactly "1". Off Android the reply is empty, so this
        // returns false.
        return sendMsgToSvr(MSG_ID_bShowCommunity,string.Empty).Equals("1");
    }
    /// <summary>
    /// Sets isShowCommunity from a "1"-or-other string, the same reply format that bShowCommunity
    /// reads.
    /// </summary>
    private void setShowCommunity(string bShow)
    {
        if (bShow.Equals("1"))
        {
            isShowCommunity = true;
        }
        else
        {
            isShowCommunity = false;
        }
    }
    #endregion

    #region 自动登录
    /// <summary>
    /// Order ids collected by removePayID.
    /// </summary>
    public static System.Collections.ArrayList list = new System.Collections.ArrayList();

    /// <summary>
    /// Uses a direct native call rather than a sendMsgToSvr code, and returns the empty string off
    /// Android.
    /// </summary>
    public static string getUserIDFromCyriRa()
    {
        string strUserID = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (bInit == false)
            {
                Init();
            }
            strUserID = currActivity.Call<string>("getUserIDFromCyriRa", new object[] {});
        }
        return strUserID;
    }
    /// <summary>
    /// Pushes the string to the native side on Android; the returned string is discarded.
    /// </summary>
    public static void setUserIDFromCyriRa(string userIdAndAddId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (bInit == false)
            {
                Init();
            }
            currActivity.Call<string>("setUserIDFromCyriRa", new object[] {userIdAndAddId});
        }
    }
    /// <summary>
    /// Starts the native UCLogin call on Android; nothing happens on other platforms.
    /// </summary>
    public static void UCLogin()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (bInit == false)
            {
                Init();
            }
            currActivity.Call<string>("UCLogin", new object[] { });
        }
    }
    /// <summary>
    /// Login is shown for either of two hard-coded channel ids, or when the native side answers "1"
    /// to the verify-login or show-login query. Off Android every reply is empty, so this returns
    /// false.
    /// </summary>
    public static bool showLogin()
    {
        string strChn = sendMsgToSvr(MSG_ID_GetChannelID,string.Empty);
        if( strChn.Equals("9287")||strChn.Equals("9360"))
        {
            return true;
        }
        if (sendMsgToSvr(MSG_ID_bVerifyLogin,string.Empty).Equals("1"))
        {
            return true;
        }
        if (sendMsgToSvr(MSG_ID_ShowCyriRaLogin,string.Empty).Equals("1"))
        {
            return true;
        }
        return false;
    }
    public static string getUcLoginSid()
    {
        return sendMsgToSvr(MSG_ID_GetUcSid, string.Empty);
    }
    /// <summary>
    /// Callback whose argument is ignored; it only raises canGotoLoading, which Logout clears
    /// again.
    /// </summary>
    private void GotoNextScene(string bShow)
    {
        canGotoLoading = true;
    }

    #endregion
    #region 生命周期
    /// <summary>
    /// A native pause marks the network client as waiting for an in-app purchase. The resume
    /// callback hands that state back to IAPAgent.ResetNetclientWaiting.
    /// </summary>
    private void onPauseByAndroid()
    {
        NetClient.waitingForInAppPurchase = true;
    }

    private void onResumeByAndroid()
    {
        IAPAgent.ResetNetclientWaiting();
    }
    #endregion
    #region 临时解决办法with retry
    /// <summary>
    /// Saves order info in PlayerPrefs under "PayList" as a JSON object keyed by orderId. The
    /// stored object is decoded and the order is added only if its id is new, so a repeated orderId
    /// keeps its first record. The whole object is then written back.
    /// </summary>
    public static void addPayID(string gameId,
                                string channel,
                                string orderId,
                                string PayType,
                                string flag,
                                string privateCode,
                                string itemName,
                                string SpecialOfferPurchase,
                                string time)
    {
        System.Collections.Hashtable table = new System.Collections.Hashtable();
        table.Add("gameId", "1082");
        table.Add("channel", channel);
        table.Add("orderId", orderId);
        table.Add("payType", PayType);
        table.Add("flag", flag);
        table.Add("privateCode", System.Convert.ToString(GVar.Instance.userId));
        table.Add("itemName", itemName);
        table.Add("SpecialOfferPurchase", SpecialOfferPurchase);
        table.Add("time", System.Convert.ToString((System.DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000L));
        table.Add("price", Mathf.CeilToInt(GetProductPrice(itemName) * 100) / 100);
        string orderInfo = JsonParser.jsonEncode(table);
        string strData = PlayerPrefs.GetString("PayList", string.Empty);
        System.Collections.Hashtable payOrders = null;
        if (string.Empty.Equals(strData))
        {
            payOrders = new System.Collections.Hashtable();
        }
        else
        {
            payOrders = JsonParser.jsonDecode(strData) as System.Collections.Hashtable;
        }
        if (!payOrders.ContainsKey(orderId))
        {
            payOrders.Add(orderId, orderInfo);
        }
        PlayerPrefs.SetString("PayList", JsonParser.jsonEncode(payOrders));

    }
    public static void removePayID(string orderId)
    {
        Debug.Log("yyyyyyyyyyyyyy   removePayID(" + orderId);
        list.Add(orderId);
    }
    #endregion


    #region 退出游戏
    /// <summary>
    /// Asks the native side whether it shows its own exit dialog; returns false off Android.
    /// </summary>
    public static bool showExit()
    {
        bool blnRes = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (bInit == false)
            {
                Init();
            }
            blnRes = currActivity.Call<bool>("showExit");
        }
        return blnRes;
    }
    /// <summary>
    /// Callback that closes the TalkingDataGA session before quitting; the message argument is
    /// ignored.
    /// </summary>
    public void doExit(string msg)
    {
        TalkingDataGA.OnEnd();
        Application.Quit();
    }
    /// <summary>
    /// Same pattern as showExit, but calls the native showCmccexit method.
    /// </summary>
    public static bool showCmccexit()
    {
        bool blnRes = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (bInit == false)
            {
                Init();
            }
            blnRes = currActivity.Call<bool>("showCmccexit");
        }
        return blnRes;
    }

    #endregion
    #region 九游
    /// <summary>
    /// Sets the server time that UcLevelUp uses for the login timestamp.
    /// </summary>
    public static void setSvrTime(DateTime time)
    {
        svrTime = time;
    }
    /// <summary>
    /// Acts only for channel "9287". Times go to the native side as whole seconds since 1970-01-01,
    /// so a createTime of 1970-01-02 gives 86400. The login time is svrTime converted the same way
    /// on a level-up, and 0 otherwise.
    /// </summary>
    public static void UcLevelUp(string RoleId, string RoleName, int Level, int zoneId, string zoneName, DateTime createTime, bool isLevelUp)
    {
        string strChn = sendMsgToSvr(MSG_ID_GetChannelID,string.Empty);
        if (strChn.Equals("9287"))
        {
            DateTime dateStart = new DateTime(1970, 1, 1);
            TimeSpan timeSpan = createTime - dateStart;
            TimeSpan loginTime = new TimeSpan(0);
            if (isLevelUp)
            {
                loginTime = svrTime - dateStart;
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                if (bInit == false)
                {
                    Init();
                }
                currActivity.Call<int>("UcLevelUp",
                                          new object[]
                                  {
                                      RoleId, RoleName, Level, zoneId, zoneName,
                                      timeSpan.Ticks/TimeSpan.TicksPerSecond,
                                      loginTime.Ticks/TimeSpan.TicksPerSecond
                                  });
            }
        }
    }
    /// <summary>
    /// Initialised from GVar.Instance when PaySDK's statics are first touched, so GVar.Instance
    /// must be usable by then.
    /// </summary>
    public static System.DateTime svrTime = GVar.Instance.timestamp;
    public static bool canUcLogin = false;
    /// <summary>
    /// Callback that only raises canUcLogin.
    /// </summary>
    private void EnableToLogin()
    {
        canUcLogin = true;
    }
    /// <summary>
    /// Values run from 0 to 6 (RechargeFirst is 2 and RechargeSeven is 6). Requests send the name
    /// from promotion.ToString(), not the number.
    /// </summary>
    public enum Promotion
    {
        RechargeCount = 0,
        RechargeDouble = 1,
        RechargeFirst,
        UC,
        RookieGift,
        ChariotGift,
        RechargeSeven
    }
    /// <summary>
    /// On Android this is true only for an exact "true" reply. On every other platform it returns
    /// true without asking.
    /// </summary>
    public static bool isPromotionEnable(Promotion promotion)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            string isOpen = sendMsgToSvr(MSG_ID_Promotion_Enable, promotion.ToString());
            if (string.Equals("true", isOpen) == true)
            {
                return true;
            }
            return false;
        }
        return true;
    }
    public static string getPromotionStartTime(Promotion promotion)
    {
        // In the editor this returns today's date as a short date string. Elsewhere it returns the
        // native reply, which is empty off Android.
        if (Application.isEditor)
        {
            return DateTime.Now.ToShortDateString();
        }
        return sendMsgToSvr(MSG_ID_Promotion_StartTime, promotion.ToString());
    }
    public static string getPromotionFinishTime(Promotion promotion)
    {
        return sendMsgToSvr(MSG_ID_Promotion_FinishTime, promotion.ToString());
    }
    /// <summary>
    /// Fires the request, discards the reply and always returns 0.
    /// </summary>
    public static int requestRecharge()
    {
        sendMsgToSvr(MSG_ID_Promotion_Recharge_Request, string.Empty);
        return 0;
    }
    /// <summary>
    /// Off Android this stores 500 in aaa and returns "500".
    /// </summary>
    public static string getRechargeCount(Promotion promotion)
    {
        if (Application.platform == RuntimePlatform.Android)
            return sendMsgToSvr(MSG_ID_Promotion_Recharge_Count, promotion.ToString());
        aaa = 500;
        return aaa.ToString();
    }

    public static int aaa = 0;

    /// <summary>
    /// On Android this is true only for an exact "true" reply for this count; on other platforms it
    /// always returns true.
    /// </summary>
    public static bool getRechageCountAchievementRecord(int count)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            string strState = sendMsgToSvr(MSG_ID_Promotion_Recharge_State, count.ToString());
            if (strState == "true")
            {
                return true;
            }
            return false;
        }
        return true;
    }
    /// <summary>
    /// Sends the reward level to the native side and always returns 0.
    /// </summary>
    public static int setRewardState(int level)
    {
        sendMsgToSvr(MSG_ID_Promotion_Recharge_Set, level.ToString());
        return 0;
    }
    public static string getUserID(string userid)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (bInit == false)
            {
                Init();
            }
            return currActivity.Call<string>("getUserID", new object[] { userid });
        }
        return string.Empty;
    }
    /// <summary>
    /// Makes one native query for each of the seven enum values and counts the enabled ones. Off
    /// Android each check is true, so the result is 7.
    /// </summary>
    public static int GetEventCount()
    {
        int count = 0;

        if (isPromotionEnable(Promotion.RechargeCount))
        {
            count++;
        }
        if (isPromotionEnable(Promotion.RechargeDouble))
        {
            count++;
        }
        if (isPromotionEnable(Promotion.RechargeFirst))
        {
            count++;
        }
        if (isPromotionEnable(Promotion.UC))
        {
            count++;
        }
        if (isPromotionEnable(Promotion.RookieGift))
        {
            count++;
        }
        if (isPromotionEnable(Promotion.ChariotGift))
        {
            count++;
        }
        if (isPromotionEnable(Promotion.RechargeSeven))
        {
            count++;
        }

        return count;
    }
    public static bool bLogout = false;
    /// <summary>
    /// Drops the network connection, then loads the Login scene when showLogin allows it and
    /// MainMenuNew otherwise. After the load call it raises bLogout and clears canGotoLoading.
    /// </summary>
    public void Logout()
    {
        NetClient.Disconnect();
        NetClient.bReciveUC = false;
        if (showLogin())
        {
            Application.LoadLevel("Login");
        }
        else
        {
            Application.LoadLevel("MainMenuNew");
        }
        bLogout = true;
        canGotoLoading = false;
    }
    /// <summary>
    /// True only for an exact "1" reply, so it is false off Android.
    /// </summary>
    public static bool isSMS()
    {
        return sendMsgToSvr(MSG_ID_isSMS, string.Empty).Equals("1");
    }
    #endregion


    #region
    /// <summary>
    /// A parse failure, including the empty reply off Android, falls back to 0.
    /// </summary>
    public static int getVersionCode()
    {
        string retCode = sendMsgToSvr(MSG_ID_GetVerCode, string.Empty);
        int nCode = 0;
        try
        {
            nCode = int.Parse(retCode);
        }
        catch (System.Exception e)
        {
        }
        return nCode;
    }

    /// <summary>
    /// Works like getVersionCode, but falls back to 10 when the reply can't be parsed.
    /// </summary>
    public static int GetUpdataCode()
    {
        string retCode = sendMsgToSvr(MSG_ID_GetUpdataCode, string.Empty);
        int nCode = 10;
        try
        {
            nCode = int.Parse(retCode);
        }
        catch (System.Exception e)
        {
        }
        return nCode;
    }
    #endregion
}
