/// <summary>
/// Shows another alliance, asked from the server by id.
/// </summary>
public class AllianceInfoSubMenu : SubMenuBase
{
	public UILabel nameLabel;

	public UILabel descriptionLabel;

	public UILabel membersLabel;

	public UILabel battleRankLabel;

	private long allianceIdToShow;

	public void SetAllianceIdToShow(long allianceId)
	{
		allianceIdToShow = allianceId;
		if (GVar.Instance.loadFromNet)
		{
			NetClient.SendGetAllianceData(allianceId);
		}
	}

	private GetAllianceData shownData;

	// The server's answer comes after the menu opened.
	private void Update()
	{
		if (targetParent.activeSelf && shownData != ServerGUIBridge.allianceData)
		{
			PopulateSubMenu();
		}
	}

	protected override void PopulateSubMenu()
	{
		// Until the server's answer for this alliance has come, the labels stay empty.
		GetAllianceData data = shownData = ServerGUIBridge.allianceData;
		bool known = data != null && data.allianceId == allianceIdToShow;
		nameLabel.text = known ? data.name : string.Empty;
		descriptionLabel.text = known ? data.description : string.Empty;
		membersLabel.text = known ? data.memberCount.ToString() : string.Empty;
		battleRankLabel.text = known ? StringHelper.GetSpaceToResourceAmount(data.battleRank) : string.Empty;
	}

	public void CloseAllianceInfo()
	{
		// Opened from a visited base, it goes back to that base's HUD.
		CloseTo(GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.VisitHq
			? InGameGUIController.InGameGUIState.VisitOtherBase : InGameGUIController.InGameGUIState.Basic);
	}
}
