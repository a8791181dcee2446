using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using ProtoBuf;
using UnityEngine;
using Xunit;

// NetClient's jobs against the game server stand-in on loopback, the program's start (GameLoader)
// driving the frames.
[Collection("Engine")]
public class NetClientTests : IDisposable
{
	/// <summary>
	/// The real PlayerPrefs path is kept so Dispose can restore it; the saves made during a test go
	/// to a temporary file instead.
	/// </summary>
	readonly string prefsPath = EngineHost.PlayerPrefsPath, tempPrefs = Path.GetTempFileName();
	readonly GVar g = GVar.Instance;
	readonly GameServer server;
	/// <summary>
	/// Set only by ConnectToBareServer; Dispose stops it when it was used.
	/// </summary>
	TcpListener bare;

	public NetClientTests()
	{
		EngineHost.PlayerPrefsPath = tempPrefs;
		EngineHost.Reset();
		Clean();
		// Port 0 lets the OS choose a free port, which is then read back through server.Port.
		server = GameServer.Start(0);
		DialPort(server.Port);
		// A short sync interval makes receipts and syncs arrive within a few frames, so the waits
		// in Until end quickly.
		server.SyncInterval = TimeSpan.FromMilliseconds(50);
	}

	public void Dispose()
	{
		server.Stop();
		bare?.Stop();
		// Puts NetClient's own port back for whatever runs next in the same process.
		DialPort(10001);
		Clean();
		EngineHost.PlayerPrefsPath = prefsPath;
		File.Delete(tempPrefs);
	}

	// What the tests read or the server's answers set, cleared before and after.
	void Clean()
	{
		NetClient.Reset();
		// Both the waiting lists and their backups are cleared, so no order number from an earlier
		// test can be resent.
		foreach (System.Collections.IList list in new System.Collections.IList[] { NetClient.containerNames, NetClient.containerDatas,
			NetClient.containerOrderNumbers, NetClient.backupContainerNames, NetClient.backupContainerDatas, NetClient.backupContainerOrderNumbers, NetClient.newChatMessages })
			list.Clear();
		NetClient.currentOrderNumber = 0;
		NetClient.returnReceipts = null;
		NetClient.reconnectTimer = 0;
		NetClient.troopDonateReceived = NetClient.outOfSyncMessageReceived = ServerGUIBridge.donateSucceeded = ServerGUIBridge.maintenanceTriggered = false;
		ServerGUIBridge.allianceListMessage = null;
		ServerGUIBridge.allianceUsers = null;
		ServerGUIBridge.allianceData = null;
		ServerGUIBridge.topList = null;
		ServerGUIBridge.myPosition = 0;
		ServerGUIBridge.warInfo = null;
		g.user = new User();
		g.playerBase = null;
		g.playerMap = new PlayerMap();
		g.userId = g.additionalId = 0;
		g.timestamp = DateTime.MinValue;
		g.isPlaying = g.loadFromNet = g.netLoaded = g.ownBaseLoadedFromNet = g.tooLongInactive = g.syncErrorLogOut = g.personalBreakJustActivated = g.requestStopSyncingToServer = false;
	}

	// NetClient dials its own port, 10001; the tests give it a free one, as other test runs may hold 10001.
	static void DialPort(int port)
	{
		// The field is static, so the target passed to SetValue is null.
		typeof(NetClient).GetField("port", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, port);
	}

	// Runs frames until the condition holds, for at most 10 seconds. NetClient handles a whole frame
	// from the server under its lock, so a condition met under it sees all the frame did.
	static void Until(Func<bool> done)
	{
		DateTime end = DateTime.UtcNow.AddSeconds(10);
		while (!Locked(done))
		{
			// A failing assert ends the loop by throwing, so a condition that never holds fails
			// the test after about 10 s instead of hanging.
			Assert.True(DateTime.UtcNow < end, "no answer in time");
			EngineHost.Step(1f / 30f);
			// The pause gives the socket threads time to deliver a frame between engine steps.
			Thread.Sleep(5);
		}
	}

	static bool Locked(Func<bool> done)
	{
		lock (NetClient.netClientLock)
			return done();
	}

