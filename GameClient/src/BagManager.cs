/*
 * Describes what each bag item kind grants. A static table keyed by BagItemType holds one
 * BagItemInfo per kind and is built once through the Res, Speed, Unit and Card helpers.
 * GetItemInfoByType reads from that table, and every kind except None has exactly one entry in it.
 */
using System;
using System.Collections.Generic;

// The bag's item kinds and what each one holds. The enum order is the numbering the server, the
// redeem codes and the promotion strings ("type:amount") use.
public class BagManager
{
	/// <summary>
	/// Values run from None = 0 in declaration order, so BuildSpeed_5m is 1 and Card_Nuke is 48.
	/// Inserting a member anywhere but the end renumbers every member after it.
	/// </summary>
	public enum BagItemType
	{
		/// <summary>
		/// None has no table entry, so GetItemInfoByType(None) throws KeyNotFoundException.
		/// </summary>
		None,
		BuildSpeed_5m,
		SupplieSpeed_1h_2,
		CoinsSpeed_1h_2,
		Res_Supplies_2k,
		Res_Supplies_5k,
		Res_Coins_2k,
		Res_Coins_5k,
		Unit_Rifleman,
		BuildSpeed_30m,
		SupplieSpeed_2h_2,
		CoinsSpeed_2h_2,
		Res_Supplies_10k,
		Res_Supplies_20k,
		Res_Supplies_50k,
		Res_Coins_10k,
		Res_Coins_20k,
		Res_Coins_50k,
		Unit_Grenadier,
		Unit_LightArmouredCar,
		BuildSpeed_1h,
		SupplieSpeed_6h_2,
		CoinsSpeed_6h_2,
		Res_Supplies_100k,
		Res_Supplies_150k,
		Res_Supplies_200k,
		Res_Coins_100k,
		Res_Coins_150k,
		Res_Coins_200k,
		Unit_Paratrooper,
		Unit_ArmouredFightingVehicle,
		Unit_AttackHelicopter,
		BuildSpeed_1d,
		SupplieSpeed_1d_2,
		CoinsSpeed_1d_2,
		Unit_MissileTank,
		Unit_MissileTrooper,
		Unit_BombRobot,
		Unit_Drone,
		Unit_Gunship,
		Unit_Jetpack,
		Unit_Hovercraft,
		Card_ArtilleryStrike,
		Card_Assault,
		Card_Medic,
		Card_Speed,
		Card_EMP,
		Card_Armour,
		Card_Nuke,
	}

	// The speed-up kind goes by three names in the menus.
	public enum ItemMainType
	{
		Resource,
		SpeedUp,
		/// <summary>
		/// Speedup and Bonus are aliases equal to SpeedUp (1), so a switch cannot give them
		/// separate cases.
		/// </summary>
		Speedup = SpeedUp,
		Bonus = SpeedUp,
		/// <summary>
		/// Unit follows Bonus, whose value is 1, so Unit is 2 and Card is 3; the aliases add no new
		/// values.
		/// </summary>
		Unit,
		Card,
	}

	// SubType is a GameResource.ResourceType, GVar.SpeedUp, UnitBase.UnitType or
	// BattleCardBase.CardType after MainType; Param is a resource amount; time is a speed-up's length.
	public class BagItemInfo
	{
		public ItemMainType MainType;
		/// <summary>
		/// Held as an int so one field can carry any of the four enums; cast it back to the enum
		/// type that MainType selects.
		/// </summary>
		public int SubType;
		/// <summary>
		/// Units and cards carry 1 here and speed-ups carry 0.
		/// </summary>
		public int Param;
		/// <summary>
		/// TimeSpan.Zero for every kind except a speed-up.
		/// </summary>
		public TimeSpan time;

		/// <summary>
		/// Stores the values as given, without checking them.
		/// </summary>
		public BagItemInfo(ItemMainType mainType, int subType, int param, TimeSpan time)
		{
			MainType = mainType;
			SubType = subType;
			Param = param;
			this.time = time;
		}
	}

