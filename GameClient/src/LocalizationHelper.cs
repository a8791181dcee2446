/// <summary>
/// Localized names and texts of the game's enums (keys "&lt;PREFIX&gt;_&lt;value name&gt;" in the
/// text file) and the per-language addresses of the legal pages.
/// </summary>
public static class LocalizationHelper
{
	public enum BoostType
	{
		Defense,
		Training,
		Develop,
		Resource
	}

	public const string legalPagesSite = "http://support-site.example/";

	public static string GetLocalizedBuildingType(Base.BuildingType buildingType)
	{
		return TextManager.GetText("BUILDING_NAME_" + buildingType);
	}

	public static string GetLocalizedUnitType(UnitBase.UnitType unitType)
	{
		return TextManager.GetText("UNIT_NAME_" + unitType);
	}

	public static string GetLocalizedCardString(BattleCardBase.CardType cardType)
	{
		return TextManager.GetText("CARD_NAME_" + cardType);
	}

	public static string GetDestroyableName(DestroyableBase.DestroyableType destroyableType)
	{
		return TextManager.GetText("DESTROYABLE_NAME_" + destroyableType);
	}

	public static string GetActionResultText(ActionResult actionResult)
	{
		return TextManager.GetText("ACTION_RESULT_" + actionResult);
	}

	/// <summary>
	/// A format text: {0} is the boost in percent.
	/// </summary>
	public static string GetBoostDescription(BoostType boostType)
	{
		return TextManager.GetText("BOOST_DESCRIPTION_" + boostType);
	}

	/// <summary>
	/// The code of the language's flag sprite ("HD_language_" + code).
	/// </summary>
	public static string GetFlagCode(LocalizationLanguages language)
	{
		switch (language)
		{
		case LocalizationLanguages.French: return "fr";
		case LocalizationLanguages.German: return "de";
		case LocalizationLanguages.Spanish: return "es";
		case LocalizationLanguages.Italian: return "it";
		case LocalizationLanguages.Russian: return "ru";
		case LocalizationLanguages.Japanese: return "ja";
		case LocalizationLanguages.Korean: return "ko";
		case LocalizationLanguages.Chinese: return "zh";
		case LocalizationLanguages.Gibberish: return "xx";
		default: return "en";
		}
	}

	public static string GetPrivacyPolicyUrl()
	{
		return GetLegalPageUrl("privacy");
	}

	public static string GetTosUrl()
	{
		return GetLegalPageUrl("tos");
	}

	public static string GetEulaUrl()
	{
		return GetLegalPageUrl("eula");
	}

	public static string GetTrustUrl()
	{
		return GetLegalPageUrl("trust");
	}

	private static string GetLegalPageUrl(string page)
	{
		return legalPagesSite + page + ".php?lang=" + GetFlagCode(TextManager.currentLanguage);
	}
}
