/// <summary>
/// Shows the newest announcement once: showing it consumes it, so the HUD does not open it again.
/// </summary>
public class AnnouncementSubMenu : SubMenuBase
{
	public UILabel topicLabel;

	public UILabel contentLabel;

	public UILabel giftLabel;

	/// <summary>
	/// Only the first topic and content are shown. With no message or an empty topic list it
	/// returns early and leaves the labels and the message as they were.
	/// </summary>
	protected override void PopulateSubMenu()
	{
		AnnouncementsMessage announcement = ServerGUIBridge.announcementsMessage;
		if (announcement == null || announcement.mainTopics == null || announcement.mainTopics.Length == 0)
		{
			return;
		}
		topicLabel.text = announcement.mainTopics[0];
		contentLabel.text = announcement.mainContents != null && announcement.mainContents.Length > 0 ? announcement.mainContents[0] : string.Empty;
		giftLabel.text = announcement.giftMedalsForLatest > 0 ? StringHelper.GetSpaceToResourceAmount(announcement.giftMedalsForLatest) + StringHelper.medalsTag : string.Empty;
		if (announcement.giftMedalsForLatest > 0)
		{
			// The gift is granted while the announcement is shown, so clearing the message below
			// is what stops a second populate from granting it again.
			GVar.Instance.user.commondGiveMedals(announcement.giftMedalsForLatest);
		}
		GVar.Instance.user.lastSeenAnnouncementID = PaySDK.GetUpdataCode();
		ServerGUIBridge.announcementsMessage = null;
	}
}
