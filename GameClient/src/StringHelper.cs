using System.Text;

/// <summary>
/// Number formatting for the HUD, and the NGUI symbol tags of the resource icons that follow an
/// amount ("250" + medalsTag).
/// </summary>
public static class StringHelper
{
	public const string coinsTag = ":coins:";
	public const string steelTag = ":steel:";
	public const string medalsTag = ":medals:";
	public const string allianceTag = ":tokens:";

	public static string GetSpaceToResourceAmount(int amount)
	{
		return GetSpaceToResourceAmount(amount.ToString());
	}

	/// <summary>
	/// Groups the digits in threes with spaces: "1234567" gives "1 234 567", "-4500" gives "-4 500".
	/// </summary>
	public static string GetSpaceToResourceAmount(string amount)
	{
		int start = amount.StartsWith("-") ? 1 : 0;
		StringBuilder result = new StringBuilder(amount.Substring(0, start));
		for (int i = start; i < amount.Length; i++)
		{
			if (i > start && (amount.Length - i) % 3 == 0)
			{
				result.Append(' ');
			}
			result.Append(amount[i]);
		}
		return result.ToString();
	}
}
