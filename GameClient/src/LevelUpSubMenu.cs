/// <summary>
/// Congratulates on a new player level, a new HQ level or the war master title.
/// </summary>
public class LevelUpSubMenu : SubMenuBase
{
	public enum LevelUpMode
	{
		Level,
		Hq,
		Warmaster
	}

	public UILabel titleLabel;

	/// <summary>
	/// Defaults to Level, the first enum value, until SetLevelUpMode is called.
	/// </summary>
	private LevelUpMode mode;

	/// <summary>
	/// Call this before the menu is populated, because PopulateSubMenu reads mode to pick the title
	/// text.
	/// </summary>
	public void SetLevelUpMode(LevelUpMode newMode)
	{
		mode = newMode;
	}

	protected override void PopulateSubMenu()
	{
		switch (mode)
		{
			case LevelUpMode.Level:
				titleLabel.text = TextManager.GetText("LEVEL_CAPITAL") + GVar.Instance.user.level;
				break;
			case LevelUpMode.Hq:
				// Joins the localized HQ name, a space, the level caption and the HQ's current
				// level from the player base.
				titleLabel.text = LocalizationHelper.GetLocalizedBuildingType(Base.BuildingType.HQ) + " " + TextManager.GetText("LEVEL_CAPITAL") + GVar.Instance.playerBase.GetHQ().level;
				break;
			case LevelUpMode.Warmaster:
				titleLabel.text = TextManager.GetText("WARMASTER");
				break;
		}
	}

	public void CloseLevelUpButtonClicked()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}
