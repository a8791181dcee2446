public class ResearchCenterSubMenu : SubMenuBase
{
	public UILabel levelLabel;

	protected override void PopulateSubMenu()
	{
		levelLabel.text = TextManager.GetText("LEVEL_CAPITAL") + GVar.Instance.playerBase.GetResearchCenter().level;
	}

	public void CloseResearchCenterButtonClicked()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
