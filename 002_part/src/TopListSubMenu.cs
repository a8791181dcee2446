/// <summary>
/// The players' top list from the server, and the player's own place in it.
/// </summary>
public class TopListSubMenu : SubMenuBase
{
	public UILabel topListLabel;

	public UILabel myPositionLabel;

	protected override void PopulateSubMenu()
	{
		if (GVar.Instance.loadFromNet)
		{
			// An empty localization id asks for the global list.
			NetClient.RequestPlayerTopList(string.Empty);
		}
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
