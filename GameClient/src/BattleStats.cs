using System;

// How a building came out of the last battle on its base.
[Serializable]
public class BattleStats
{
	// 0..1 of the building's health.
	public float healthAfterBattle = 1f;
	public bool isResurrectionStarted;
}