	void LogIn()
	{
		// The disabled InGameGUIController exists before GameLoader is added; LogIn then steps
		// frames until the loader sets g.isPlaying.
		new GameObject("InGameGUIController").AddComponent<InGameGUIController>().enabled = false;
		new GameObject("GameLoader").AddComponent<GameLoader>();
		Until(() => g.isPlaying);
	}

	[Fact]
	public void LoginLoadsTheStoredSaveAndSetsTheIdsAndTheClock()
	{
		g.user = new User { name = "Ann", coins = 1234 };
		g.playerBase = new PlayerBase();
		g.saveSystem.Save();
		// The server registers Ann with the save that was just written to slot 1, decoded from
		// base64, and returns her two ids.
		var (id, additionalId) = server.AddPlayer("Ann", Convert.FromBase64String(PlayerPrefs.GetString("SaveSlot1")));
		PlayerPrefs.SetString(PlayerPrefsKeys.userId, id.ToString());
		PlayerPrefs.SetString(PlayerPrefsKeys.additionalId, additionalId.ToString());
		// The user and base are cleared after saving, so the asserts below can only pass with what
		// the login loaded from the server.
		g.user = new User();
		g.playerBase = null;

		LogIn();

		Assert.True(g.netLoaded);
		Assert.Equal((id, id, additionalId), (g.userId, g.user.userID, g.additionalId));
		Assert.Equal(("Ann", 1234), (g.user.name, g.user.coins));
		Assert.NotNull(g.playerBase);
		// The client clock is set from the login and lies within 5 s of the test's own UTC time.
		Assert.InRange((g.timestamp - DateTime.UtcNow).TotalSeconds, -5, 5);
	}

	[Fact]
	public void TheDaysMissionsComeFromTheServerWithTheLogin()
	{
		LogIn();
		Until(() => g.user.currentDailyMissionTasks.Count == 3);
		// Three tasks of three distinct, defined types, none of them WinBattles, are needed for
		// the count to reach 3.
		Assert.Equal(3, g.user.currentDailyMissionTasks.Select(t => t.type).Distinct().Count(t => Enum.IsDefined(t) && t != DailyMissionType.WinBattles));
		Assert.Equal(DailyMissionsState.MissionsGenerated, g.user.currentDailyMissionState);
	}

	[Fact]
	public void QueuedActionsGoOutNumberedWithOneSyncAndTheirReceiptsDropTheBackups()
	{
		LogIn();
		int first;
		// Holding the lock keeps NetClient from sending between the two calls and the check, so
		// the last two queued numbers are still visible; with first = 5 they are 5 and 6.
		lock (NetClient.netClientLock)
		{
			first = NetClient.currentOrderNumber;
			NetClient.SendCommand("EndTutorial");
			NetClient.SendBuildingCommand(1, BuildingBase.BuildingActions.Harvest);
			Assert.Equal(new[] { first, first + 1 }, NetClient.containerOrderNumbers.Skip(NetClient.containerOrderNumbers.Count - 2));
		}
		// A backup is dropped only when its receipt comes back, so this waits until both commands
		// are confirmed; exactly one backup named sync then remains.
		Until(() => !NetClient.backupContainerOrderNumbers.Any(n => n <= first + 1));
		Assert.Single(NetClient.backupContainerNames, n => n == "sync");
	}

	[Fact]
	public void TheServersConsoleLinesCorrectTheCoinsKickOutAnnounceMaintenanceAndTheNews()
	{
		LogIn();
		server.ConsoleLine("correction " + g.userId + " coins 500");
		server.ConsoleLine("maintenance 30");
		server.ConsoleLine("kickout " + g.userId);
		server.ConsoleLine("announce News|Read me");
		// The news request goes out with the console lines, so one wait covers the kickout
		// (tooLongInactive) and the news.
		NetClient.sendUpdataNews();
		Until(() => g.tooLongInactive && ServerGUIBridge.newsMessage?.mainTopics?.Length == 1);
		Assert.Equal(500, g.user.coins);
		Assert.True(ServerGUIBridge.maintenanceTriggered);
		// A maintenance of 30 minutes leaves between 29 and 30 minutes by the time this runs.
		Assert.InRange((ServerGUIBridge.maintenanceTime - DateTime.UtcNow).TotalMinutes, 29, 30);
		Assert.Equal("Read me", ServerGUIBridge.newsMessage.mainContents[0]);
		// The kickout also leaves the client disconnected.
		Assert.False(NetClient.IsConnected());
	}

