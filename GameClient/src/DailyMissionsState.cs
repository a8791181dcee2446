/// <summary>
/// The daily missions states: generated, started, ended but claimable, or on cooldown.
/// </summary>
public enum DailyMissionsState
{
	MissionsGenerated,
	MissionsStarted,
	MissionsTimeEndedButClaimable,
	CooldownOn,
}
