/*
 * A submenu that shows two monthly subscription cards, the "VIP" and "VIP2" sections, each with a
 * buy button and a daily reward button. Init captures the original button positions and fills the
 * localized texts. updateUI runs from PopulateSubMenu and after each reward claim, and reads the
 * user's subscription state to show, hide, enable and re-centre the buttons. Purchases go to
 * IAPAgent, and closing may show a tip instead of returning to the basic GUI state.
 */
using UnityEngine;
using Base;

public class DlgMonthCard : SubMenuBase
{
	public UIButton Btn_Buy;
	public UIButton Btn_Reward_Right;
	public UIButton Btn_Buy_vip2;
	public UIButton Btn_Reward_Right_vip2;
	public GameObject ImageWarning;
	public UILabel labelVipTime;
	public GameObject ImageWarning_vip2;
	public UILabel labelVipTime_vip2;

	/// <summary>
	/// Read in Init from the VIP section's buttons only and reused for the VIP2 buttons too; they
	/// stay zero until Init runs.
	/// </summary>
	Vector3 PosL_Org = Vector3.zero;
	Vector3 PosR_Org = Vector3.zero;

	/// <summary>
	/// Holds the last click time for the close handler and is passed by reference to
	/// GUIHelper.IsGoodClickTimeFor.
	/// </summary>
	float closeDlgMonthCardSallLastClickTime = 0;

	/// <summary>
	/// The position capture comes after localization and depends on Btn_Buy and Btn_Reward_Right
	/// being assigned in the scene.
	/// </summary>
	public virtual void Init()
	{
		StoreStartPosition();

		parentScript = this.GetComponent< InGameGUIController >();

		LocalizeNeededSubMenuElements();

		PosL_Org = Btn_Buy.transform.localPosition;
		PosR_Org = Btn_Reward_Right.transform.localPosition;
	}

	protected override void PopulateSubMenu()
	{
		updateUI();
	}

	protected override void LocalizeNeededSubMenuElements()
	{
		GameObject titleLabel = targetParent.transform.Find("Label_Title").gameObject;
		titleLabel.GetComponent< UILabel >().text = TextManager.GetText ("VIP_TITLE");

		GameObject lableOnButtonL = Btn_Buy.transform.Find("Label").gameObject;
		// The VIP_BTN_BUY text is a format string whose placeholder receives the store price of
		// the VIP product; the VIP2 button below uses the same text with the VIP2 product's price.
		lableOnButtonL.GetComponent< UILabel >().text = string.Format(TextManager.GetText ("VIP_BTN_BUY"), PaySDK.GetProductPrice(PaySDK.GetVipID()));

		GameObject label1 = targetParent.transform.Find("VIP/Label_1").gameObject;
		label1.GetComponent< UILabel >().text = TextManager.GetText ("VIP_LABEL1");

		GameObject label2 = targetParent.transform.Find("VIP/Label_2").gameObject;
		label2.GetComponent< UILabel >().text = TextManager.GetText ("VIP_LABEL2");

		GameObject lableOnButtonL_vip2 = Btn_Buy_vip2.transform.Find("Label").gameObject;
		lableOnButtonL_vip2.GetComponent< UILabel >().text = string.Format(TextManager.GetText ("VIP_BTN_BUY"), PaySDK.GetProductPrice(PaySDK.GetVip2ID()));

		GameObject label1_vip2 = targetParent.transform.Find("VIP2/Label_1").gameObject;
		label1_vip2.GetComponent< UILabel >().text = TextManager.GetText ("VIP2_LABEL1");

		GameObject label2_vip2 = targetParent.transform.Find("VIP2/Label_2").gameObject;
		label2_vip2.GetComponent< UILabel >().text = TextManager.GetText ("VIP2_LABEL2");
	}

