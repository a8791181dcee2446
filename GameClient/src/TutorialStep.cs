// The tutorial's steps in the order they are played; the HUD compares steps with < and >=.
public enum TutorialStep
{
	EnterName,
	BuildStructures1,
	HQ5,
	SteelYard6,
	MgTower7,
	Barracks7,
	Vault7,
	GoldMine8,
	SteelMill8,
	BuildMarine1,
	BuildTroops3,
	AttackButtonClicked,
	Finished,
}
