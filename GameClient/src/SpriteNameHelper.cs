/// <summary>
/// Sprite names in the UI atlases.
/// </summary>
public static class SpriteNameHelper
{
	public const string blueButtonSpriteName = "HD_button_blue";
	public const string redButtonSpriteName = "HD_button_red";

	/// <summary>
	/// Banner 1 is "HD_alliance_icon_color01".
	/// </summary>
	public static string GetAllianceBannerSpriteName(short banner)
	{
		// The "00" format pads to at least two digits: banner 7 gives color07, banner 12 gives
		// color12, and 123 keeps all three digits.
		return "HD_alliance_icon_color" + banner.ToString("00");
	}

	public static string GetAllianceFrameSmallSpriteName(short frame)
	{
		// Same padding as the banner: frame 3 gives "HD_alliance_icon_frames03_small".
		return "HD_alliance_icon_frames" + frame.ToString("00") + "_small";
	}

	public static string GetBigIconNameWithUnitType(UnitBase.UnitType unitType)
	{
		// The enum member's name is the suffix, so renaming a UnitType member changes the sprite
		// name asked for.
		return "HD_icon_unit_" + unitType.ToString();
	}

	public static string GetBigIconNameWithBattleCardType(BattleCardBase.CardType cardType)
	{
		// Likewise for BattleCardBase.CardType members.
		return "HD_icon_card_" + cardType.ToString();
	}

	public static string GetNormalRedBadgeSpriteName()
	{
		return "HD_badge_red";
	}

	public static string GetExclamationRedBadgeSpriteName()
	{
		return "HD_badge_red_exclamation";
	}

	/// <summary>
	/// The icon of a context menu button: "HD_context_Upgrade".
	/// </summary>
	public static string GetContextButtonSpriteName(InGameGUIController.ContextMenuButtonAction action)
	{
		return "HD_context_" + action.ToString();
	}
}
