// Stand-in for UnityEngine's AndroidJavaClass and AndroidJavaObject, and the phone behind them (the game's activity with its SDKs).
using System;

// Nobody is signed in to a sign-in service; billing answers unpaid unless a test sets EngineHost.BillingPays.
// The channel runs the recharge count, UC, rookie gift and chariot gift promotions until 30 days from today;
// the recharge count began today, each of the others a day before the one listed before it.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		// The activity's message ids, as PaySDK numbers them.
		const int MSG_ID_GetChannelID = 6;
		const int MSG_ID_GetURL = 23;
		const int MSG_ID_Promotion_Enable = 12;
		const int MSG_ID_Promotion_StartTime = 13;
		const int MSG_ID_Promotion_FinishTime = 14;
		const int MSG_ID_Promotion_Recharge_Count = 15;
		const int MSG_ID_Promotion_Recharge_State = 16;
		const int MSG_ID_Promotion_Recharge_Set = 17;

		static readonly string[] promotionsOn = { "RechargeCount", "UC", "RookieGift", "ChariotGift" };
		static readonly System.Collections.Generic.HashSet<int> claimedLevels = new System.Collections.Generic.HashSet<int>();
		// What the player has paid, in yuan, since the phone started.
		static int orderNumber, rechargeCount;

		public T GetStatic<T>(string fieldName)
		{
			object value = fieldName == "currentActivity" ? new AndroidJavaObject() : null;
			return value is T t ? t : default(T);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			object answer = null;
			if (methodName == "sendMessageToSvr")
			{
				int id = Convert.ToInt32(args[0]);
				string arg = Convert.ToString(args[1]);
				answer = id == MSG_ID_GetURL ? Environment.GetEnvironmentVariable("GAME_SERVER") ?? "127.0.0.1" : id == MSG_ID_GetChannelID ? "0" : "";
				if (id == MSG_ID_Promotion_Enable)
					answer = Array.IndexOf(promotionsOn, arg) >= 0 ? "true" : "";
				else if (id == MSG_ID_Promotion_StartTime || id == MSG_ID_Promotion_FinishTime)
					answer = DateTime.Today.AddDays(id == MSG_ID_Promotion_StartTime ? -Math.Max(0, Array.IndexOf(promotionsOn, arg)) : 30).ToString("yyyy-MM-dd");
				else if (id == MSG_ID_Promotion_Recharge_Count)
					answer = rechargeCount.ToString();
				// A recharge level's reward can be claimed once the payments reach it (level 0: the first payment).
				else if (id == MSG_ID_Promotion_Recharge_State)
					answer = rechargeCount >= Math.Max(int.Parse(arg), 1) && !claimedLevels.Contains(int.Parse(arg)) ? "true" : "";
				else if (id == MSG_ID_Promotion_Recharge_Set)
					claimedLevels.Add(int.Parse(arg));
			}
			else if (methodName == "showPaySDK")
			{
				// args: price in fen, product, order info. The answer reaches PaySDK.onPayResult as
				// "code|channel|order id|product": 0 paid, 1 failed.
				string product = Convert.ToString(args[1]);
				string data = (EngineHost.BillingPays ? "0" : "1") + "|0|" + (++orderNumber) + "|" + product;
				if (EngineHost.BillingPays)
					rechargeCount += Convert.ToInt32(args[0]) / 100;
				EngineHost.PostFromPhone(delegate
				{
					GameObject receiver = GameObject.Find("PaySDK");
					if (receiver != null)
						receiver.SendMessage("onPayResult", data);
				});
				answer = 0;
			}
			// A Java string answer is an empty string here, never null.
			if (typeof(T) == typeof(string))
				answer = answer ?? "";
			return answer is T t ? t : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}
	}
}
