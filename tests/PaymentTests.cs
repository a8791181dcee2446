/*
 * Drives purchases through the HUD built by Scene.Build and checks what billing, the server's
 * answers and the PlayerPrefs counters make of them. The constructor points PlayerPrefs at a temp
 * file, resets the engine and the shared GVar, PaySDK and IAPAgent state, and runs frames so the
 * scene starts. Dispose puts back the prefs path and GAME_SERVER. Buy taps a product and checks
 * that the purchase is pending behind its veil. It then feeds IapServerAvailable through
 * FromServer so billing answers once, and Answers counts those answers in PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ProtoBuf;
using UnityEngine;
using Xunit;

// Purchases from the HUD in the example's scene, offline: what the game server would send is handed
// to NetClient's handling of a frame; the phone's billing answers unpaid unless a test sets it paid.
[Collection("Engine")]
public class PaymentTests : IDisposable
{
	/// <summary>
	/// The engine's prefs path is kept for Dispose, and each test gets a new temp file for its
	/// PlayerPrefs, so the counters start from nothing.
	/// </summary>
	readonly string prefsPath = EngineHost.PlayerPrefsPath, tempPrefs = Path.GetTempFileName();
	/// <summary>
	/// Read before the constructor overrides it, so Dispose can put back the caller's value,
	/// including an unset one.
	/// </summary>
	readonly string gameServer = Environment.GetEnvironmentVariable("GAME_SERVER");
	readonly GVar g = GVar.Instance;
	readonly InGameGUIController hud;

	public PaymentTests()
	{
		EngineHost.PlayerPrefsPath = tempPrefs;
		EngineHost.Reset();
		// A loopback address, so server answers reach NetClient only through FromServer.
		Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.2");
		g.user = new User();
		g.playerBase = null;
		g.playerMap = new PlayerMap();
		g.timestamp = DateTime.MinValue;
		PaySDK.Show_onStart_Event = 1;
		PaySDK.Show_onStart_VIP = false;
		// Pay counts, stored pay ids and IAPAgent's private static currentProduct outlive a test,
		// so each is cleared here; currentProduct is reached by reflection because it is not
		// public.
		PaySDK.resetPayCount();
		PaySDK.list.Clear();
		NetClient.sendActionsToServer = true;
		typeof(IAPAgent).GetField("currentProduct", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		hud = Scene.Build();
		Run();
	}

	public void Dispose()
	{
		PaySDK.list.Clear();
		Environment.SetEnvironmentVariable("GAME_SERVER", gameServer);
		EngineHost.PlayerPrefsPath = prefsPath;
		File.Delete(tempPrefs);
	}

	static void Run()
	{
		// Half a second of game time: 15 frames of 1/30 s each.
		EngineHost.RunFrames(15, 1f / 30f);
	}

	// NetClient's handling of a frame from the game server holding one message.
	static void FromServer(string name, object message = null)
	{
		// Builds a frame in NetClient.data: the Container's length from BitConverter (machine byte
		// order) at offset 0, then the protobuf Container at offset 4, holding the name, the body
		// bytes and 0. With no message the body is empty. ProcessIncomingData is private and
		// static, so it is invoked by reflection, and the frame must fit in NetClient.data or
		// CopyTo throws.
		MemoryStream body = new MemoryStream(), frame = new MemoryStream();
		if (message != null)
			Serializer.NonGeneric.Serialize(body, message);
		Serializer.Serialize(frame, new Container(new[] { name }, new[] { body.ToArray() }, new[] { 0 }));
		BitConverter.GetBytes((int)frame.Length).CopyTo(NetClient.data, 0);
		frame.ToArray().CopyTo(NetClient.data, 4);
		typeof(NetClient).GetMethod("ProcessIncomingData", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
	}

	// A tap that buys: the billing answers only once the server has answered CheckIapServer.
	void Buy(Action tap)
	{
		// The count is taken before the tap, so the first check shows billing has not answered yet
		// and the second shows exactly one answer.
		int answers = Answers();
		tap();
		Run();
		// The purchase veil shows until billing answers.
		GameObject veil = hud.looneyToonsParent.transform.Find("IAPblack").gameObject;
		Assert.Equal((true, answers, true), (IAPAgent.IsPurchaseHappening(), Answers(), veil.activeSelf && hud.looneyToonsParent.activeSelf));
		FromServer("IapServerAvailable");
		Run();
		Assert.Equal(answers + 1, Answers());
	}

	static int Answers()
	{
		// Sum of the fail and success counters; an absent key counts as 0.
		return Count(PlayerPrefsKeys.PayFailCount) + Count(PlayerPrefsKeys.PaySucCount);
	}

	static int Count(string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	GameObject Product(string product)
	{
		return hud.transform.Find("ShopSubMenu/Treasure/" + product).gameObject;
	}

	static InAppPurchaseAndroid Validated(string product, string purchaseData, int reason)
	{
		// A server answer with success set and the given reason; the other constructor values are
		// fixed.
		return new InAppPurchaseAndroid(product, purchaseData, "", DateTime.Now, false, 0) { reason = reason, success = true };
	}

	[Fact]
	public void EveryProductOfTheHudFailsUnpaidAndCreditsNothing()
	{
		// Seven taps: two shop products, both month cards, the rookie and chariot events and the
		// one-time gift.
		Action[] taps = {
			() => hud.shopSubMenu.ProductButtonClicked(Product("Medal1")), () => hud.shopSubMenu.ProductButtonClicked(Product("BuildSpeedUp")),
			hud.dlgMonthCard.buyVIP, hud.dlgMonthCard.buyVIP2, hud.EventMenu.RookieButtonClicked, hud.EventMenu.ChariotButtonClicked,
			hud.oneGiftMenu.OneGiftBuy,
		};
		foreach (Action tap in taps)
		{
			Buy(tap);
			// After each answer the purchase has ended and the veil is hidden, so the next Buy
			// starts from rest.
			Assert.False(IAPAgent.IsPurchaseHappening() || hud.looneyToonsParent.transform.Find("IAPblack").gameObject.activeSelf);
		}
		// One unpaid answer per tap, and no success.
		Assert.Equal((7, 0), (Count(PlayerPrefsKeys.PayFailCount), Count(PlayerPrefsKeys.PaySucCount)));
		// Nothing credited: no medals, neither VIP card, build speed factor still 1 and the gift
		// not bought.
		Assert.Equal((0, false, false, 1f, false), (g.user.medals, g.user.avalableVip(), g.user.avalableVipMedal(), g.user.BuildSpeedUp, g.user.isBuyOneGift));
	}

	[Fact]
	public void APaidPurchaseIsCreditedOnlyWhenTheServerValidatesIt()
	{
		EngineHost.BillingPays = true;
		Buy(() => hud.shopSubMenu.ProductButtonClicked(Product("Medal2")));
		// Billing has succeeded, yet the medals are still 0 and the purchase stays open until the
		// server answers.
		Assert.Equal((1, 0, true), (Count(PlayerPrefsKeys.PaySucCount), g.user.medals, IAPAgent.IsPurchaseHappening()));
		// The game server stand-in's refusals: no credit; the Google Play one ends the purchase.
		FromServer("InAppPurchaseAndroid", new InAppPurchaseAndroid("Medal2", "{}", "", DateTime.Now, false, 0) { reason = -1 });
		// Reason -1 with success unset leaves the purchase open.
		Assert.True(IAPAgent.IsPurchaseHappening());
		FromServer("GooglePlayPurchase", new InAppPurchaseMessageGooglePlay("Medal2", "{}", "", DateTime.Now, false));
		Assert.Equal((0, false), (g.user.medals, IAPAgent.IsPurchaseHappening()));
		Buy(() => hud.shopSubMenu.ProductButtonClicked(Product("Medal2")));
		// A second paid buy, now validated with success set: Medal2 credits 300 medals and the
		// purchase closes.
		FromServer("InAppPurchaseAndroid", Validated("Medal2", "{}", 9999));
		Assert.Equal((300, false), (g.user.medals, IAPAgent.IsPurchaseHappening()));
	}

	[Fact]
	public void StoredPayIdsAreSentAgainAndCreditedOnce()
	{
		PaySDK.addPayID("1082", "0", "o1", "1", "1", "1", "Medal1", "False", "");
		// A second entry under order id o1 does not replace the first: o1 still holds Medal1
		// below.
		PaySDK.addPayID("1082", "0", "o1", "1", "1", "1", "Medal6", "False", "");
		PaySDK.addPayID("1082", "0", "old", "1", "1", "1", "Medal6", "False", "");
		Hashtable payList = (Hashtable)JsonParser.jsonDecode(PlayerPrefs.GetString("PayList"));
		Hashtable old = (Hashtable)JsonParser.jsonDecode((string)payList["old"]);
		// Moves the entry's time back by 172801 seconds, 48 hours and one second, so the resend
		// passes it over.
		old["time"] = (Convert.ToInt64(old["time"]) - 172801).ToString();
		payList["old"] = JsonParser.jsonEncode(old);
		// Written back so startPayVerificationTimer reads the aged entry.
		PlayerPrefs.SetString("PayList", JsonParser.jsonEncode(payList));
		string o1 = (string)payList["o1"];
		Assert.Contains("Medal1", o1);
		// The queue length before the timer, so only what the resend queues is examined.
		int sent = NetClient.containerNames.Count;
		hud.startPayVerificationTimer();
		Run();
		// Only the receipt younger than 48 hours goes to the server again.
		List<string> names = NetClient.containerNames.GetRange(sent, NetClient.containerNames.Count - sent);
		Assert.Single(names.FindAll(n => n == "InAppPurchaseAndroid"));
		// containerDatas runs parallel to containerNames, so the same index gives that message's
		// bytes.
		byte[] resent = (byte[])NetClient.containerDatas[sent + names.IndexOf("InAppPurchaseAndroid")];
		Assert.Equal(o1, Serializer.Deserialize<InAppPurchaseAndroid>(new MemoryStream(resent)).purchaseData);
		// The same receipt is validated twice, with reasons 1 and 2: it is credited once, for 60
		// medals, and o1 leaves PayList.
		FromServer("InAppPurchaseAndroid", Validated("Medal1", o1, 1));
		FromServer("InAppPurchaseAndroid", Validated("Medal1", o1, 2));
		Run();
		Assert.Equal(60, g.user.medals);
		Assert.False(((Hashtable)JsonParser.jsonDecode(PlayerPrefs.GetString("PayList"))).ContainsKey("o1"));
		// Reason 2 of a receipt not yet taken credits it; reason 3 only drops it.
		FromServer("InAppPurchaseAndroid", Validated("Medal2", "{\"orderId\":\"x\"}", 2));
		FromServer("InAppPurchaseAndroid", Validated("Medal6", (string)payList["old"], 3));
		Run();
		// 60 plus Medal2's 300; the old receipt is dropped without credit, so PayList is empty.
		Assert.Equal(360, g.user.medals);
		Assert.Empty((Hashtable)JsonParser.jsonDecode(PlayerPrefs.GetString("PayList")));
	}
}
