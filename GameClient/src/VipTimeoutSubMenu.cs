/// <summary>
/// Tells that the VIP time has run out and its construction yard is gone.
/// </summary>
public class VipTimeoutSubMenu : SubMenuBase
{
	public override void Init()
	{
		base.Init();
		targetParent.SetActive(false);
	}

	public void closeVipTimeout()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