	[Fact]
	public void ChatComesBackToEveryoneAndAllianceChatToTheMembers()
	{
		LogIn();
		g.user.name = "Ann";
		// The alliance is created first so the public chat line comes back carrying the name Owls.
		NetClient.SendRequestCreateAlliance("Owls", 0, 0, 1, 2, "");
		Until(() => g.user.allianceId != 0);
		NetClient.SendChatMessage("hello all");
		NetClient.SendAllianceChatMessage("hello, owls");
		Until(() => NetClient.newChatMessages.Count > 0 && NetClient.allianceChatMessagesList.Count > 0);
		Assert.Equal(("Ann", "hello all", "Owls"), (NetClient.newChatMessages[0].name, NetClient.newChatMessages[0].message, NetClient.newChatMessages[0].allianceName));
		AllianceChatMessageItem item = NetClient.allianceChatMessagesList[0];
		Assert.Equal(("Ann", g.userId, "hello, owls"), (item.message.name, item.message.id, item.message.message));
		Assert.InRange((item.time - DateTime.UtcNow).TotalSeconds, -5, 1);
		Assert.Equal("hello, owls", ControllerHelper.inGameGUIController.QuickChatMessageAlliance.message);
	}

	[Fact]
	public void AlliancesAreListedJoinedLeftCreatedAndRead()
	{
		long bob = server.AddPlayer("Bob", null, "Bobs").userId;
		LogIn();
		NetClient.SendRequestAlliancesList();
		Until(() => ServerGUIBridge.allianceListMessage?.names?.Contains("Bobs") == true);
		// The ids and names arrays run in parallel, so Bobs' id sits at the same index as its
		// name.
		long bobs = ServerGUIBridge.allianceListMessage.ids[Array.IndexOf(ServerGUIBridge.allianceListMessage.names, "Bobs")];
		NetClient.SendRequestJoinAlliance(bobs);
		// Two members means Bob and this player.
		Until(() => g.user.allianceMemberCount == 2);
		Assert.Equal((bobs, "Bobs"), (g.user.allianceId, g.user.allianceName));
		NetClient.SendRequestAllianceUserList(bobs);
		Until(() => ServerGUIBridge.allianceUsers?.ids?.Length == 2);
		Assert.Contains(bob, ServerGUIBridge.allianceUsers.ids);
		NetClient.SendRequestLeaveFromAlliance();
		Until(() => g.user.allianceId == 0);
		// Leaving sets the name to the empty string, not to null.
		Assert.Equal("", g.user.allianceName);
		NetClient.SendRequestCreateAlliance("Owls", 1, 10, 3, 4, "night");
		Until(() => g.user.allianceName == "Owls");
		NetClient.SendRequestAlliancesList();
		Until(() => ServerGUIBridge.allianceListMessage.names.Contains("Owls"));
		Assert.Equal(ServerGUIBridge.allianceListMessage.ids[Array.IndexOf(ServerGUIBridge.allianceListMessage.names, "Owls")], g.user.allianceId);
		// The call above passed frame 3 and banner 4, and the new alliance has only its creator as
		// a member.
		Assert.Equal((1, 3, 4), (g.user.allianceMemberCount, g.user.allianceFrameNumber, g.user.allianceBannerNumber));
		NetClient.SendGetAllianceData(bobs);
		Until(() => ServerGUIBridge.allianceData.name == "Bobs");
		Assert.Equal(1, ServerGUIBridge.allianceData.memberCount);
	}

	[Fact]
	public void TopListsHoldThePlayersWithOwnRankAndTheAlliances()
	{
		server.AddPlayer("Bob", null, "Bobs");
		LogIn();
		NetClient.RequestPlayerTopList(string.Empty);
		NetClient.SendCommand("RequestAllianceTopList");
		Until(() => ServerGUIBridge.myPosition > 0 && ServerGUIBridge.allianceListMessage != null);
		// Bob is ranked before this player, whose own rank comes back as 2.
		Assert.Equal(new[] { "Bob", "Player2" }, ServerGUIBridge.topList.Select(t => t.name));
		Assert.Equal("Bobs", ServerGUIBridge.topList[0].allianceName);
		Assert.Equal(2, ServerGUIBridge.myPosition);
		Assert.Equal(new[] { "Bobs" }, ServerGUIBridge.allianceListMessage.names);
	}

