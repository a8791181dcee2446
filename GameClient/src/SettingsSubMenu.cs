/*
 * Runs a tabbed settings panel in an NGUI in-game menu with four sections: Settings (music and
 * sound toggles, user ID copy, code exchange), About, a payment-history list, and News. Start
 * builds the About labels from localized keys and finds the pay-info nodes under the tab bar. It
 * also writes the support text, leaving parts out depending on the channel ID returned by PaySDK.
 * PopulateSubMenu selects the Settings state, refreshes the toggle labels, subscribes to news
 * updates and rebuilds the news items; ActualCloseAction removes that subscription. SwapToState
 * shows one section at a time and calls SetTabSelection so that exactly the matching tab looks
 * active. Most click handlers share one click-time throttle field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = System.Random;

public class SettingsSubMenu : SubMenuBase 
{
	public GameObject settingsSectionParent;
	public GameObject AboutSectionParent;
	
	/// <summary>
	/// Replaced in Start by the "PayInfoView" object found next to tabButton1, so any value set in
	/// the inspector is overwritten.
	/// </summary>
	public GameObject PayInfoParent;
	public GameObject tabButton1;
	public GameObject tabButton2;
	/// <summary>
	/// Also replaced in Start by the "Button - Tab3" sibling of tabButton1, which is then hidden.
	/// </summary>
	public GameObject tabButton3;
	public GameObject tabButton4;
	public GameObject defaultView;
	public GameObject musicMuteButton;
	public GameObject soundsMuteButton;
	public GameObject returnToDefaultViewButton;
	public GameObject clonableLanguageItem;
	public GameObject newsSectionParent;

	private List<GameObject> languageButtonsList = new List<GameObject>();

	public enum SettingsView {Default, Languages, Support, About};

	/// <summary>
	/// ChangeSettingsToView reads this to hide the outgoing view before it shows the incoming one.
	/// </summary>
	private SettingsView currentView = SettingsView.Default;

	/// <summary>
	/// While false, GetLocalizationLanguages drops the Gibberish entry from the list it returns.
	/// </summary>
	private bool showGibberish = false;

	/// <summary>
	/// Every throttled handler passes this one field by ref to GUIHelper.IsGoodClickTimeFor, so a
	/// click on any button also throttles clicks on the others.
	/// </summary>
	private float settingsSubMenuLastClickTime = 0f;

	private bool isLanguageListPopulated = false;

	public enum SettingsMenuState {None, Settings, About, News, PayInfo};

	/// <summary>
	/// Starts at None so the first SwapToState(Settings) is not treated as a no-op, and
	/// SetTabSelection finds no previous tab to reset.
	/// </summary>
	private SettingsMenuState currentState = SettingsMenuState.None;
	
	/// <summary>
	/// Template row under PayInfoView/ScrollView/UIGrid; updatePayInfo clones it beside itself once
	/// per payment record.
	/// </summary>
	private GameObject clonePayInfo = null;
	private UILabel KefuInfo = null;
	private bool doWeNewsSectionResetPosition = true;
	private bool newsItemsReceived = false;
	private bool isGameCenterButtonChangedForAndroid = false;
	
	/// <summary>
	/// 5 when the UI root has iPhone height, 40 otherwise.
	/// </summary>
	private int distanceBetweenNewsItems
	{
		get
		{
			if(AspectRatioHelper.IsUIRootIphoneHeight())
			{
				return 5;
			}
			else
			{
				return 40;
			}
		}
	}

	/// <summary>
	/// Lower bound EditNewsItem applies to a news item's content background: 154 on iPhone-height
	/// roots, 310 otherwise.
	/// </summary>
	private int newsContentBGminHeight
	{
		get
		{
			if(AspectRatioHelper.IsUIRootIphoneHeight())
			{
				return 154;
			}
			else
			{
				return 310;
			}
		}
	}

	/// <summary>
	/// Padding EditNewsItem adds to the label heights when it sizes the content background.
	/// </summary>
	private int newsContentBGSafetyZones
	{
		get
		{
			if(AspectRatioHelper.IsUIRootIphoneHeight())
			{
				return 30;
			}
			else
			{
				return 60;
			}
		}
	}
	
	/// <summary>
	/// Runs once: it fills the About labels, the user ID row and the support text, and binds the
	/// pay-info nodes that SwapToState and updatePayInfo use later.
	/// </summary>
	void    Start(){


        // The channel ID is read once; every channel-dependent omission below depends on it.
        String channelID = PaySDK.sendMsgToSvr(PaySDK.MSG_ID_GetChannelID, String.Empty);
        // isMM is true only for one of the four IDs that set disablePrivacyTos, so isMM true
        // always means disablePrivacyTos is true too.
        bool disablePrivacyTos = channelID.Equals("9287") || channelID.Equals("9409") || channelID.Equals("9406") || channelID.Equals("9421");
        bool isMM = channelID.Equals("9421");
            
        if (AboutSectionParent != null) {
            // About texts come from keys ABOUT_LABEL0..9. Skipped or empty keys are compacted, so
            // aboutTexts holds total entries in display order.
            String[] aboutTexts = new String[10];
            int total = 0;
            for (int j = 0; j < aboutTexts.Length; j++)
            {
                String aboutText = TextManager.GetText("ABOUT_LABEL" + j);
                // Keys 3 and 7 are dropped for these channels, and key 4 as well when isMM.
                // Example: with isMM and all ten keys non-empty, j = 3, 4 and 7 are skipped, so
                // total is 7.
                if (disablePrivacyTos && (j == 3 || j == 7)) {
                    continue;
                }
                if (isMM && j == 4) {
                    continue;
                }
                if (aboutText.Length > 0)
                {
                    aboutTexts[total] = aboutText;

                    // j is the source key index, not the compacted slot, so the version string
                    // always goes on the ABOUT_LABEL6 text, whatever slot it ends up in.
                    if (j== 6)
                    {
                        aboutTexts[total] += PaySDK.sendMsgToSvr(PaySDK.MSG_ID_GetVer, String.Empty);
                    }
                    total++;
                }
            }
            if (total > 0)
            {
                // The label spacing comes from the scaled height of the inner window sprite: one
                // tenth of it per row.
                UISprite uis = targetParent.transform.Find("Sprite (HD_window_inner)").GetComponent<UISprite>();
                float bgHeight = uis.height * uis.transform.localScale.y;
                UILabel first = AboutSectionParent.transform.Find("Label0").GetComponent<UILabel>();
                GUIHelper.ChangeToAsianFontIfNeeded(
                    sourceLabel: first,
                    newFont: this.GetComponent<InGameGUIController>().asianFontLoader.LoadCorrectAsianFont());


                GameObject go = null;
                float _offsetX = first.transform.localPosition.x;
                float _offsetZ = first.transform.localPosition.z;
                float _spacing = bgHeight / 10;
                // Each clone is offset down by bgHeight/2 - spacing*(i+2). Example: with bgHeight
                // 600, spacing is 60, so row 0 gets 300 - 120 = 180, row 1 gets 120, row 2 gets
                // 60.
                for (int i = 0; i < total; i++)
                {
                    // The clones copy the "Label0" template, which already has the Asian font
                    // applied if one was needed.
                    go = NGUITools.AddChild(AboutSectionParent.gameObject, first.gameObject);
                    go.name = "Label " + i.ToString("D2");
                    go.GetComponent<UILabel>().text = aboutTexts[i];
                    go.transform.localPosition += new Vector3(_offsetX,
                        bgHeight / 2 - _spacing * (i + 2),
                        _offsetZ);

                    go.SetActive(true);

                }
            }
        }

       
		// The user ID row shows the ID saved in PlayerPrefs, or an empty string if none has been
		// saved.
		defaultView.transform.Find("Label - UserID").GetComponent<UILabel>().text = TextManager.GetText("USER_ID_COLON");
			defaultView.transform.Find("Label - UserID_ID").GetComponent<UILabel>().text 
				= PlayerPrefs.GetString(PlayerPrefsKeys.userId,string.Empty);
			defaultView.transform.Find("Button - CopyID/Label").GetComponent<UILabel>().text = TextManager.GetText("BUTTON_COPY");
			defaultView.transform.Find("Button - ChangeCode/Label").GetComponent<UILabel>().text = TextManager.GetText("BUTTON_EXCHAGNE");

			AboutSectionParent.transform.Find("Label - banshu").GetComponent<UILabel>().text = TextManager.GetText("ABOUT_TEXT_BANHAO");

			
		// These lookups use paths relative to the tab bar's parent, so renaming or moving those
		// nodes in the scene breaks them.
		PayInfoParent = tabButton1.transform.parent.Find("PayInfoView").gameObject;

		tabButton3 = tabButton1.transform.parent.Find("Button - Tab3").gameObject;
		
		clonePayInfo = tabButton1.transform.parent.Find("PayInfoView/ScrollView/UIGrid/item0").gameObject;

		KefuInfo = tabButton1.transform.parent.Find("PayInfoView/text").GetComponent<UILabel>();

		// Tab 3 starts hidden and tab 4 is placed at a fixed local position in the tab bar.
		tabButton3.SetActive(false);
		tabButton4.transform.localPosition = new Vector3(53f, 203.999f, 0f);

		// The text is KEFU_INFO, then a newline and the QQ line unless disablePrivacyTos, then the
		// TEL line unless isMM. Example: a channel with disablePrivacyTos but not isMM gets
		// KEFU_INFO + "\n" + TEL; an isMM channel gets only KEFU_INFO, with no newline.
		if (KefuInfo != null)
		{	
            String kefuText = TextManager.GetText("KEFU_INFO");
            if (!disablePrivacyTos || !isMM) {
                kefuText += "\n";
                if (!disablePrivacyTos) { //qq
                    kefuText += TextManager.GetText("KEFU_INFO_QQ");
                }
                if (!isMM) { //phone, mm不拨打电话button
                    kefuText += TextManager.GetText("KEFU_INFO_TEL");
                }
                
            }
            KefuInfo.text = kefuText;
		}
	}
	
	/// <summary>
	/// The state is set before the view so the other sections are hidden first. The news listener
	/// is added on every call and removed in ActualCloseAction, which keeps the two calls paired.
	/// </summary>
	protected override void PopulateSubMenu()
	{	
		SwapToState(SettingsMenuState.Settings);
		ChangeSettingsToView(SettingsView.Default);
			
		UpdateMusicMuteStatus();
		
		UpdateSoundMuteStatus();
		
		if(!isGameCenterButtonChangedForAndroid)
		{
			isGameCenterButtonChangedForAndroid = true;
		}
		
		ServerGUIBridge.AddListenerToNewsItemsReceived(NewsItemsReceived);
		PopulateNewsItems();
	}
	
	/// <summary>
	/// Only the Default view has objects here. Switching to Languages or Support just hides
	/// defaultView and records the new value.
	/// </summary>
	public void ChangeSettingsToView(SettingsView newView)
	{
		switch(currentView)
		{
		case SettingsView.Default:
			defaultView.SetActive(false);
			break;
		
		}
		
		switch(newView)
		{
		case SettingsView.Default:
			defaultView.SetActive(true);

			HideReturnToDefaultViewButton();
			break;
	
		}
		
		currentView = newView;
	}
	
	private void HideAllViews()
	{
		defaultView.SetActive(false);
	}
			
	private void NewsItemsReceived()
	{
	}
	
	#region All clickables
	/// <summary>
	/// Routes by the first digit found in the caller's name, checked in the order 1, 2, 3, 4.
	/// Example: "Button - Tab3" goes to PayInfo. Tab 1 also resets the settings view to Default.
	/// </summary>
	public void SettingsTabButtonClicked(GameObject caller)
	{

		if( !GUIHelper.IsGoodClickTimeFor(ref settingsSubMenuLastClickTime)) 
		{ 
			return; 
		}
		
		if (caller.name.Contains("1"))
		{
			SwapToState(SettingsMenuState.Settings);
			ChangeSettingsToView(SettingsView.Default);
		}
		else if (caller.name.Contains("2"))
		{
			SwapToState(SettingsMenuState.About);
		}
		else if (caller.name.Contains("3"))
		{
			SwapToState(SettingsMenuState.PayInfo);
		}
		else if (caller.name.Contains("4"))
		{
			SwapToState(SettingsMenuState.News);
			
			
		}
		
	}
	
	/// <summary>
	/// Takes the parent controller back to its Settings GUI state.
	/// </summary>
	public void CloseFBInfoButtonClicked()
	{
		if( !GUIHelper.IsGoodClickTimeFor(ref settingsSubMenuLastClickTime)) 
		{ 
			return; 
		}
		
		parentScript.ChangeStateTo(InGameGUIController.InGameGUIState.Settings, true);
	}
	
	public void CloseSettingsButtonClicked()
	{	
		if( !GUIHelper.IsGoodClickTimeFor(ref settingsSubMenuLastClickTime)) 
		{ 
			return; 
		}
		
		ActualCloseAction();
	}
	
	/// <summary>
	/// Skips the click throttle, so a sign-out always closes the menu.
	/// </summary>
	public void GooglePlaySignOutHappened()
	{
		ActualCloseAction();
	}
	
	/// <summary>
	/// Removes the news listener that PopulateSubMenu added before switching the parent back to the
	/// Basic state.
	/// </summary>
	private void ActualCloseAction()
	{
		parentScript.HideNetLoadingIndicator();
		
		ServerGUIBridge.RemoveListenerFromNewsItemsReceived(NewsItemsReceived);
		parentScript.ChangeStateTo(InGameGUIController.InGameGUIState.Basic, true);
	}
	
	public void SoundMuteButtonClicked()
	{
		if( !GUIHelper.IsGoodClickTimeFor(ref settingsSubMenuLastClickTime)) 
		{ 
			return; 
		}
		
		// Any volume above 0.9 counts as on and is set to 0; any other value, such as 0.5, is set
		// to 1. The value is written to PlayerPrefs and GVar, then Save flushes it.
		if(GVar.Instance.sfxVolume > 0.9f)
		{
			PlayerPrefs.SetFloat(PlayerPrefsKeys.sfxVolume,0f);
			GVar.Instance.sfxVolume = 0f;
		}
		else
		{
			PlayerPrefs.SetFloat(PlayerPrefsKeys.sfxVolume, 1f);
			GVar.Instance.sfxVolume = 1f;
		}
		
		PlayerPrefs.Save();
		
		UpdateSoundMuteStatus();
	}
	
	public void MusicMuteButtonClicked()
	{
		if( !GUIHelper.IsGoodClickTimeFor(ref settingsSubMenuLastClickTime)) 
		{ 
			return; 
		}
		
		// Uses the same 0.9 threshold as the sound toggle. It also asks the sound manager, when
		// there is one, to apply both the music and the ambient volume.
		if(GVar.Instance.musicVolume > 0.9f)
		{
			PlayerPrefs.SetFloat(PlayerPrefsKeys.musicVolume, 0f);
			GVar.Instance.musicVolume = 0f;
			if(ControllerHelper.soundManager != null)
			{
				ControllerHelper.soundManager.UpdateMusicVolume();
			}
			if(ControllerHelper.soundManager != null)
			{
				ControllerHelper.soundManager.UpdateAmbientVolume();
			}
		}
		else
		{
			PlayerPrefs.SetFloat(PlayerPrefsKeys.musicVolume, 1f);
			GVar.Instance.musicVolume = 1f;
			if(ControllerHelper.soundManager != null)
			{
				ControllerHelper.soundManager.UpdateMusicVolume();
			}
			if(ControllerHelper.soundManager != null)
			{
				ControllerHelper.soundManager.UpdateAmbientVolume();
			}
		}
		
		PlayerPrefs.Save();
		
		UpdateMusicMuteStatus();
	}
	
	public void CopyUserIDButtonClicked()
	{	
		// A throwaway TextEditor puts the text on the system clipboard: OnFocus selects the whole
		// text and Copy copies that selection.
		TextEditor te = new TextEditor();
		te.text = defaultView.transform.Find("Label - UserID_ID").GetComponent<UILabel>().text;
		te.OnFocus();
		te.Copy();
		
		parentScript.ShowPositiveNotificationText(
				TextManager.GetText("USERID_COPIED"),
				typeof(SettingsSubMenu).ToString(),
				ColorHelper.positivePopupText);
	}
	
	public void ChangeCodeButtonClicked()
	{
        // Sends whatever is typed in the exchange input label to PaySDK and ignores the return
        // value. This handler has no click throttle.
        String Number = defaultView.transform.Find("ChangeCodeBg/Input/Label").GetComponent<UILabel>().text;

		PaySDK.sendMsgToSvr(PaySDK.MSG_ID_Exchange, Number);


	}
	
	
	public void SelectLanguageButtonClicked()
	{	
		if( !GUIHelper.IsGoodClickTimeFor(ref settingsSubMenuLastClickTime)) 
		{ 
			return; 
		}
		
		ChangeSettingsToView(SettingsView.Languages);
	}
	
	public void HelpSupportButtonClicked()
	{
		if( !GUIHelper.IsGoodClickTimeFor(ref settingsSubMenuLastClickTime)) 
		{ 
			return; 
		}
		
		ChangeSettingsToView(SettingsView.Support);
	}
			
	public void PrivacyButtonClicked()
	{
		if( !GUIHelper.IsGoodClickTimeFor(ref settingsSubMenuLastClickTime)) 
		{ 
			return; 
		}
		
		// Hands the URL opener to the external-link warning popup, which decides when to call it.
		parentScript.finishWithMedalsPopup.ExternalLinkWarningPopup(PrivacyButtonAction);
	}
	
	private bool PrivacyButtonAction()
	{
		Application.OpenURL(LocalizationHelper.GetPrivacyPolicyUrl());
		
		return false;
	}
	
	public void TosButtonClicked()
	{	
		if( !GUIHelper.IsGoodClickTimeFor(ref settingsSubMenuLastClickTime)) 
		{ 
			return; 
		}
		
		parentScript.finishWithMedalsPopup.ExternalLinkWarningPopup(TosButtonAction);
	}
	
	private bool TosButtonAction()
	{
		Application.OpenURL(LocalizationHelper.GetTosUrl());
		
		return false;
	}
	
	public void EulaButtonClicked()
		{	if( !GUIHelper.IsGoodClickTimeFor(ref settingsSubMenuLastClickTime)) { return; }
		
		parentScript.finishWithMedalsPopup.ExternalLinkWarningPopup(EulaButtonAction);
	}
	
	private bool EulaButtonAction()
	{
		Application.OpenURL(LocalizationHelper.GetEulaUrl());
		
		return false;
	}
	
	public void TrustButton()
	{
		if( !GUIHelper.IsGoodClickTimeFor(ref settingsSubMenuLastClickTime)) 
		{ 
			return; 
		}
		
		parentScript.finishWithMedalsPopup.ExternalLinkWarningPopup(TrustButtonAction);
	}
	private bool TrustButtonAction()
	{
		Application.OpenURL(LocalizationHelper.GetTrustUrl());
			
		return false;
	}

    /// <summary>
    /// Returns false on both paths; only the popup request differs.
    /// </summary>
    public bool FaqButtonClicked()
	{
		if( !GUIHelper.IsGoodClickTimeFor(ref settingsSubMenuLastClickTime)) 
		{ 
			return false; 
		}
		
		parentScript.finishWithMedalsPopup.ExternalLinkWarningPopup(FaqButtonAction);
        return false;
	}
	
	private bool FaqButtonAction()
	{
		Application.OpenURL("http://support-site.example/ttafaq_android.php");
		
		return false;
	}

	public void ForumsButtonClicked()
	{
		if( !GUIHelper.IsGoodClickTimeFor(ref settingsSubMenuLastClickTime)) 
		{ 
			return; 
		}
		
		parentScript.finishWithMedalsPopup.ExternalLinkWarningPopup(ForumsButtonAction);
	}
	
	private bool ForumsButtonAction()
	{
		Application.OpenURL("http://support-site.example/ttaforum.php");
		
		return false;
	}
	
	public void ReportPlayerButtonClicked()
	{
		if( !GUIHelper.IsGoodClickTimeFor(ref settingsSubMenuLastClickTime)) 
		{ 
			return; 
		}
	}
			
	public void ContactUsButtonClicked()
	{
		if( !GUIHelper.IsGoodClickTimeFor(ref settingsSubMenuLastClickTime)) 
		{ 
			return; 
		}
	}
	
	/// <summary>
	/// Only names of the form "Flag N" are handled. N is parsed as the enum's integer value, so
	/// "Flag 3" becomes (LocalizationLanguages)3; a non-numeric N makes int.Parse throw. Picking
	/// the current language does nothing.
	/// </summary>
	public void LanguageButtonClicked(GameObject caller)
	{
		if(caller.name.StartsWith("Flag "))
		{
			string[] chunks = caller.name.Split(' ');
			int langNum = int.Parse(chunks[1]);
			LocalizationLanguages language = (LocalizationLanguages) langNum;
			if(language != TextManager.currentLanguage)
			{
				
				// The switch goes through a popup that gets the language, its display name and the
				// "HD_language_" sprite for its flag code.
				parentScript.finishWithMedalsPopup.ChangeLanguage(
					language, 
					TextManager.GetLanguageName(language),
					"HD_language_" + LocalizationHelper.GetFlagCode(language));

			}
		}
	}
	
	/// <summary>
	/// Loads the language directly, without the confirmation popup that LanguageButtonClicked uses.
	/// </summary>
	public void ChangeLanguage(LocalizationLanguages language)
	{
		TextManager.LoadLanguage(language);
	}
	
	/// <summary>
	/// Not throttled, unlike most handlers.
	/// </summary>
	public void CreditsButtonClicked()
	{
		parentScript.ChangeStateTo(InGameGUIController.InGameGUIState.Credits,true);
	}
	
	public void ReturnToDefaultViewButtonClicked()
	{
		if( !GUIHelper.IsGoodClickTimeFor(ref settingsSubMenuLastClickTime)) 
		{ 
			return; 
		}
		
		ChangeSettingsToView(SettingsView.Default);
	}
	#endregion All clickables
	
	#region Support methods
	private void HideReturnToDefaultViewButton()
	{
		returnToDefaultViewButton.SetActive(false);
	}
	
	private void ShowReturnToDefaultViewButton()
	{
		returnToDefaultViewButton.SetActive(true);
	}
	
	/// <summary>
	/// Uses the same 0.9 threshold as MusicMuteButtonClicked, so the label matches the toggle: blue
	/// with SOUND_ON when on, red with SOUND_MUTED otherwise.
	/// </summary>
	private void UpdateMusicMuteStatus()
	{
		if(GVar.Instance.musicVolume > 0.9f)
		{
			GUIHelper.ChangeToAsianFontIfNeeded(sourceLabel:musicMuteButton.transform.Find("Label").GetComponent<UILabel>(),newFont:parentScript.asianFontLoader.LoadCorrectAsianFont());
			
			musicMuteButton.transform.Find("Label").GetComponent<UILabel>().text = TextManager.GetText("SOUND_ON");
			musicMuteButton.GetComponent<UIButton>().normalSprite = SpriteNameHelper.blueButtonSpriteName;
			musicMuteButton.transform.Find("Background").GetComponent<UISprite>().spriteName = SpriteNameHelper.blueButtonSpriteName;
		}
		else
		{
			GUIHelper.ChangeToAsianFontIfNeeded(sourceLabel:musicMuteButton.transform.Find("Label").GetComponent<UILabel>(),newFont:parentScript.asianFontLoader.LoadCorrectAsianFont());
			
			musicMuteButton.transform.Find("Label").GetComponent<UILabel>().text = TextManager.GetText("SOUND_MUTED");
			musicMuteButton.GetComponent<UIButton>().normalSprite = SpriteNameHelper.redButtonSpriteName;
			musicMuteButton.transform.Find("Background").GetComponent<UISprite>().spriteName = SpriteNameHelper.redButtonSpriteName;
		}
	}
	
	
	/// <summary>
	/// Same as UpdateMusicMuteStatus, but it reads sfxVolume and styles soundsMuteButton.
	/// </summary>
	private void UpdateSoundMuteStatus()
	{
		if(GVar.Instance.sfxVolume > 0.9f)
		{
			GUIHelper.ChangeToAsianFontIfNeeded(sourceLabel:soundsMuteButton.transform.Find("Label").GetComponent<UILabel>(),newFont:parentScript.asianFontLoader.LoadCorrectAsianFont());
			
			soundsMuteButton.transform.Find("Label").GetComponent<UILabel>().text = TextManager.GetText("SOUND_ON");
			soundsMuteButton.GetComponent<UIButton>().normalSprite = SpriteNameHelper.blueButtonSpriteName;
			soundsMuteButton.transform.Find("Background").GetComponent<UISprite>().spriteName = SpriteNameHelper.blueButtonSpriteName;
		}
		else
		{
			GUIHelper.ChangeToAsianFontIfNeeded(sourceLabel:soundsMuteButton.transform.Find("Label").GetComponent<UILabel>(),newFont:parentScript.asianFontLoader.LoadCorrectAsianFont());
			
			soundsMuteButton.transform.Find("Label").GetComponent<UILabel>().text = TextManager.GetText("SOUND_MUTED");
			soundsMuteButton.GetComponent<UIButton>().normalSprite = SpriteNameHelper.redButtonSpriteName;
			soundsMuteButton.transform.Find("Background").GetComponent<UISprite>().spriteName = SpriteNameHelper.redButtonSpriteName;
		}
	}
	
	/// <summary>
	/// Returns the enum values in declaration order, minus Gibberish unless showGibberish is set.
	/// </summary>
	LocalizationLanguages[] GetLocalizationLanguages()
	{
		List<LocalizationLanguages> orderedLangs 
		=  new List<LocalizationLanguages>( (LocalizationLanguages[]) System.Enum.GetValues(typeof(LocalizationLanguages)));
		

		
		if(!showGibberish) // Remove non-real languages
		{
			orderedLangs.Remove(LocalizationLanguages.Gibberish);
		}
		
		return orderedLangs.ToArray();
	}
	#endregion Support methods
	
	/// <summary>
	/// Tab 3 only gets its font swapped; its text is left as is. HideAllViews at the end leaves
	/// defaultView hidden until ChangeSettingsToView(Default) shows it again.
	/// </summary>
	protected override void LocalizeNeededSubMenuElements()
	{
		GUIHelper.ChangeToAsianFontIfNeeded(sourceLabel:tabButton1.transform.Find("TabText").GetComponent<UILabel>(),newFont:parentScript.asianFontLoader.LoadCorrectAsianFont());
		tabButton1.transform.Find("TabText").GetComponent<UILabel>().text = TextManager.GetText("SETTINGS");
		
		GUIHelper.ChangeToAsianFontIfNeeded(sourceLabel:tabButton2.transform.Find("TabText").GetComponent<UILabel>(),newFont:parentScript.asianFontLoader.LoadCorrectAsianFont());
		tabButton2.transform.Find("TabText").GetComponent<UILabel>().text = TextManager.GetText("ABOUT_TAB");
		
		GUIHelper.ChangeToAsianFontIfNeeded(sourceLabel:tabButton3.transform.Find("TabText").GetComponent<UILabel>(),newFont:parentScript.asianFontLoader.LoadCorrectAsianFont());

		GUIHelper.ChangeToAsianFontIfNeeded(sourceLabel:tabButton4.transform.Find("TabText").GetComponent<UILabel>(),newFont:parentScript.asianFontLoader.LoadCorrectAsianFont());
		tabButton4.transform.Find("TabText").GetComponent<UILabel>().text = TextManager.GetText("NEWS_TAB");
		
		GUIHelper.ChangeToAsianFontIfNeeded(sourceLabel:defaultView.transform.Find("Label - Music").GetComponent<UILabel>(),newFont:parentScript.asianFontLoader.LoadCorrectAsianFont());
		defaultView.transform.Find("Label - Music").GetComponent<UILabel>().text = TextManager.GetText("MUSIC_COLON");
			
		GUIHelper.ChangeToAsianFontIfNeeded(sourceLabel:defaultView.transform.Find("Label - Sound Effects").GetComponent<UILabel>(),newFont:parentScript.asianFontLoader.LoadCorrectAsianFont());
		defaultView.transform.Find("Label - Sound Effects").GetComponent<UILabel>().text = TextManager.GetText("SOUND_EFFECTS_COLON");

		HideAllViews();
	}
	#region State Machine
	/// <summary>
	/// Asking for the current state returns early, so SetTabSelection never sees equal states from
	/// here. Each branch shows one section and hides the rest. PayInfo rebuilds its list every time
	/// it is entered. News toggles only the NewsScroll child, not newsSectionParent itself.
	/// </summary>
	private void SwapToState(SettingsMenuState newState)
	{
		if(newState == currentState)
		{
			Debug.Log("No state change since NEW is same as CURRENT");
			return;
		}
		
		if(newState == SettingsMenuState.Settings)
		{
			settingsSectionParent.SetActive(true);		
			AboutSectionParent.SetActive(false);
			
			newsSectionParent.transform.Find("NewsScroll").gameObject.SetActive(false);
			if(PayInfoParent != null){
            	
			    PayInfoParent.SetActive(false);
			}
		}
		else if(newState == SettingsMenuState.About)
		{
			settingsSectionParent.SetActive(false);
			
			AboutSectionParent.SetActive(true);	
			
			newsSectionParent.transform.Find("NewsScroll").gameObject.SetActive(false);
			if(PayInfoParent != null){
            	
			    PayInfoParent.SetActive(false);
			}		
		}
		else if(newState == SettingsMenuState.PayInfo)
		{
			settingsSectionParent.SetActive(false);
			
			AboutSectionParent.SetActive(false);
			
			newsSectionParent.transform.Find("NewsScroll").gameObject.SetActive(false);
			if(PayInfoParent != null){
			    PayInfoParent.SetActive(true);
			    updatePayInfo();
			}
		}
		else if(newState == SettingsMenuState.News)
		{
			settingsSectionParent.SetActive(false);
			
			AboutSectionParent.SetActive(false);
			 
			newsSectionParent.transform.Find("NewsScroll").gameObject.SetActive(true);
			if(PayInfoParent != null){
            	
			    PayInfoParent.SetActive(false);
			}		
		}
		
		// Must run before currentState changes, because it needs the old state to reset that tab's
		// look.
		SetTabSelection(currentState, newState);
		currentState = newState;
	}
	
	/// <summary>
	/// The old tab gets the transparent sprite, the inactive height and depth 13; the new tab gets
	/// the visible sprite, the active height and depth 14, so it draws above. None maps to no tab,
	/// so nothing is reset.
	/// </summary>
	private void SetTabSelection(SettingsMenuState oldState, SettingsMenuState newState)
	{
		if(oldState == newState){ return; }
		
		UISprite lastSprite = null;
		UIButton lastButton = null;
		int inactiveTabDepth = 13;
		int activeTabDepth = 14;
		
		if(oldState == SettingsMenuState.Settings)
		{
			lastSprite = tabButton1.transform.Find("Background").GetComponent<UISprite>();
			lastButton = tabButton1.GetComponent<UIButton>();
		}
		else if(oldState == SettingsMenuState.About)
		{
			lastSprite = tabButton2.transform.Find("Background").GetComponent<UISprite>();
			lastButton = tabButton2.GetComponent<UIButton>();
		}
		else if(oldState == SettingsMenuState.PayInfo)
		{
			lastSprite = tabButton3.transform.Find("Background").GetComponent<UISprite>();
			lastButton = tabButton3.GetComponent<UIButton>();
		}
		else if(oldState == SettingsMenuState.News)
		{
			lastSprite = tabButton4.transform.Find("Background").GetComponent<UISprite>();
			lastButton = tabButton4.GetComponent<UIButton>();
		}
		
		// The sprite and the button are always assigned together, so checking the sprite covers
		// both.
		if(lastSprite != null)
		{
			lastButton.normalSprite = GUIHelper.transparentTabSpriteName;
			lastSprite.spriteName = GUIHelper.transparentTabSpriteName;
			lastSprite.height = GUIHelper.nonActiveTabSpriteHeight;
			lastSprite.depth = inactiveTabDepth;
		}
		
		UISprite newSprite = null;
		UIButton newButton = null;
		
		if(newState == SettingsMenuState.Settings)
		{
			newSprite = tabButton1.transform.Find("Background").GetComponent<UISprite>();
			newButton = tabButton1.GetComponent<UIButton>();
		}
		else if(newState == SettingsMenuState.About)
		{
			newSprite = tabButton2.transform.Find("Background").GetComponent<UISprite>();
			newButton = tabButton2.GetComponent<UIButton>();
		}
		else if(newState == SettingsMenuState.PayInfo)
		{
			newSprite = tabButton3.transform.Find("Background").GetComponent<UISprite>();
			newButton = tabButton3.GetComponent<UIButton>();
		}
		else if(newState == SettingsMenuState.News)
		{
			newSprite = tabButton4.transform.Find("Background").GetComponent<UISprite>();
			newButton = tabButton4.GetComponent<UIButton>();
		}
		
		if(newSprite != null)
		{
			newButton.normalSprite = GUIHelper.visibleTabSpriteName;
			newSprite.spriteName = GUIHelper.visibleTabSpriteName;
			newSprite.height = GUIHelper.activeTabSpriteHeight;
			newSprite.depth = activeTabDepth;
		}
	}
	#endregion State Machine
	
	#region News Popup
	/// <summary>
	/// Builds news items from ServerGUIBridge.newsMessage, in place of those an earlier call made.
	/// It does nothing beyond that and hiding the template when there is no message or no topics.
	/// </summary>
	private void PopulateNewsItems()
	{
		GameObject toClone = newsSectionParent.transform.Find("NewsScroll/CloneableNewsItem").gameObject;
		
		toClone.SetActive(false);
		// Removes every sibling of the template, so calling this again does not stack duplicates.
		// Unity's Destroy is deferred, so the removed objects stay in the hierarchy until the end
		// of the frame.
		for (int i = toClone.transform.parent.childCount - 1; i >= 0; i--)
			if (toClone.transform.parent.GetChild(i) != toClone.transform)
				Destroy(toClone.transform.parent.GetChild(i).gameObject);
		
		if(ServerGUIBridge.newsMessage == null || ServerGUIBridge.newsMessage.mainTopics == null)
		{
			return;
		}
		
		int runningTotal = 0;
		
#region News Label Changing Magic
		// Topics are walked from last to first, and each item's height is added before it is
		// placed. Example: heights 200 for j=1 and 300 for j=0 put j=1 at y=200 and j=0 at y=500,
		// so topic 0 ends up on top. mainContents, secondaryContents and iconIds are indexed with
		// the same j.
		for (int j = ServerGUIBridge.newsMessage.mainTopics.Length - 1; j >= 0; j--) 
		{
			GameObject go = NGUITools.AddChild(toClone.transform.parent.gameObject, toClone);

			// iconIds are padded to two digits; 3 becomes "HD_news_image03".
			runningTotal += EditNewsItem(go.transform,TextManager.GetText("NEWS_TAB"),
					ServerGUIBridge.newsMessage.mainTopics[j],
					ServerGUIBridge.newsMessage.mainContents[j],
					ServerGUIBridge.newsMessage.secondaryContents[j],
					"HD_news_image" + ServerGUIBridge.newsMessage.iconIds[j].ToString("D2"));
			
			go.transform.localPosition = new Vector3(0, runningTotal,0);
			
			go.SetActive(true);
		}		
#endregion News Label Changing Magic
		
		toClone.transform.parent.GetComponent<UIScrollView>().ResetPosition();
	}
	
	/// <summary>
	/// Returns the item's height in its parent's units: the content background's height times its y
	/// scale, plus the topic background's height.
	/// </summary>
	private int EditNewsItem(Transform toEdit, string goName, string topic, string content, string additionalContent, string spriteName)
	{
		toEdit.Find("News Topic").GetComponent<UILabel>().text = topic;
		UILabel contentlab = toEdit.Find("News Content").GetComponent<UILabel>();
		contentlab.text = content;
		// ProcessText updates the label's height from the new text, and the sizing below depends
		// on that height.
		contentlab.ProcessText();

		bool contentExtraIsEmpty = false;

		UILabel contentExtralab = toEdit.Find("News ContentExtra").GetComponent<UILabel>();
		// Text shorter than two characters counts as no extra content.
		if(additionalContent == null || additionalContent.Length < 2)
		{
			additionalContent = string.Empty;
			contentExtralab.text = string.Empty;
			contentExtraIsEmpty = true;
		}
		else
		{
			contentExtralab.text = additionalContent;
			contentExtralab.ProcessText();
			// The extra label goes one content height plus one font size below the content label,
			// and 4 units to the right.
			contentExtralab.transform.localPosition = contentlab.transform.localPosition 
					+ new Vector3(4, -(contentlab.height + contentlab.fontSize), 0f);
		}

		toEdit.Find("news image").GetComponent<UISprite>().spriteName = spriteName;

		UISprite contentBG = toEdit.Find("BG Content").GetComponent<UISprite>();
        if (contentExtraIsEmpty)
		{
			// Example on a non-iPhone root: a content height of 200 gives max(310, 260) = 310; a
			// content height of 300 gives 360.
			contentBG.height = Mathf.Max(newsContentBGminHeight, (contentlab.height + newsContentBGSafetyZones));
		}
		else
		{
			// Example: content 200 + font 20 + padding 60 + extra 100 = 380, which is above the
			// 310 minimum.
			int contentBGwant = contentlab.height + contentlab.fontSize + newsContentBGSafetyZones + contentExtralab.height;
			contentBG.height = Mathf.Max(
				newsContentBGminHeight,
				contentBGwant);
		}


		if(AspectRatioHelper.IsUIRootIphoneHeight())
		{
			// Divides by the y scale so that the scaled on-screen height equals the computed
			// value. Example: scale 0.5 turns 154 into 308, and the return line multiplies it back
			// to 154.
			contentBG.height = Mathf.RoundToInt(contentBG.height / contentBG.transform.localScale.y);
		}
		
		// Every item gets the same name, the NEWS_TAB text.
		toEdit.name = goName;
		
		return Mathf.RoundToInt(contentBG.height * contentBG.transform.localScale.y) + toEdit.Find("BG Topic").GetComponent<UISprite>().height;
	}
	#endregion News Popup
    /// <summary>
    /// Rebuilds the payment list from the "PayList" PlayerPrefs string. It is a JSON object whose
    /// values are JSON strings, each holding price, itemName, orderId and time. It does nothing
    /// unless both pay-info nodes were found in Start.
    /// </summary>
    public void updatePayInfo(){
        
        if(PayInfoParent != null && clonePayInfo !=null){
            //先清除已存在的节点
            Transform[] trans = PayInfoParent.GetComponentsInChildren<Transform>();
            for (int i=0;i<trans.Length;i++){
                // Clones are named "payinfo N" below, so this name check removes the rows from an
                // earlier call but leaves the template.
                if(trans[i].gameObject != null && trans[i].name.Contains("payinfo")){
                    UnityEngine.Object.Destroy( trans[i].gameObject);    
                }
            }
			
			String jsonStr = PlayerPrefs.GetString("PayList", String.Empty);
			System.Collections.Hashtable jsonInfo = JsonParser.jsonDecode(jsonStr) as System.Collections.Hashtable;
			
			// A missing, empty or non-object PayList leaves the list empty, since the old rows
			// were already removed.
			if(jsonInfo == null || jsonInfo.Count <= 0){
			    return;
			}
			
			int count = 0;
			GameObject go = null;
			foreach (System.Collections.DictionaryEntry de in jsonInfo)
			{
				// A value that does not decode to a Hashtable gives null here. The lookups inside
				// the try then throw, which is swallowed, and the row is still shown with the
				// template's text.
				System.Collections.Hashtable jsonTable = JsonParser.jsonDecode(de.Value.ToString()) as System.Collections.Hashtable;
				go = NGUITools.AddChild(clonePayInfo.transform.parent.gameObject, clonePayInfo);
				go.name = "payinfo "+count;
						
				try {
				
					// PAYINFO_TEXT is filled with price, itemName and orderId, in that order.
					go.transform.Find("text").GetComponent<UILabel>().text = string.Format( TextManager.GetText("PAYINFO_TEXT"),
							System.Convert.ToString(jsonTable["price"]),
							System.Convert.ToString(jsonTable["itemName"]),
							System.Convert.ToString(jsonTable["orderId"]));
							
				    // time is read as seconds: it is multiplied by 10,000,000 to get DateTime
				    // ticks and then shifted by a fixed tick offset.
				    DateTime timestap = new DateTime((System.Convert.ToInt64(jsonTable["time"]) * 10000000) + 621355968000000000);
					go.transform.Find("time").GetComponent<UILabel>().text = timestap.ToLocalTime().ToString("U", new CultureInfo("zh-cn"));
					
				}catch {
				}
				
				go.SetActive(true);
				count++;
			}
			// The 0.1 s delay lets the deferred Destroy calls finish, so the grid lays out only
			// the new rows.
			Invoke("resetPayInfoPos", 0.1f);
        }
    }
	
	/// <summary>
	/// The grid is repositioned before the scroll view is reset, so the reset uses the final row
	/// layout.
	/// </summary>
	private void resetPayInfoPos(){
	    PayInfoParent.transform.Find("ScrollView/UIGrid").GetComponent<UIGrid>().Reposition();
		PayInfoParent.transform.Find("ScrollView").GetComponent<UIScrollView>().ResetPosition();
	}
}
