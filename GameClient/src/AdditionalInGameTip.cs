/// <summary>
/// Kinds of extra in-game tips, numbered from NotInAlliance = 0.
/// </summary>
public enum AdditionalInGameTip
{
	NotInAlliance,
	UpgradeTroops,
	AttackEnemy,
	DevelopCards,
	RearmMines,
	AttackPlayer,
	WarAttack,
}
