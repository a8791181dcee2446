/// <summary>
/// The languages the texts can be shown in. The settings menu's flag buttons are named
/// "Flag &lt;value&gt;". Gibberish is a test language, not offered to players.
/// </summary>
public enum LocalizationLanguages
{
	English,
	French,
	German,
	Spanish,
	Italian,
	Russian,
	Japanese,
	Korean,
	Chinese,
	Gibberish
}
