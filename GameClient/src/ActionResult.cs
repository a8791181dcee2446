// What an action of the player on his base came to; LocalizationHelper.GetActionResultText words it.
public enum ActionResult
{
	Success,
	Succeeded,
	Ok,
	NotEnoughCoins,
	NotEnoughSupplies,
	NotEnoughMedals,
	NotEnoughAllianceMoney,
	NotEnoughEngineers,
	NoSpaceInUnitSlots,
	NoSpaceInCardSlots,
	AlreadyAtMaxLevel,
	ErrorBoostNotFound,
}
