/// <summary>
/// The player's own alliance, or the hint to join one.
/// </summary>
public class AllianceSubMenu : SubMenuBase
{
	public UILabel nameLabel;

	public UILabel membersLabel;

	/// <summary>
	/// The HUD button asks the server for fresh data: the player's alliance, or the alliances to join.
	/// </summary>
	public void OpenedFromHudButton()
	{
		if (!GVar.Instance.loadFromNet)
		{
			return;
		}
		if (GVar.Instance.user.allianceId > 0)
		{
			NetClient.SendGetAllianceData(GVar.Instance.user.allianceId);
		}
		else
		{
			NetClient.SendRequestAlliancesList();
		}
	}

	protected override void PopulateSubMenu()
	{
		bool inAlliance = GVar.Instance.user.allianceId > 0;
		nameLabel.text = inAlliance ? GVar.Instance.user.allianceName : TextManager.GetText("HINT_ALLIANCE_NOJOIN");
		membersLabel.text = inAlliance ? GVar.Instance.user.allianceMemberCount.ToString() : string.Empty;
	}

	public void CloseAlliance()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
