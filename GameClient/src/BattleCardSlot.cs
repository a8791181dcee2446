using System;

// A place for one battle card: empty (NONE), or a card being developed or developed.
[Serializable]
public class BattleCardSlot
{
	public BattleCardBase.CardType cardType = BattleCardBase.CardType.NONE;
	// The technology center that develops the card.
	public int buildingId = -1;
	public DateTime developEndTime;
	public bool isDeveloped;

	public bool IsEmpty()
	{
		return cardType == BattleCardBase.CardType.NONE;
	}
}
