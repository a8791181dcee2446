/// <summary>
/// The players' top list from the server, and the player's own place in it.
/// </summary>
public class TopListSubMenu : SubMenuBase
{
	public UILabel topListLabel;

	public UILabel myPositionLabel;

	/// <summary>
	/// The arrays last drawn. Update compares them by reference with ServerGUIBridge's arrays to
	/// notice that a new answer has arrived.
	/// </summary>
	private TopListItem[] shownList;

	private AllianceListMessage shownAlliances;

	private bool allianceTab;

	public void PlayersTabClicked()
	{
		allianceTab = false;
		PopulateSubMenu();
	}

	public void AlliancesTabClicked()
	{
		allianceTab = true;
		PopulateSubMenu();
	}

	protected override void PopulateSubMenu()
	{
		// Without the network nothing is requested, and ShowList draws whatever ServerGUIBridge
		// already holds.
		if (GVar.Instance.loadFromNet && allianceTab)
		{
			NetClient.SendCommand("RequestAllianceTopList");
		}
		else if (GVar.Instance.loadFromNet)
		{
			// An empty localization id asks for the global list.
			NetClient.RequestPlayerTopList(string.Empty);
		}
		// Draws at once with the lists on hand, which may be an earlier answer. Update redraws
		// when the reply replaces them.
		ShowList();
	}

	// The server's answer comes after the menu opened.
	private void Update()
	{
		// Runs only while the panel is active.
		if (targetParent.activeSelf && (shownList != ServerGUIBridge.topList || shownAlliances != ServerGUIBridge.allianceListMessage))
		{
			ShowList();
		}
	}

	private void ShowList()
	{
		shownList = ServerGUIBridge.topList;
		// Both references are saved whichever tab is drawn, so Update does not redraw every frame
		// over the list that is off screen.
		AllianceListMessage alliances = shownAlliances = ServerGUIBridge.allianceListMessage;
		topListLabel.text = string.Empty;
		if (allianceTab)
		{
			// A missing message or names array gives an empty list. Ranks are read at the same
			// index as names.
			for (int i = 0; alliances != null && alliances.names != null && i < alliances.names.Length; i++)
			{
				topListLabel.text += (i + 1) + ". " + alliances.names[i] + "  " + StringHelper.GetSpaceToResourceAmount(alliances.battleRanks[i]) + "\n";
			}
			myPositionLabel.text = string.Empty;
			return;
		}
		if (ServerGUIBridge.topList != null)
		{
			for (int i = 0; i < ServerGUIBridge.topList.Length; i++)
			{
				topListLabel.text += (i + 1) + ". " + ServerGUIBridge.topList[i].name + "  " + StringHelper.GetSpaceToResourceAmount(ServerGUIBridge.topList[i].battleRank) + "\n";
			}
		}
		// Zero or below leaves the label empty. A position of 12 shows "12".
		myPositionLabel.text = ServerGUIBridge.myPosition > 0 ? ServerGUIBridge.myPosition.ToString() : string.Empty;
	}

	public void HandleAndroidBackButton()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
