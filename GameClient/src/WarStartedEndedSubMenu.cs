/// <summary>
/// Announces a war that started (its alliances) or ended (their scores and the player's reward).
/// Closing it consumes the news, so the HUD does not open it again.
/// </summary>
public class WarStartedEndedSubMenu : SubMenuBase
{
	public UILabel alliancesLabel;

	public UILabel rewardLabel;

	private bool warStarted;

	public void SetMode(bool started)
	{
		warStarted = started;
	}

	protected override void PopulateSubMenu()
	{
		GetWarInfo info = warStarted ? ServerGUIBridge.warStartedInfo : ServerGUIBridge.warEndedInfo;
		alliancesLabel.text = string.Empty;
		rewardLabel.text = string.Empty;
		if (info == null || info.allianceNames == null)
		{
			return;
		}
		for (int i = 0; i < info.allianceNames.Length; i++)
		{
			alliancesLabel.text += info.allianceNames[i]
				+ (warStarted || info.allianceScores == null || i >= info.allianceScores.Length ? string.Empty : "  " + StringHelper.GetSpaceToResourceAmount(info.allianceScores[i])) + "\n";
		}
		if (!warStarted)
		{
			User user = GVar.Instance.user;
			user.CalculateMyWarRewards(info);
			rewardLabel.text = StringHelper.GetSpaceToResourceAmount(user.lastWarMedals) + StringHelper.medalsTag + "  "
				+ StringHelper.GetSpaceToResourceAmount(user.lastWarAllianceTokens) + StringHelper.allianceTag;
		}
	}

	public void CloseWarStartedEnded()
	{
		if (!GUIHelper.IsGoodClickTimeFor(ref lastClickTime))
		{
			return;
		}
		if (warStarted)
		{
			ServerGUIBridge.warStartedInfo = null;
		}
		else
		{
			ServerGUIBridge.warEndedInfo = null;
		}
		parentScript.ChangeStateTo(InGameGUIController.InGameGUIState.Basic, true);
	}
}
