using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small jobs on NGUI widgets shared by the HUD and its menus.
/// </summary>
public static class GUIHelper
{
	// Two taps on buttons sharing a click time must be this far apart (seconds).
	public const float minClickInterval = 0.3f;
	public const int activeTabSpriteHeight = 90;
	public const int nonActiveTabSpriteHeight = 76;
	public const string visibleTabSpriteName = "HD_tab_active";
	public const string transparentTabSpriteName = "HD_tab_transparent";

	private static Dictionary<UISprite, int> threePartBarFullWidths = new Dictionary<UISprite, int>();
	private static Dictionary<UILabel, int> originalFontSizes = new Dictionary<UILabel, int>();

	/// <summary>
	/// True, and the click time is moved to now, when the last accepted click was long enough ago.
	/// </summary>
	public static bool IsGoodClickTimeFor(ref float lastClickTime)
	{
		float now = Time.realtimeSinceStartup;
		if (lastClickTime > 0f && now - lastClickTime < minClickInterval)
		{
			return false;
		}
		lastClickTime = now;
		return true;
	}

	/// <summary>
	/// Asian languages need their own font; newFont is null when the current language does not.
	/// </summary>
	public static void ChangeToAsianFontIfNeeded(UILabel sourceLabel, UIFont newFont)
	{
		if (newFont != null)
		{
			sourceLabel.bitmapFont = newFont;
		}
	}

	/// <summary>
	/// Scales the label's own font size (not an already scaled one), so repeated calls do not add up.
	/// </summary>
	public static void ScaleFontSize(UILabel label, float rate)
	{
		int originalSize;
		if (!originalFontSizes.TryGetValue(label, out originalSize))
		{
			originalSize = label.fontSize;
			originalFontSizes[label] = originalSize;
		}
		label.fontSize = Mathf.RoundToInt(originalSize * rate);
	}

	/// <summary>
	/// The vignette is stretched to the screen's aspect ratio.
	/// </summary>
	public static void AdjustVignette(GameObject vignette)
	{
		UIWidget widget = vignette.GetComponent<UISprite>();
		widget.width = Mathf.CeilToInt(AspectRatioHelper.GetAr() * widget.height);
	}

	public static void SetBannerAndFrame(UISprite banner, UISprite frame, short bannerNumber, short frameNumber, bool bigFrame)
	{
		banner.spriteName = SpriteNameHelper.GetAllianceBannerSpriteName(bannerNumber);
		frame.spriteName = bigFrame ? "HD_alliance_icon_frames" + frameNumber.ToString("00") : SpriteNameHelper.GetAllianceFrameSmallSpriteName(frameNumber);
	}

	/// <summary>
	/// A bar of left cap, stretching middle and right cap (left pivots). The middle gets value (0..1)
	/// of its width in the scene and the right cap follows its end; an empty bar hides all three.
	/// </summary>
	public static void SetValueForThreePartBar(UISprite[] parts, float value)
	{
		// NaN (0 / 0) counts as empty.
		value = value > 0f ? Mathf.Min(value, 1f) : 0f;
		int fullWidth;
		if (!threePartBarFullWidths.TryGetValue(parts[1], out fullWidth))
		{
			fullWidth = parts[1].width;
			threePartBarFullWidths[parts[1]] = fullWidth;
		}
		foreach (UISprite part in parts)
		{
			part.enabled = value > 0f;
		}
		parts[1].width = Mathf.RoundToInt(fullWidth * value);
		Vector3 rightCap = parts[2].transform.localPosition;
		parts[2].transform.localPosition = new Vector3(parts[1].transform.localPosition.x + parts[1].width, rightCap.y, rightCap.z);
	}

	/// <summary>
	/// Enables or disables the button and greys its "Sprite" child the way the button greys itself.
	/// </summary>
	public static void UpdateBasicButtonState(GameObject button, bool enableButton)
	{
		UIButton uiButton = button.GetComponent<UIButton>();
		uiButton.isEnabled = enableButton;
		button.transform.Find("Sprite").GetComponent<UISprite>().color = enableButton ? Color.white : uiButton.disabledColor;
	}
}
