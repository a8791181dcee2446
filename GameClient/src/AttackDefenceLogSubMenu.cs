/// <summary>
/// The battle log: every attack and defence with what was stolen and the rank change.
/// </summary>
public class AttackDefenceLogSubMenu : SubMenuBase
{
	public UILabel logLabel;

	protected override void PopulateSubMenu()
	{
		logLabel.text = string.Empty;
		// Newest first.
		for (int i = GVar.Instance.user.battleLog.Count - 1; i >= 0; i--)
		{
			BattleLogEntry entry = GVar.Instance.user.battleLog[i];
			logLabel.text += entry.attackerName + " -> " + entry.defenderName + "  "
				+ StringHelper.GetSpaceToResourceAmount(entry.coinsStolen) + StringHelper.coinsTag + " "
				+ StringHelper.GetSpaceToResourceAmount(entry.suppliesStolen) + StringHelper.steelTag + "  "
				+ (entry.rankDelta > 0 ? "+" : string.Empty) + entry.rankDelta + "\n";
		}
	}

	public void CloseAttackLogButtonClicked()
	{
		if (!GUIHelper.IsGoodClickTimeFor(ref lastClickTime))
		{
			return;
		}
		// Leaving the log marks every entry as read, the way closing the message dialog does.
		GVar.Instance.user.ForceCleanBattleLogAttackMessagesIfNeeded();
		for (int i = 0; i < GVar.Instance.user.battleLog.Count; i++)
		{
			GVar.Instance.user.battleLog[i].isCheckedInBattleLog = true;
		}
		parentScript.CheckAndUpdateLogBadge();
		parentScript.ChangeStateTo(InGameGUIController.InGameGUIState.Basic, true);
	}
}
