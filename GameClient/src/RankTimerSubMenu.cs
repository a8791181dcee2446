/// <summary>
/// The player's battle rank and the battle time it gives. Seeing it clears the rank badge.
/// </summary>
public class RankTimerSubMenu : SubMenuBase
{
	public UILabel rankLabel;

	public UILabel battleTimeLabel;

	protected override void PopulateSubMenu()
	{
		User user = GVar.Instance.user;
		rankLabel.text = StringHelper.GetSpaceToResourceAmount(user.battleRank);
		battleTimeLabel.text = GVar.Instance.GetBattleTimeOnRank(user.battleRank).ToString();
		user.lastSeenBattleRankViewRank = user.battleRank;
		parentScript.CheckAndUpdateRankBadge();
	}

	public void CloseRankTimerButtonClicked()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
