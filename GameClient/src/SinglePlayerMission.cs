/*
 * Holds one mission's level name and its coin and supply caps. The constructor leaves stars at 0
 * and unlocked false.
 */
using System;

[Serializable]
public class SinglePlayerMission
{
	public string levelName;
	public int maxCoins;
	public int maxSupplies;
	public int stars;
	public bool unlocked;

	public SinglePlayerMission(string levelName, int maxCoins, int maxSupplies)
	{
		this.levelName = levelName;
		this.maxCoins = maxCoins;
		this.maxSupplies = maxSupplies;
	}
}
