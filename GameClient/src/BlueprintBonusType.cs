/// <summary>
/// The bonus a blueprint boost gives; BlueprintBoost keeps one as its bonusType.
/// </summary>
public enum BlueprintBonusType
{
	GoldMineBoost,
	DoubleBattleRank,
}
