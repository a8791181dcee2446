/// <summary>
/// The technology center: the battle cards in the card slots and the free slots.
/// </summary>
public class TechCenterSubMenu : SubMenuBase
{
	public UILabel cardsLabel;

	public UILabel freeSlotsLabel;

	protected override void PopulateSubMenu()
	{
		cardsLabel.text = string.Empty;
		for (int i = 0; i < GVar.Instance.playerBase.cardSlots.Count; i++)
		{
			cardsLabel.text += LocalizationHelper.GetLocalizedCardString(GVar.Instance.playerBase.cardSlots[i].cardType) + "\n";
		}
		freeSlotsLabel.text = GVar.Instance.playerBase.GetAmountOfEmptyBattleCardSlots().ToString();
	}

	public void TechCenterCloseButtonClicked()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
