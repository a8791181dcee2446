using System;
using System.Collections.Generic;

// A campaign of single player missions (NPC bases), kept in the order they unlock.
[Serializable]
public class SinglePlayerCampaign
{
	public string bucketName;
	public List<SinglePlayerMission> missions = new List<SinglePlayerMission>();

	public SinglePlayerCampaign(string bucketName)
	{
		this.bucketName = bucketName;
	}

	public void AddMission(string levelName, int maxCoins, int maxSupplies)
	{
		missions.Add(new SinglePlayerMission(levelName, maxCoins, maxSupplies));
	}

	public SinglePlayerMission GetMission(int index)
	{
		return missions[index];
	}
}
