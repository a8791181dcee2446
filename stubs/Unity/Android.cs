// Stand-in for UnityEngine's AndroidJavaClass and AndroidJavaObject, and the phone behind them (the game's activity with its SDKs).
using System;

// Nobody is signed in to a sign-in service; billing answers unpaid unless a test sets EngineHost.BillingPays.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		// The activity's message ids, as PaySDK numbers them.
		const int MSG_ID_GetChannelID = 6;
		const int MSG_ID_GetURL = 23;

		static int orderNumber;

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
				answer = id == MSG_ID_GetURL ? Environment.GetEnvironmentVariable("GAME_SERVER") ?? "127.0.0.1" : id == MSG_ID_GetChannelID ? "0" : "";
			}
			else if (methodName == "showPaySDK")
			{
				// args: price in fen, product, order info. The answer reaches PaySDK.onPayResult as
				// "code|channel|order id|product": 0 paid, 1 failed.
				string product = Convert.ToString(args[1]);
				string data = (EngineHost.BillingPays ? "0" : "1") + "|0|" + (++orderNumber) + "|" + product;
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
