/*
 * Keeps the server's latest messages in static fields and raises static events. Each Call method
 * runs its event's handlers synchronously on the calling thread, through Call, which does nothing
 * when an event has no listeners. Setting newsMessage stores the value and then raises
 * NewsItemsReceived. The plain flags and values have no event, so readers find changes by checking
 * the fields.
 */
using System;

/// <summary>
/// Carries what the server says to the HUD. NetClient stores each message here from its read
/// thread and calls the matching Call method; the HUD reads the fields and its listeners only set
/// flags that its Update acts on. A submenu may listen to the events as well.
/// </summary>
public static class ServerGUIBridge
{
	public static UserInfo playerAndAllianceInfo;
	public static UserInfo enemyOrVisitPlayerInfo;
	public static GetAllianceData allianceData;
	public static AllianceUsersUpdate7 allianceUsers;
	public static AllianceListMessage allianceListMessage;
	/// <summary>
	/// Two lists of the same message type in separate fields, so a search result does not overwrite
	/// the joinable list. Each one has its own event.
	/// </summary>
	public static AllianceListMessage searchAllianceListMessage;
	public static AllianceBoardMessageItem[] allianceBoardMessages;
	public static string allianceBoardTopic;
	/// <summary>
	/// No event goes with this flag; a reader finds it by checking the field.
	/// </summary>
	public static bool allianceJoinFailedBecauseAllianceInWar;
	
	public static TopListItem[] topList;
	public static int myPosition;
	
	/// <summary>
	/// Three separate GetWarInfo slots, so a start or end notice is not overwritten by later war
	/// info. WarInfoReceived, WarStarted and WarEnded are raised by separate Call methods.
	/// </summary>
	public static GetWarInfo warInfo;
	public static GetWarInfo warStartedInfo;
	public static GetWarInfo warEndedInfo;
	public static bool showWarMasterPopup;
	
	public static AnnouncementsMessage announcementsMessage;
	/// <summary>
	/// Backing field of newsMessage. In this class it is written only by that setter, so every
	/// write raises the event.
	/// </summary>
	private static AnnouncementsMessage news;
	
	/// <summary>
	/// Setting it tells the news listeners that news arrived.
	/// </summary>
	public static AnnouncementsMessage newsMessage
	{
		get { return news; }
		// Stores first and then raises, so a handler reading newsMessage sees the new value.
		// Setting null raises the event too.
		set { news = value; Call(NewsItemsReceived); }
	}
	/// <summary>
	/// Unlike newsMessage, a plain field: writing it raises no event.
	/// </summary>
	public static AnnouncementsMessage newsAnnouncements;
	
	public static FriendsData friendsData;
	/// <summary>
	/// A flag and the two ids that go with it. None of them raises an event.
	/// </summary>
	public static bool differentGameCenterGameFound;
	public static long differentGameCenterGameUserId;
	public static long differentGameCenterGameAdditionalId;
	
	public static DonateTroopsAction troopDonationData;
	/// <summary>
	/// Separate success and failure flags with no event, so a reader checks both.
	/// </summary>
	public static bool donateSucceeded;
	public static bool donationFailed;
	public static byte donateUnitSlot;
	
	public static GeneratedDestroyablesMessage newDestroyablesMessage;
	public static bool showDiscountPopup;
	public static bool maintenanceTriggered;
	public static DateTime maintenanceTime;
	
	/// <summary>
	/// These are public field-like events, so outside code can also subscribe with += directly. Add
	/// and Remove wrappers below exist only for the first six.
	/// </summary>
	public static event EventHandler PlayerAndAllianceInfoReceived;
	public static event EventHandler PlayerAllianceDataReceived;
	public static event EventHandler WarStarted;
	public static event EventHandler WarEnded;
	public static event EventHandler DailyMissionsReceived;
	public static event EventHandler NewsItemsReceived;
	public static event EventHandler PlayerAllianceChanged;
	public static event EventHandler JoinableAllianceListUpdated;
	public static event EventHandler SearchAllianceListUpdated;
	public static event EventHandler AlliancesTopListUpdated;
	public static event EventHandler AllianceListPlayersUpdated;
	public static event EventHandler BoardMessagesReceived;
	public static event EventHandler PlayersTopListUpdated;
	public static event EventHandler PlayerRankReceived;
	public static event EventHandler WarInfoReceived;
	public static event EventHandler FriendsListReceived;
	
