/*
 * A serializable stack of one bag item kind and its count.
 */
using System;

[Serializable]
public class BagItem
{
	public BagManager.BagItemType type;
	public int amount;

	public BagItem(BagManager.BagItemType type, int amount)
	{
		this.type = type;
		this.amount = amount;
	}
}
