/*
 * Enum helpers: a random value of any enum type, and the result for a resource the player lacks.
 */
using System;

public static class EnumHelper
{
	public static T RandomEnumValue<T>()
	{
		Array values = Enum.GetValues(typeof(T));
		// Unity's int Range excludes its max, so every index from 0 to Length-1 can come out.
		return (T)values.GetValue(UnityEngine.Random.Range(0, values.Length));
	}

	// The "not enough" result for a resource the player cannot afford.
	public static ActionResult GetActionResultFromResourceType(GameResource.ResourceType type)
	{
		switch (type)
		{
		case GameResource.ResourceType.Coins:
			return ActionResult.NotEnoughCoins;
		case GameResource.ResourceType.Supplies:
			return ActionResult.NotEnoughSupplies;
		case GameResource.ResourceType.AllianceMoney:
			return ActionResult.NotEnoughAllianceMoney;
		// Any other type, Medals included, reports NotEnoughMedals.
		default:
			return ActionResult.NotEnoughMedals;
		}
	}
}