	/// <summary>
	/// Each wrapper adds or removes one handler. Adding the same handler twice makes it run twice
	/// per Call. Removing one that was never added leaves the event unchanged.
	/// </summary>
	public static void AddListenerToPlayerAndAllianceInfoReceived(EventHandler handler) { PlayerAndAllianceInfoReceived += handler; }
	public static void RemoveListenerFromPlayerAndAllianceInfoReceived(EventHandler handler) { PlayerAndAllianceInfoReceived -= handler; }
	public static void AddListenerToPlayerAllianceDataReceived(EventHandler handler) { PlayerAllianceDataReceived += handler; }
	public static void RemoveListenerFromPlayerAllianceDataReceived(EventHandler handler) { PlayerAllianceDataReceived -= handler; }
	public static void AddListenerToWarStarted(EventHandler handler) { WarStarted += handler; }
	public static void RemoveListenerFromWarStarted(EventHandler handler) { WarStarted -= handler; }
	public static void AddListenerToWarEnded(EventHandler handler) { WarEnded += handler; }
	public static void RemoveListenerFromWarEnded(EventHandler handler) { WarEnded -= handler; }
	public static void AddListenerToDailyMissionsReceived(EventHandler handler) { DailyMissionsReceived += handler; }
	public static void RemoveListenerFromDailyMissionsReceived(EventHandler handler) { DailyMissionsReceived -= handler; }
	public static void AddListenerToNewsItemsReceived(EventHandler handler) { NewsItemsReceived += handler; }
	public static void RemoveListenerFromNewsItemsReceived(EventHandler handler) { NewsItemsReceived -= handler; }
	
	/// <summary>
	/// There is no Call method for NewsItemsReceived; only the newsMessage setter raises it.
	/// </summary>
	public static void CallPlayerAndAllianceInfoReceived() { Call(PlayerAndAllianceInfoReceived); }
	/// <summary>
	/// Raises PlayerAllianceDataReceived; no event named Updated exists.
	/// </summary>
	public static void CallPlayerAllianceDataUpdated() { Call(PlayerAllianceDataReceived); }
	public static void CallWarStarted() { Call(WarStarted); }
	public static void CallWarEnded() { Call(WarEnded); }
	public static void CallDailyMissionsReceived() { Call(DailyMissionsReceived); }
	public static void CallPlayerAllianceChanged() { Call(PlayerAllianceChanged); }
	public static void CallJoinableAllianceListUpdated() { Call(JoinableAllianceListUpdated); }
	public static void CallSearchAllianceListUpdated() { Call(SearchAllianceListUpdated); }
	public static void CallAlliancesTopListUpdated() { Call(AlliancesTopListUpdated); }
	public static void CallAllianceListPlayersUpdated() { Call(AllianceListPlayersUpdated); }
	public static void CallBoardMessagesReceived() { Call(BoardMessagesReceived); }
	public static void CallPlayersTopListUpdated() { Call(PlayersTopListUpdated); }
	public static void CallPlayerRankReceived() { Call(PlayerRankReceived); }
	public static void CallWarInfoReceived() { Call(WarInfoReceived); }
	public static void CallFriendsListReceived() { Call(FriendsListReceived); }
	
	/// <summary>
	/// The delegate arrives as a parameter, so the null check and the call use the same snapshot
	/// even if a handler is removed in between. An exception in one handler skips the later
	/// handlers and reaches the caller.
	/// </summary>
	private static void Call(EventHandler handlers)
	{
		if (handlers != null)
			handlers();
	}
}
