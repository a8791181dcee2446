/// <summary>
/// The current alliance war: the alliances with their scores and the time left.
/// </summary>
public class AllianceWarSubMenu : SubMenuBase
{
	public UILabel scoresLabel;

	public UILabel timeLeftLabel;

	/// <summary>
	/// The HUD buttons ask the server for the war's latest scores.
	/// </summary>
	public void OpenedFromHudButton()
	{
		if (GVar.Instance.loadFromNet && GVar.Instance.user.allianceWarId > 0)
		{
			NetClient.SendGetWarInfoCommand(GVar.Instance.user.allianceWarId);
		}
	}

	private GetWarInfo shownInfo;

	private int requestedWarId;

	// The server's answer comes after the menu opened.
	private void Update()
	{
		// A war the server has started for the player's alliance is asked for at once.
		if (GVar.Instance.user.allianceWarId > 0 && GVar.Instance.user.allianceWarId != requestedWarId)
		{
			requestedWarId = GVar.Instance.user.allianceWarId;
			OpenedFromHudButton();
		}
		if (targetParent.activeSelf && shownInfo != ServerGUIBridge.warInfo)
		{
			PopulateSubMenu();
		}
	}

	protected override void PopulateSubMenu()
	{
		GetWarInfo info = shownInfo = ServerGUIBridge.warInfo;
		scoresLabel.text = string.Empty;
		if (info != null && info.allianceNames != null && info.allianceScores != null)
		{
			for (int i = 0; i < info.allianceNames.Length && i < info.allianceScores.Length; i++)
			{
				scoresLabel.text += info.allianceNames[i] + "  " + StringHelper.GetSpaceToResourceAmount(info.allianceScores[i]) + "\n";
			}
		}
		SetEndTime(timeLeftLabel, GVar.Instance.user.GetCurrentWarEndTime());
	}

	public void HandleAndroidBackButton()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
