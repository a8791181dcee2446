/// <summary>
/// A submenu whose close button returns the HUD to its basic state.
/// </summary>
public class BuffPushMenu : SubMenuBase
{
	public void BuffPushClose()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
