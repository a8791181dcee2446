// What a unit research raises: the matching level of UnitLevels.
public enum ResearchType
{
	Damage,
	Health,
	UnitSize,
}
