using UnityEngine;

/// <summary>
/// The tutorial's layer over the HUD. Its info bubble, tutorialStepInfoObject, also brings the
/// additional in-game tips once the tutorial is over.
/// </summary>
public class TutorialGUI : SubMenuBase
{
	public GameObject tutorialStepInfoObject;

	public UILabel infoLabel;

	private bool isShowingAdditionalTip;

	public void ShowAdditionalIngameTip(AdditionalInGameTip tip)
	{
		infoLabel.text = TextManager.GetText("INGAME_TIP_" + tip.ToString().ToUpper());
		ShowSubMenu(true);
		tutorialStepInfoObject.SetActive(true);
		isShowingAdditionalTip = true;
	}

	public override void HideSubMenu(bool withAnimation)
	{
		isShowingAdditionalTip = false;
		tutorialStepInfoObject.SetActive(false);
		base.HideSubMenu(withAnimation);
	}

	/// <summary>
	/// Closes a tip; a tutorial step stays.
	/// </summary>
	public void ForceHideAdditionalInfoPopup()
	{
		if (isShowingAdditionalTip)
		{
			HideSubMenu(false);
		}
	}

	/// <summary>
	/// Back closes a tip, but does nothing to a tutorial step: the tutorial has to be followed.
	/// </summary>
	public void HandleAndroidBackButton()
	{
		ForceHideAdditionalInfoPopup();
	}
}
