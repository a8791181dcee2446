public class CreditsSubMenu : SubMenuBase
{
	/// <summary>
	/// The credits open from the settings, so they close back to them.
	/// </summary>
	public void CloseCreditsButtonClicked()
	{
		CloseTo(InGameGUIController.InGameGUIState.Settings);
	}
}