	[Fact]
	public void WarInfoAndTheWarsStartAndEndReachTheUser()
	{
		LogIn();
		// The war id is set to -1 beforehand so that the wait on the WarStarted broadcast can only
		// end once that broadcast has set it.
		g.user.allianceWarId = -1;
		NetClient.SendGetWarInfoCommand(7);
		Until(() => ServerGUIBridge.warInfo != null);
		Assert.Equal(7, ServerGUIBridge.warInfo.warId);
		Assert.Equal(ServerGUIBridge.warInfo.currentWarEndTime, g.user.currentWarEndTime);
		DateTime end = new DateTime(2030, 5, 6, 0, 0, 0, DateTimeKind.Utc);
		server.SendToAll("WarStarted", new GetWarInfo(8) { league = 2, currentWarEndTime = end });
		Until(() => g.user.allianceWarId == 8);
		Assert.Equal((2, end), (g.user.currentWarLeague, g.user.currentWarEndTime));
		server.SendToAll("WarEnded", new GetWarInfo(8) { nextWarStartTime = end });
		Until(() => g.user.allianceWarId == -1);
		// After the end, the previous war id keeps 8 and the league is back at -1.
		Assert.Equal((8, -1, end), (g.user.previousAllianceWarId, g.user.currentWarLeague, g.user.nextWarStartTime));
		Assert.Equal(8, ServerGUIBridge.warEndedInfo.warId);
	}

	[Fact]
	public void DonatedTroopsArriveInTheRequestSlotAndTheDonorLearnsItWorked()
	{
		LogIn();
		NetClient.SendRequestCreateAlliance("Owls", 0, 0, 1, 1, "");
		NetClient.SendCommand("RequestUnits");
		// Waiting for an alliance chat item shows that the alliance exists and the unit request
		// has been posted there.
		Until(() => NetClient.allianceChatMessagesList.Count > 0);
		// The donor and the receiver are both this player, so one client sees both the donation's
		// success and its arrival.
		NetClient.SendDonateTroopsCommand(3, UnitBase.UnitType.Rifleman, g.userId, g.userId);
		Until(() => ServerGUIBridge.donateSucceeded && NetClient.troopDonateReceived);
		Assert.Equal(3, ServerGUIBridge.donateUnitSlot);
		Assert.Equal(Base.RequestUnitSlot.RequestState.RequestReceived, g.playerBase.requestUnitSlot.requestState);
		Assert.Equal(UnitBase.UnitType.Rifleman, g.playerBase.requestUnitSlot.unitType);
	}

	[Fact]
	public void AfterTheServerDropsTheConnectionTheClientReconnectsAndSendsWhatWaited()
	{
		LogIn();
		// Receipts have come once, so the connection was up and synced before it is dropped.
		Until(() => NetClient.returnReceipts != null);
		server.DropConnections();
		// The command sent next takes this number, which lets the wait track it through the
		// reconnect.
		int order = NetClient.currentOrderNumber;
		NetClient.SendCommand("EndTutorial");
		// No sync has come for 8 s (NetClient tries to reconnect after 7), also when a frame that came
		// before the drop is handled after it.
		Until(() =>
		{
			if (!NetClient.reconnecting && !NetClient.justReconnected)
				NetClient.lastSyncTime = DateTime.UtcNow.AddSeconds(-8);
			// The command counts as delivered once the reconnect is done and its number is in
			// neither the waiting list nor the backups.
			return NetClient.justReconnected && !NetClient.backupContainerOrderNumbers.Contains(order) && !NetClient.containerOrderNumbers.Contains(order);
		});
		Assert.False(NetClient.reconnecting);
	}

	// The example's scene logged in to the stand-in, in the Basic state with the tutorial over.
	InGameGUIController Screen()
	{
		PaySDK.Show_onStart_Event = 1;
		PaySDK.Show_onStart_VIP = false;
		g.achievementAgent = new AchievementAgent();
		InGameGUIController hud = Scene.Build();
		// The day's start has run (it lets the events menu pop up again); then nothing pops up over the HUD.
		Until(() => g.isPlaying && hud.GetCurrentState() == InGameGUIController.InGameGUIState.Basic && g.user.LastLoginDate.Date == g.timestamp.AddHours(8).Date);
		PaySDK.Show_onStart_Event = 1;
		hud.EndTutorialButtonClicked();
		return hud;
	}

