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
			messagesLabel.text += shown[i].name + ": " + shown[i].message + "\n";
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
}
