/// <summary>
/// The PlayerPrefs keys the game stores its settings and counters under.
/// </summary>
public static class PlayerPrefsKeys
{
	public const string LoginCount = "LoginCount";
	public const string PaySucCount = "PaySucCount";
	public const string PayFailCount = "PayFailCount";
	public const string PayCancelCount = "PayCancelCount";
	public const string ShowNoActionTip = "ShowNoActionTip";
	public const string musicVolume = "musicVolume";
	public const string sfxVolume = "sfxVolume";
	public const string language = "language";
	public const string userId = "userId";
	public const string additionalId = "additionalId";
}