	// The player joins the first alliance the alliance menu lists.
	void JoinFirstListed(InGameGUIController hud)
	{
		hud.OwnAllianceInfoClicked();
		// A line starting with "1. " shows that the list holds at least one alliance to join.
		Until(() => hud.allianceSubMenu.allianceListLabel.text.StartsWith("1. "));
		hud.allianceSubMenu.JoinAllianceButtonClicked(1);
		Until(() => g.user.allianceId > 0);
	}

	[Fact]
	public void TheChatWindowSendsTheTypedLineAndShowsItWhenTheServerPassesItOn()
	{
		InGameGUIController hud = Screen();
		hud.ChatButtonClicked();
		hud.chatSubMenu.chatInput.value = "hello all";
		hud.chatSubMenu.SendChatButtonClicked();
		Until(() => hud.chatSubMenu.messagesLabel.text.Contains("hello all"));
		// Sending clears the input field.
		Assert.Equal("", hud.chatSubMenu.chatInput.value);
	}

	[Fact]
	public void TheAllianceMenuJoinsALeaderlessPlayerLeavesAndCreatesAndTheHudFollows()
	{
		server.AddPlayer("Bob", null, "Bobs");
		InGameGUIController hud = Screen();
		JoinFirstListed(hud);
		Until(() => hud.allianceName.text == "Bobs" && g.user.allianceJoinBonusGot);
		hud.allianceSubMenu.LeaveAllianceButtonClicked();
		// With no alliance, the HUD shows the localized no-alliance hint in place of a name.
		Until(() => g.user.allianceId == 0 && hud.allianceName.text == TextManager.GetText("HINT_ALLIANCE_NOJOIN"));
		hud.allianceSubMenu.allianceNameInput.value = "Owls";
		hud.allianceSubMenu.CreateAllianceButtonClicked();
		Until(() => hud.allianceName.text == "Owls" && hud.allianceSubMenu.allianceListLabel.text.Contains("COMMANDER"));
	}

	[Fact]
	public void AMembersRequestForUnitsGetsTheDonorsTrainedSlotAndNeverAnEmptyOne()
	{
		server.AddPlayer("Bob", null, "Bobs");
		InGameGUIController hud = Screen();
		JoinFirstListed(hud);
		// Bob, on a connection of his own, asks his alliance for units.
		using TcpClient bob = new TcpClient("127.0.0.1", server.Port);
		MemoryStream load = new MemoryStream(), ask = new MemoryStream(), frame = new MemoryStream();
		Serializer.Serialize(load, new ProtoSaveFile("Bob", "", null, "", DateTime.UtcNow));
		Serializer.Serialize(ask, new Command("RequestUnits", 0, DateTime.UtcNow));
		Serializer.Serialize(frame, new Container(new[] { "load", "Command" }, new[] { load.ToArray(), ask.ToArray() }, new[] { 0, 1 }));
		Write(bob.GetStream(), (int)frame.Length, frame.ToArray());
		hud.ChatButtonClicked();
		hud.changeQuickChatMode();
		// The request appears in the chat with Bob's name, the localized request text and the
		// count "(1)".
		Until(() => hud.chatSubMenu.messagesLabel.text.Contains("Bob" + TextManager.GetText("WHITESPACE_HAS_REQUESTED_UNITS") + "  (1)"));
		hud.chatSubMenu.DonateUnitsButtonClicked(1);
		// A donation without any trained unit only raises the red chat notification.
		Assert.NotNull(hud.notificationParent.transform.Find("Label - RedChatSubMenu"));
		g.playerBase.unitSlots.Add(new UnitSlot());
		// One trained Rifleman is put into a new last slot; the second donation must take it from
		// that slot, which ends up empty.
		g.playerBase.addUnitSlot(g.playerBase.unitSlots.Count - 1, UnitBase.UnitType.Rifleman, 1, 0);
		hud.chatSubMenu.DonateUnitsButtonClicked(1);
		Until(() => g.playerBase.unitSlots[^1].IsEmpty() && hud.chatSubMenu.messagesLabel.text.Contains(string.Format(TextManager.GetText("DONATE_RECEIVED_CHAT_INFO"), g.user.name.Length > 0 ? g.user.name : "Player")));
		Assert.Empty(g.playerBase.baseUnits);
	}

