using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the font of the current language when it is an Asian one: the prefab
/// Resources/Fonts/&lt;language&gt; carrying a UIFont. Other languages keep the labels' own fonts.
/// </summary>
public class AsianFontLoader : MonoBehaviour
{
	public const string fontFolder = "Fonts/";

	private Dictionary<LocalizationLanguages, UIFont> loadedFonts = new Dictionary<LocalizationLanguages, UIFont>();

	public UIFont LoadCorrectAsianFont()
	{
		if (!TextManager.IsAsianLanguage())
		{
			return null;
		}
		UIFont font;
		if (!loadedFonts.TryGetValue(TextManager.currentLanguage, out font))
		{
			GameObject prefab = Resources.Load(fontFolder + TextManager.currentLanguage) as GameObject;
			font = prefab != null ? prefab.GetComponent<UIFont>() : null;
			loadedFonts[TextManager.currentLanguage] = font;
		}
		return font;
	}
}
