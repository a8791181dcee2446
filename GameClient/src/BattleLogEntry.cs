/*
 * Plain serializable fields hold both sides of one battle: each side's id, name, alliance, banner
 * and frame, and its ranks after the attack. Stolen amounts, the rank change, the units and cards
 * used and the log flags follow.
 */
using System;

// One attack or defence of the player's battle log.
[Serializable]
public class BattleLogEntry
{
	public int replayId;
	public DateTime attackTime;
	public bool wasWarBattle;

	public long attackerId;
	public string attackerName;
	public int attackerAllianceId;
	public string attackerAllianceName;
	public short attackerAllianceBanner;
	public short attackerAllianceFrame;
	public int attackerRankAfterAttack;
	public int attackerAllianceRankAfterAttack;
	public bool wasAttackerWarMaster;

	public long defenderId;
	public string defenderName;
	public int defenderAllianceId;
	public string defenderAllianceName;
	public short defenderAllianceBanner;
	public short defenderAllianceFrame;
	public int defenderRankAfterAttack;
	public int defenderAllianceRankAfterAttack;
	public bool wasDefenderWarMaster;

	public int coinsStolen;
	public int suppliesStolen;
	public int allianceMoneyStolen;
	public short rankDelta;
	public byte victoryPercentage;
	public UnitBase.UnitType[] usedUnits;
	public byte[] usedUnitsAmounts;
	public BattleCardBase.CardType[] usedCards;

	public int ExpressionID;
	/// <summary>
	/// The two flags are separate, so an entry can be marked seen in the battle log and in the
	/// message log independently.
	/// </summary>
	public bool isCheckedInBattleLog;
	public bool isCheckedInMessageLog;
}
