/// <summary>
/// The players' top list from the server, and the player's own place in it.
/// </summary>
public class TopListSubMenu : SubMenuBase
{
	public UILabel topListLabel;

	public UILabel myPositionLabel;

	private TopListItem[] shownList;

	protected override void PopulateSubMenu()
	{
		if (GVar.Instance.loadFromNet)
		{
			// An empty localization id asks for the global list.
			NetClient.RequestPlayerTopList(string.Empty);
		}
		ShowList();
	}

	// The server's answer comes after the menu opened.
	private void Update()
	{
		if (targetParent.activeSelf && shownList != ServerGUIBridge.topList)
		{
			ShowList();
		}
	}

	private void ShowList()
	{
		shownList = ServerGUIBridge.topList;
		topListLabel.text = string.Empty;
		if (ServerGUIBridge.topList != null)
		{
			for (int i = 0; i < ServerGUIBridge.topList.Length; i++)
			{
				topListLabel.text += (i + 1) + ". " + ServerGUIBridge.topList[i].name + "  " + StringHelper.GetSpaceToResourceAmount(ServerGUIBridge.topList[i].battleRank) + "\n";
			}
		}
		myPositionLabel.text = ServerGUIBridge.myPosition > 0 ? ServerGUIBridge.myPosition.ToString() : string.Empty;
	}

	public void HandleAndroidBackButton()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
