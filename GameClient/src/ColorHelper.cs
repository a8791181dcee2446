using UnityEngine;

/// <summary>
/// The text colours of the HUD, as colours and as NGUI colour tags ("[RRGGBB]" in front of a text
/// colours what follows).
/// </summary>
public static class ColorHelper
{
	public static readonly Color nameYellow = new Color(1f, 0.84f, 0.2f, 1f);
	public static readonly Color levelGreen = new Color(0.55f, 0.9f, 0.25f, 1f);
	public static readonly Color upgradeOrange = new Color(1f, 0.6f, 0.1f, 1f);
	public static readonly Color warMasterForBlueBGColor = new Color(1f, 0.92f, 0.55f, 1f);
	public static readonly Color donatedBy = new Color(0.6f, 0.8f, 1f, 1f);
	public static readonly Color plainWhite = Color.white;

	public const string positivePopupText = "[7FFF40]";
	public const string AlliancePopupText = "[40C8FF]";

	public static string ColorToNguiHex(Color color)
	{
		return "[" + ToHex(color.r) + ToHex(color.g) + ToHex(color.b) + "]";
	}

	private static string ToHex(float channel)
	{
		return Mathf.RoundToInt(Mathf.Clamp(channel, 0f, 1f) * 255f).ToString("X2");
	}
}