	/// <summary>
	/// Built when the class is initialized, and a key listed twice would make that initialization
	/// throw. Entries are grouped by effect rather than by enum order, and lookups do not depend on
	/// that order.
	/// </summary>
	static Dictionary<BagItemType, BagItemInfo> items = new Dictionary<BagItemType, BagItemInfo>()
	{
		{ BagItemType.BuildSpeed_5m, Speed(GVar.SpeedUp.BuildSpeed, 0, 5) },
		{ BagItemType.BuildSpeed_30m, Speed(GVar.SpeedUp.BuildSpeed, 0, 30) },
		{ BagItemType.BuildSpeed_1h, Speed(GVar.SpeedUp.BuildSpeed, 1, 0) },
		{ BagItemType.BuildSpeed_1d, Speed(GVar.SpeedUp.BuildSpeed, 24, 0) },
		{ BagItemType.SupplieSpeed_1h_2, Speed(GVar.SpeedUp.SteelSpeed, 1, 0) },
		{ BagItemType.SupplieSpeed_2h_2, Speed(GVar.SpeedUp.SteelSpeed, 2, 0) },
		{ BagItemType.SupplieSpeed_6h_2, Speed(GVar.SpeedUp.SteelSpeed, 6, 0) },
		{ BagItemType.SupplieSpeed_1d_2, Speed(GVar.SpeedUp.SteelSpeed, 24, 0) },
		{ BagItemType.CoinsSpeed_1h_2, Speed(GVar.SpeedUp.GoldSpeed, 1, 0) },
		{ BagItemType.CoinsSpeed_2h_2, Speed(GVar.SpeedUp.GoldSpeed, 2, 0) },
		{ BagItemType.CoinsSpeed_6h_2, Speed(GVar.SpeedUp.GoldSpeed, 6, 0) },
		{ BagItemType.CoinsSpeed_1d_2, Speed(GVar.SpeedUp.GoldSpeed, 24, 0) },
		{ BagItemType.Res_Supplies_2k, Res(GameResource.ResourceType.Supplies, 2000) },
		{ BagItemType.Res_Supplies_5k, Res(GameResource.ResourceType.Supplies, 5000) },
		{ BagItemType.Res_Supplies_10k, Res(GameResource.ResourceType.Supplies, 10000) },
		{ BagItemType.Res_Supplies_20k, Res(GameResource.ResourceType.Supplies, 20000) },
		{ BagItemType.Res_Supplies_50k, Res(GameResource.ResourceType.Supplies, 50000) },
		{ BagItemType.Res_Supplies_100k, Res(GameResource.ResourceType.Supplies, 100000) },
		{ BagItemType.Res_Supplies_150k, Res(GameResource.ResourceType.Supplies, 150000) },
		{ BagItemType.Res_Supplies_200k, Res(GameResource.ResourceType.Supplies, 200000) },
		{ BagItemType.Res_Coins_2k, Res(GameResource.ResourceType.Coins, 2000) },
		{ BagItemType.Res_Coins_5k, Res(GameResource.ResourceType.Coins, 5000) },
		{ BagItemType.Res_Coins_10k, Res(GameResource.ResourceType.Coins, 10000) },
		{ BagItemType.Res_Coins_20k, Res(GameResource.ResourceType.Coins, 20000) },
		{ BagItemType.Res_Coins_50k, Res(GameResource.ResourceType.Coins, 50000) },
		{ BagItemType.Res_Coins_100k, Res(GameResource.ResourceType.Coins, 100000) },
		{ BagItemType.Res_Coins_150k, Res(GameResource.ResourceType.Coins, 150000) },
		{ BagItemType.Res_Coins_200k, Res(GameResource.ResourceType.Coins, 200000) },
		{ BagItemType.Unit_Rifleman, Unit(UnitBase.UnitType.Rifleman) },
		{ BagItemType.Unit_Grenadier, Unit(UnitBase.UnitType.Grenadier) },
		{ BagItemType.Unit_MissileTrooper, Unit(UnitBase.UnitType.MissileTrooper) },
		{ BagItemType.Unit_Paratrooper, Unit(UnitBase.UnitType.Paratrooper) },
		{ BagItemType.Unit_LightArmouredCar, Unit(UnitBase.UnitType.LightArmouredCar) },
		{ BagItemType.Unit_ArmouredFightingVehicle, Unit(UnitBase.UnitType.ArmouredFightingVehicle) },
		{ BagItemType.Unit_BombRobot, Unit(UnitBase.UnitType.BombRobot) },
		{ BagItemType.Unit_MissileTank, Unit(UnitBase.UnitType.MissileTank) },
		{ BagItemType.Unit_AttackHelicopter, Unit(UnitBase.UnitType.AttackHelicopter) },
		{ BagItemType.Unit_Drone, Unit(UnitBase.UnitType.Drone) },
		{ BagItemType.Unit_Gunship, Unit(UnitBase.UnitType.Gunship) },
		{ BagItemType.Unit_Jetpack, Unit(UnitBase.UnitType.Jetpack) },
		{ BagItemType.Unit_Hovercraft, Unit(UnitBase.UnitType.Hovercraft) },
		{ BagItemType.Card_ArtilleryStrike, Card(BattleCardBase.CardType.ArtilleryStrike) },
		{ BagItemType.Card_Assault, Card(BattleCardBase.CardType.Assault) },
		{ BagItemType.Card_Medic, Card(BattleCardBase.CardType.Medic) },
		{ BagItemType.Card_Speed, Card(BattleCardBase.CardType.Speed) },
		{ BagItemType.Card_EMP, Card(BattleCardBase.CardType.EMP) },
		{ BagItemType.Card_Armour, Card(BattleCardBase.CardType.Armour) },
		{ BagItemType.Card_Nuke, Card(BattleCardBase.CardType.Nuke) },
	};

	public static BagItemInfo GetItemInfoByType(BagItemType type)
	{
		// Returns the shared table instance, not a copy, so changing its public fields changes
		// what every later caller gets.
		return items[type];
	}

	static BagItemInfo Res(GameResource.ResourceType type, int amount)
	{
		// For example, Res_Coins_50k becomes Resource with the Coins subtype, Param 50000 and zero
		// time.
		return new BagItemInfo(ItemMainType.Resource, (int)type, amount, TimeSpan.Zero);
	}

	static BagItemInfo Speed(GVar.SpeedUp type, int hours, int minutes)
	{
		// Speed(BuildSpeed, 24, 0) gives a one-day TimeSpan and Speed(BuildSpeed, 0, 30) gives
		// thirty minutes; Param stays 0.
		return new BagItemInfo(ItemMainType.SpeedUp, (int)type, 0, new TimeSpan(hours, minutes, 0));
	}

	static BagItemInfo Unit(UnitBase.UnitType type)
	{
		// Grants a single unit: Param is 1 and the time is zero.
		return new BagItemInfo(ItemMainType.Unit, (int)type, 1, TimeSpan.Zero);
	}

	static BagItemInfo Card(BattleCardBase.CardType type)
	{
		// Same shape as Unit, with the card type as SubType.
		return new BagItemInfo(ItemMainType.Card, (int)type, 1, TimeSpan.Zero);
	}
}
