/// <summary>
/// The matchmaking screen. It covers the world, so the main camera is off while it shows; hiding it
/// in the HUD turns the camera back on.
/// </summary>
public class FindMatchSubMenu : SubMenuBase
{
	public UILabel bulletsLabel;

	public override void Init()
	{
		base.Init();
		targetParent.SetActive(false);
	}

	protected override void PopulateSubMenu()
	{
		// The panel was slid out by the HUD's fast hide at the start; it slides back in.
		targetParent.GetComponent<UIFrameAnimator>().StartAnimation(true);
		ControllerHelper.mainCamera.enabled = false;
		bulletsLabel.text = GVar.Instance.user.GetTotalBullets() + "/" + GVar.Instance.user.GetMaxBullets();
	}

	/// <summary>
	/// The HUD's attack button.
	/// </summary>
	public void FindMatchButtonClicked()
	{
		if (GUIHelper.IsGoodClickTimeFor(ref parentScript.mainHudLastClickTime))
		{
			ControllerHelper.touchClicker.ResetBuildingPositionIfBuildingIsSelected();
			parentScript.PressCancelIfOkAndCancelIsOpen();
			parentScript.ChangeStateTo(InGameGUIController.InGameGUIState.FindMatch, true);
		}
	}

	public void FindMatchCloseButtonClicked()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
