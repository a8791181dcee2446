/*
 * A count of blueprints of one type, serializable.
 */
using System;

[Serializable]
public class BlueprintItem
{
	public BlueprintType blueprintType;
	public int amount;

	public BlueprintItem(BlueprintType blueprintType, int amount)
	{
		this.blueprintType = blueprintType;
		this.amount = amount;
	}
}
