using System.Collections.Generic;

/// <summary>
/// The chat window over the HUD: the global chat, or the alliance chat.
/// </summary>
public class ChatSubMenu : SubMenuBase
{
	/// <summary>
	/// The alliance messages the window lists; leaving the alliance clears them.
	/// </summary>
	public static List<AllianceChatMessageItem> allianceChatMessageContents = new List<AllianceChatMessageItem>();

	public UILabel messagesLabel;

	public UIInput chatInput;

	/// <summary>
	/// How many of the latest messages the window lists.
	/// </summary>
	public int maxShownMessages = 20;

	private List<ChatMessage> globalChatMessageContents = new List<ChatMessage>();

	private bool isAllianceMode;

	public void setChatMenuMode(bool isAlliance)
	{
		isAllianceMode = isAlliance;
		if (parentScript.chatMenuVisible)
		{
			PopulateSubMenu();
		}
	}

	protected override void PopulateSubMenu()
	{
		if (isAllianceMode && GVar.Instance.loadFromNet && GVar.Instance.user.allianceId > 0)
		{
			NetClient.RequestAllianceChatMessages(GVar.Instance.user.allianceId);
		}
		ShowMessages();
	}

	private List<AllianceChatMessageItem> shownAllianceList;

	// The lines that come while the window is open join it.
	private void Update()
	{
		lock (NetClient.netClientLock)
		{
			// The donated units leave their slot once the server has passed them on.
			if (ServerGUIBridge.donateSucceeded)
			{
				ServerGUIBridge.donateSucceeded = false;
				UnitSlot given = GVar.Instance.playerBase.unitSlots[ServerGUIBridge.donateUnitSlot];
				GVar.Instance.playerBase.baseUnits.RemoveAll(unit => given.ids.Contains(unit.id));
				GVar.Instance.playerBase.unitSlots[ServerGUIBridge.donateUnitSlot] = new UnitSlot();
			}
			if (targetParent.activeSelf && (isAllianceMode ? shownAllianceList != NetClient.allianceChatMessagesList : NetClient.newChatMessages.Count > 0))
			{
				ShowMessages();
			}
		}
	}

	private void ShowMessages()
	{
		List<ChatMessage> shown;
		if (isAllianceMode)
		{
			allianceChatMessageContents = new List<AllianceChatMessageItem>(shownAllianceList = NetClient.allianceChatMessagesList);
			shown = allianceChatMessageContents.ConvertAll(item => item.message);
		}
		else
		{
			// The messages that came since the window was last open join the list, and the badge clears.
			globalChatMessageContents.AddRange(NetClient.newChatMessages);
			NetClient.newChatMessages.Clear();
			parentScript.SetChatBadgeNumber(0);
			shown = globalChatMessageContents;
		}
		messagesLabel.text = string.Empty;
		for (int i = System.Math.Max(0, shown.Count - maxShownMessages); i < shown.Count; i++)
		{
			// A member's request for units gets its number, for the donate button; a donated one the donor's name.
			if (isAllianceMode && shown[i].specialMessageType == 1)
			{
				messagesLabel.text += shown[i].name + TextManager.GetText("WHITESPACE_HAS_REQUESTED_UNITS") + "  (" + (i + 1) + ")\n";
			}
			else if (isAllianceMode && shown[i].specialMessageType == 3)
			{
				messagesLabel.text += shown[i].name + TextManager.GetText("WHITESPACE_HAS_REQUESTED_UNITS") + string.Format(TextManager.GetText("DONATE_RECEIVED_CHAT_INFO"), shown[i].message) + "\n";
			}
			else
			{
				messagesLabel.text += shown[i].name + ": " + shown[i].message + "\n";
			}
		}
	}

	/// <summary>
	/// The send button: the typed line goes to the alliance in alliance mode, else to every player.
	/// </summary>
	public void SendChatButtonClicked()
	{
		string line = chatInput.value.Trim();
		if (line.Length == 0 || !GVar.Instance.loadFromNet || (isAllianceMode && GVar.Instance.user.allianceId <= 0))
		{
			return;
		}
		if (isAllianceMode)
		{
			NetClient.SendAllianceChatMessage(line);
		}
		else
		{
			NetClient.SendChatMessage(line);
		}
		chatInput.value = string.Empty;
	}

	/// <summary>
	/// The alliance chat's request button: the server tells the members, and a donated unit comes
	/// into the request slot. One request at a time.
	/// </summary>
	public void RequestUnitsButtonClicked()
	{
		global::Base.RequestUnitSlot request = GVar.Instance.playerBase.requestUnitSlot;
		if (GVar.Instance.loadFromNet && GVar.Instance.user.allianceId > 0 && request.requestState == global::Base.RequestUnitSlot.RequestState.NotRequested)
		{
			request.SetRequestState(global::Base.RequestUnitSlot.RequestState.Requested);
			NetClient.SendCommand("RequestUnits");
		}
	}

	/// <summary>
	/// The donate button of the request with that number: the units of the first trained slot go
	/// to the member who asked.
	/// </summary>
	public void DonateUnitsButtonClicked(int number)
	{
		if (!isAllianceMode || number < 1 || number > allianceChatMessageContents.Count)
		{
			return;
		}
		ChatMessage request = allianceChatMessageContents[number - 1].message;
		if (request.specialMessageType != 1 || request.id == GVar.Instance.user.userID)
		{
			return;
		}
		int slot = GVar.Instance.playerBase.unitSlots.FindIndex(s => !s.IsEmpty() && s.isTrained);
		if (slot < 0)
		{
			parentScript.ShowRedNotificationText(TextManager.GetText("NO_TRAINED_UNITS_TO_DONATE"), typeof(ChatSubMenu).ToString());
			return;
		}
		NetClient.donatedTroopValue = GVar.Instance.playerBase.unitSlots[slot].ids.Count;
		NetClient.SendDonateTroopsCommand((byte)slot, GVar.Instance.playerBase.unitSlots[slot].unitType, GVar.Instance.user.userID, request.id);
	}
}
