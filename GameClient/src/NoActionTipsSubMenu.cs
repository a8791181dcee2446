using UnityEngine;

/// <summary>
/// Tips for an idle player, shown once per install after a minute without action (the HUD's timer
/// sets setToShow from its own thread), and the prompt to build the VIP construction yard.
/// </summary>
public class NoActionTipsSubMenu : SubMenuBase
{
	public bool setToShow;

	public GameObject tipsPage;

	public GameObject vipYardPage;

	public override void Init()
	{
		base.Init();
		targetParent.SetActive(false);
	}

	private void Update()
	{
		if (setToShow && parentScript.GetCurrentState() == InGameGUIController.InGameGUIState.Basic)
		{
			setToShow = false;
			PlayerPrefs.SetInt(PlayerPrefsKeys.ShowNoActionTip, 1);
			Open(false);
		}
	}

	public void NoActionTipsCloseButtonClicked()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}

	public void showVipYard()
	{
		Open(true);
	}

	private void Open(bool vipYard)
	{
		tipsPage.SetActive(!vipYard);
		vipYardPage.SetActive(vipYard);
		parentScript.ChangeStateTo(InGameGUIController.InGameGUIState.NoActionTips, true);
	}
}
