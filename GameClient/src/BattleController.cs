// The battle's state kept between scenes: the random generator of the blueprint rewards, seeded by
// the server so both sides draw the same blueprints.
public class BattleController
{
	public System.Random blueprintRandom = new System.Random();

	public void InitBlueprintRandom(int seed)
	{
		blueprintRandom = new System.Random(seed);
	}
}