	[Fact]
	public void TheTopListsAllianceTabListsTheAlliances()
	{
		server.AddPlayer("Bob", null, "Bobs");
		InGameGUIController hud = Screen();
		hud.TopListButtonClicked();
		hud.topListSubmenu.AlliancesTabClicked();
		// The label text is compared in full: rank, name, two spaces and score, one line per
		// alliance.
		Until(() => hud.topListSubmenu.topListLabel.text == "1. Bobs  0\n");
	}

	[Fact]
	public void AWarTypedOnTheServersConsoleShowsInTheWarMenu()
	{
		server.AddPlayer("Bob", null, "Bobs");
		server.AddPlayer("Cid", null, "Cids");
		InGameGUIController hud = Screen();
		JoinFirstListed(hud);
		// ConsoleLine returns the console's reply, and this war is numbered 1.
		Assert.Equal("war 1 started: Bobs against Cids", server.ConsoleLine("war Bobs Cids"));
		Until(() => g.user.allianceWarId == 1);
		hud.WarButtonClicked();
		Until(() => hud.allianceWarSubMenu.scoresLabel.text == "Bobs  0\nCids  0\n");
	}

	// For the rules: a bare server in the stand-in's place, writing the frames a test makes.
	NetworkStream ConnectToBareServer()
	{
		server.Stop();
		bare = new TcpListener(IPAddress.Loopback, 0);
		bare.Start();
		DialPort(((IPEndPoint)bare.LocalEndpoint).Port);
		Assert.True(NetClient.Connect(false));
		NetworkStream ns = bare.AcceptTcpClient().GetStream();
		// With a 2 s read timeout, a read that gets no answer throws instead of blocking the test.
		ns.ReadTimeout = 2000;
		return ns;
	}

	static void Write(NetworkStream ns, int length, byte[] payload)
	{
		// The length is given apart from the payload, so a test can send a length that does not
		// match what follows; BitConverter writes it in the machine's byte order.
		ns.Write(BitConverter.GetBytes(length).Concat(payload).ToArray());
	}

	static void Write(NetworkStream ns, string name, object message)
	{
		ns.Write(Frame(name, message));
	}

	/// <summary>
	/// Serializes the message by its runtime type, wraps it as the only entry of a Container
	/// numbered 0, and puts the Container's byte length in front.
	/// </summary>
	static byte[] Frame(string name, object message)
	{
		MemoryStream ms = new MemoryStream(), body = new MemoryStream();
		Serializer.NonGeneric.Serialize(body, message);
		Serializer.Serialize(ms, new Container(new[] { name }, new[] { body.ToArray() }, new[] { 0 }));
		return BitConverter.GetBytes((int)ms.Length).Concat(ms.ToArray()).ToArray();
	}

	// A frame is its length and the Container, and the next frame follows at once.
	static Container Read(NetworkStream ns)
	{
		int n = BitConverter.ToInt32(Bytes(ns, 4));
		return Serializer.Deserialize<Container>(new MemoryStream(Bytes(ns, n)));
	}

	static byte[] Bytes(NetworkStream ns, int n)
	{
		byte[] b = new byte[n];
		// ReadExactly blocks until all n bytes have arrived, or throws.
		ns.ReadExactly(b);
		return b;
	}

	static void Sync(NetworkStream ns, params int[] receipts)
	{
		// Only the receipts and the two times are filled in; all counts are 0.
		Write(ns, "sync", new SyncConnection(0, 0, 0, 0, 0, receipts, DateTime.UtcNow, DateTime.UtcNow));
	}

