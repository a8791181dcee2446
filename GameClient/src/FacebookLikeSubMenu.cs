/*
 * Shows a sub-menu whose labels, filled once per instance with a possibly Asian font, invite a
 * like for a medal reward. Each showing increments the user's shown counter and, in network mode,
 * sends a command to the server. Both the like and close paths go through CloseFacebookLikeDialog,
 * which returns the GUI to its basic state.
 */
using System;

public class FacebookLikeSubMenu : SubMenuBase
{
    private const string LocalizedFacebookLikeTextKey = "FACEBOOK_LIKE_DESCRIPTION";
    private const string LocalizedFacebookLikeMenuTextKey = "FACEBOOK_LIKE_BUTTON";

    /// <summary>
    /// Set after the first population, so the label lookups and text assignment run once while the
    /// show counter still grows every time.
    /// </summary>
    private bool isLocalized;

    private float facebookLikeSubMenuLastClickTime;

    public FacebookLikeSubMenu()
        : base()
    { }

// ----------------------------------- ПУБЛИЧНЫЕ МЕТОДЫ -----------------------------------

    protected override void PopulateSubMenu()
    {
        if (!isLocalized)
        {
            var fbLikeDescriptionLabelText = targetParent.transform.Find("DudeAndBubble/TextWrapper/FacebookLikeText");
            var fbLikeDescriptionLabel = fbLikeDescriptionLabelText.GetComponent<UILabel>();
            GUIHelper.ChangeToAsianFontIfNeeded(fbLikeDescriptionLabel, parentScript.asianFontLoader.LoadCorrectAsianFont());
            // The description's format placeholder receives the configured medal reward count.
            fbLikeDescriptionLabel.text = String.Format(TextManager.GetText(LocalizedFacebookLikeTextKey), GVar.Instance.likeUsInFacebookRewardMedals);

            var fbLikeButtonTextWrapper = targetParent.transform.Find("Button - Like/Label");
            var fbLikeButtonLabel = fbLikeButtonTextWrapper.GetComponent<UILabel>();
            GUIHelper.ChangeToAsianFontIfNeeded(fbLikeButtonLabel, parentScript.asianFontLoader.LoadCorrectAsianFont());
            fbLikeButtonLabel.text = TextManager.GetText(LocalizedFacebookLikeMenuTextKey);

            isLocalized = true;
        }
        GVar.Instance.user.howManyTimesFacebookLikeHasBeenShown++;
        if (GVar.Instance.loadFromNet)
        {
            NetClient.SendCommand("FacebookLikePopupShown", 0);
        }
    }

    // The like button: the reward's medals come once (User.TryToClaimFacebookLikeBonus), then the dialog closes.
    public void LikeButtonClicked()
    {
        // The claim runs before the click-time check, so a rejected quick click still attempts it.
        GVar.Instance.user.TryToClaimFacebookLikeBonus();
        CloseFacebookLikeDialog();
    }

    public void CloseFacebookLikeDialog()
    {
        // Updates the last-click time through ref.
        if (!GUIHelper.IsGoodClickTimeFor(ref facebookLikeSubMenuLastClickTime))
        {
            return;
        }

        parentScript.ChangeStateTo(InGameGUIController.InGameGUIState.Basic, true);
    }
}
