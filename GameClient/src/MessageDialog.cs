/// <summary>
/// The dialog that greets the player with the attacks on the base that were not seen yet. Closing
/// it (InGameGUIController.CloseMessageDialogButtonClicked) marks them seen.
/// </summary>
public class MessageDialog : SubMenuBase
{
	public UILabel messageLabel;

	public void RequestMessageLogUpdateInfoFromBattleLogs()
	{
		messageLabel.text = string.Empty;
		foreach (BattleLogEntry entry in GVar.Instance.user.battleLog)
		{
			if (!entry.isCheckedInMessageLog && entry.defenderId == GVar.Instance.user.userID)
			{
				messageLabel.text += entry.attackerName + "  -" + StringHelper.GetSpaceToResourceAmount(entry.coinsStolen) + StringHelper.coinsTag
					+ " -" + StringHelper.GetSpaceToResourceAmount(entry.suppliesStolen) + StringHelper.steelTag + "\n";
			}
		}
	}
}