	[Theory]
	[InlineData(-1, false)]
	[InlineData(1048572, false)]
	[InlineData(1048571, true)]
	public void AFrameLongerThanTheReceiveBufferOrNegativeEndsTheReadingAndTheLongestFittingOneIsHandled(int length, bool handled)
	{
		NetworkStream ns = ConnectToBareServer();
		byte[] payload = new byte[8];
		// For a frame that should be handled, the inner array grows from length - 16 until the
		// serialized Container is exactly length bytes; the other cases send 8 zero bytes.
		for (int size = length - 16; handled && payload.Length < length; size++)
		{
			MemoryStream ms = new MemoryStream();
			Serializer.Serialize(ms, new Container(new[] { "x" }, new[] { new byte[size] }, new[] { 0 }));
			payload = ms.ToArray();
		}
		// Growing one byte at a time could step past the length, so the exact size is checked.
		Assert.True(!handled || payload.Length == length);
		// With the 4-byte prefix, 1048571 makes 1048575 bytes in all and 1048572 makes 1048576.
		Write(ns, length, payload);
		// A handled frame is answered with a frame that has no names; a refused one gets no
		// answer, and the read fails with IOException.
		if (handled)
			Assert.Empty(Read(ns).name ?? new string[0]);
		else
			Assert.Throws<IOException>(() => Read(ns));
	}

	// Each frame is handled once and answered once, whether its length comes in pieces or the next
	// frame comes in the same write.
	[Fact]
	public void EachFrameIsReadWholeAndAloneHoweverItArrives()
	{
		NetworkStream ns = ConnectToBareServer();
		byte[] a = Frame("UserList", new UserList { users = "a" }), b = Frame("UserList", new UserList { users = "b" }), c = Frame("UserList", new UserList { users = "c" });
		// The first write holds only half of the length prefix, and the pause lets the client see
		// it alone.
		ns.Write(a, 0, 2);
		Thread.Sleep(100);
		ns.Write(a, 2, a.Length - 2);
		Read(ns);
		// Each UserList frame sets g.debugAvailableEnemies, so the value shows which frame was
		// handled last.
		Assert.Equal(new[] { "a" }, g.debugAvailableEnemies);
		// Two frames in one write get two answers, and the later frame wins.
		ns.Write(b.Concat(c).ToArray());
		Read(ns);
		Read(ns);
		Assert.Equal(new[] { "c" }, g.debugAvailableEnemies);
	}

	static Container Batch(NetworkStream ns, string names, params int[] orders)
	{
		Container c = Read(ns);
		Assert.Equal(names, string.Join(" ", c.name));
		Assert.Equal(orders, c.orderNumber);
		return c;
	}

	[Fact]
	public void ReceiptsDropBackupsAndWhatIsUnconfirmedGoesAgainFirstInOrderWithOneSyncABatch()
	{
		// A base and the playing flag are set by hand, as no login runs against the bare server.
		g.playerBase = new PlayerBase();
		g.isPlaying = true;
		NetworkStream ns = ConnectToBareServer();
		NetClient.SendCommand("A");
		NetClient.SendCommand("B");
		Sync(ns);
		// A and B take 0 and 1, and the client's answer to the server's sync adds its own sync,
		// numbered 2.
		Batch(ns, "Command Command sync", 0, 1, 2);
		NetClient.SendCommand("C");
		Sync(ns, 1);
		// Receipt 1 drops only B; A and the old sync go again first, in their order, and C takes 3
		// after them.
		Batch(ns, "Command sync Command", 0, 2, 3);
		// NetClient writes the frame under its lock before it records the backups.
		lock (NetClient.netClientLock)
			Assert.Equal(new[] { 0, 2, 3 }, NetClient.backupContainerOrderNumbers);
		Sync(ns, 0, 2, 3);
		Container c = Batch(ns, "sync", 4);
		// With all three confirmed, the next batch holds only the new sync 4, which carries the
		// receipts 0, 2 and 3 back.
		Assert.Equal(new[] { 0, 2, 3 }, Serializer.Deserialize<SyncConnection>(new MemoryStream(c.data[0])).messageReceipts);
		lock (NetClient.netClientLock)
			Assert.Equal(new[] { 4 }, NetClient.backupContainerOrderNumbers);

		// ResetInUC drops what waits with its numbers; what comes after keeps its own.
		NetClient.SendCommand("D");
		NetClient.ResetInUC();
		Assert.True(NetClient.Connect(false));
		ns = bare.AcceptTcpClient().GetStream();
		ns.ReadTimeout = 2000;
		NetClient.SendCommand("E");
		Sync(ns, 4);
		// D took 5 and was dropped with the reset, so E gets 6 and the sync 7; number 5 is not
		// given out again.
		Batch(ns, "Command sync", 6, 7);
	}
}
