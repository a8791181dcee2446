/// <summary>
/// The special offer popup, counting down to the offer's end.
/// </summary>
public class DiscountSubmenu : SubMenuBase
{
	public UILabel timeLeftLabel;

	protected override void PopulateSubMenu()
	{
		User user = GVar.Instance.user;
		SetEndTime(timeLeftLabel, user.currentSpecialOfferStartTime.AddHours(user.currentSpecialOfferLengthHours));
	}

	public void CloseDiscountClicked()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