	public void updateUI()
	{
		//vip 1
		if (GVar.Instance.user.avalableVip()){
			int days = GVar.Instance.user.getDayCountMonthCardLast();
			labelVipTime.text = string.Format(TextManager.GetText ("VIP_TIME_LEFT"), days);
			
			if (GVar.Instance.user.avalableReward()){
				Btn_Reward_Right.GetComponent< UIButton >().isEnabled = true;
				Btn_Reward_Right.transform.Find("Label").GetComponent< UILabel >().text = TextManager.GetText ("VIP_BTN_REWARD");
			}
			else{
				Btn_Reward_Right.GetComponent< UIButton >().isEnabled = false;
				Btn_Reward_Right.transform.Find("Label").GetComponent< UILabel >().text = TextManager.GetText ("VIP_BTN_ALREADY_GET");
			}

			// Fewer than 4 days left, for example 3, shows the warning and both buttons at their
			// captured positions so the card can be renewed. With 4 or more days, the buy button
			// is hidden and the reward button moves to x 0, keeping its y and z.
			if (days < 4){
				ImageWarning.SetActive(true);
				Btn_Buy.gameObject.SetActive(true);
				Btn_Reward_Right.gameObject.SetActive(true);
				Btn_Buy.transform.localPosition = PosL_Org;
				Btn_Reward_Right.transform.localPosition = PosR_Org;
			}
			else{
				ImageWarning.SetActive(false);
				Btn_Buy.gameObject.SetActive(false);
				Btn_Reward_Right.gameObject.SetActive(true);
				Btn_Reward_Right.transform.localPosition = new Vector3(0, PosR_Org.y, PosR_Org.z);
			}

		}
		else{
			// Without an active card, only the buy button is shown, moved to x 0, and the label
			// shows the total reward day count.
			labelVipTime.text = string.Format(TextManager.GetText ("VIP_TIME"), GVar.Instance.user.MonthCardRewardTotalDay);
			ImageWarning.SetActive(false);

			Btn_Buy.gameObject.SetActive(true);
			Btn_Reward_Right.gameObject.SetActive(false);
			Btn_Buy.transform.localPosition = new Vector3(0, PosL_Org.y, PosL_Org.z);
		}

		//vip 2
		if (PaySDK.isSMS ()) {
			targetParent.transform.Find ("VIP2").gameObject.SetActive (false);
			targetParent.transform.Find ("VIP").transform.localPosition = new Vector3 (0, 0, 0);
			targetParent.transform.Find ("Sprite (HD_window_base)").GetComponent<UISprite> ().SetDimensions (1100, 1300);
			targetParent.transform.Find ("Button - X").localPosition = new Vector3 (240f, 263f, 0f);
		} else {
			if (GVar.Instance.user.avalableVipMedal ()) {
				int days = GVar.Instance.user.getDayCountMonthMedalCardLast ();
				labelVipTime_vip2.text = string.Format (TextManager.GetText ("VIP_TIME_LEFT"), days);
			
				if (GVar.Instance.user.avalableRewardMedal ()) {
					Btn_Reward_Right_vip2.GetComponent< UIButton > ().isEnabled = true;
					Btn_Reward_Right_vip2.transform.Find ("Label").GetComponent< UILabel > ().text = TextManager.GetText ("VIP_BTN_REWARD");
				} else {
					Btn_Reward_Right_vip2.GetComponent< UIButton > ().isEnabled = false;
					Btn_Reward_Right_vip2.transform.Find ("Label").GetComponent< UILabel > ().text = TextManager.GetText ("VIP_BTN_ALREADY_GET");
				}

				if (days < 4) {
					ImageWarning_vip2.SetActive (true);
					Btn_Buy_vip2.gameObject.SetActive (true);
					Btn_Reward_Right_vip2.gameObject.SetActive (true);
					Btn_Buy_vip2.transform.localPosition = PosL_Org;
					Btn_Reward_Right_vip2.transform.localPosition = PosR_Org;
				} else {
					ImageWarning_vip2.SetActive (false);
					Btn_Buy_vip2.gameObject.SetActive (false);
					Btn_Reward_Right_vip2.gameObject.SetActive (true);
					Btn_Reward_Right_vip2.transform.localPosition = new Vector3 (0, PosR_Org.y, PosR_Org.z);
				}
			} else {
				// Uses the same total day count as the VIP section.
				labelVipTime_vip2.text = string.Format (TextManager.GetText ("VIP_TIME"), GVar.Instance.user.MonthCardRewardTotalDay);
				ImageWarning_vip2.SetActive (false);
			
				Btn_Buy_vip2.gameObject.SetActive (true);
				Btn_Reward_Right_vip2.gameObject.SetActive (false);
				Btn_Buy_vip2.transform.localPosition = new Vector3 (0, PosL_Org.y, PosL_Org.z);
			}
		}
	}

	public void closeDlgMonthCardSall()
	{
		// Clicks rejected by the timing check are ignored.
		if (GUIHelper.IsGoodClickTimeFor(ref closeDlgMonthCardSallLastClickTime) == false)
		{
			return;
		}

		closeDlg();
	}

	public void closeDlg()
	{
		// With an active VIP card but no ConstructionYard_VIP building, the dialog stays in its
		// state and a VIP yard tip is shown instead.
		if (GVar.Instance.user.avalableVip() && GVar.Instance.playerBase.CountBuildingsOfType (BuildingType.ConstructionYard_VIP) == 0)
		{
			parentScript.NoActionTips.showVipYard();
		}
		else
			parentScript.ChangeStateTo(InGameGUIController.InGameGUIState.Basic, true);
	}

	public void buyVIP(){
		IAPAgent.PurchaseVip();
	}

	public void getVipReward(){
		// The UI is refreshed after sending so the reward button reflects the new reward state,
		// then the parent's VIP icon is updated.
		GVar.Instance.user.SendReward();
		updateUI();
		parentScript.updateVipIcon();
	}

	public void buyVIP2(){
		IAPAgent.PurchaseVip2();
	}

	public void getVip2Reward(){
		// Same sequence as getVipReward, for the medal card.
		GVar.Instance.user.SendMedalReward();
		updateUI();
		parentScript.updateVipIcon();
	}
}
