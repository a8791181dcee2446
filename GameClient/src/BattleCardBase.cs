// A battle card, developed in the technology center and played in battle.
public class BattleCardBase
{
	// The int values are sent to the server and stored in the bag items.
	public enum CardType
	{
		ArtilleryStrike,
		Assault,
		Medic,
		Speed,
		EMP,
		Armour,
		Nuke,
		Airstrike,
		NONE,
	}
}
