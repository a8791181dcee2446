/// <summary>
/// The replay screen's return button: sends the HUD back to base when GUIHelper.IsGoodClickTimeFor
/// accepts the tap.
/// </summary>
public class ReplaySubMenu : SubMenuBase
{
	public void ReturnToBaseButtonClicked()
	{
		if (GUIHelper.IsGoodClickTimeFor(ref lastClickTime))
		{
			parentScript.BackToBaseButtonClicked();
		}
	}
}
