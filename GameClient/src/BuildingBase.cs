using System;
using UnityEngine;

/// <summary>
/// A building of a base: its type, level and cell, its construction, upgrade and boost times and
/// what the player does with it. Level 0 means it is still being built. The actions are done on
/// the player's own base (GVar.playerBase); NetClient is told when the game is online.
/// </summary>
[Serializable]
public class BuildingBase
{
	// The int values are sent to the server with the building's id.
	public enum BuildingActions
	{
		Harvest,
		Train,
		Develop,
		Research,
		Upgrade,
		Boost,
		Rearm,
		Reload,
		FinishBuildNow,
		FinishUpgradeNow,
		CancelUpgrade,
	}

	public int id;
	public Base.BuildingType buildingType;
	public int level;
	public int xPos;
	public int yPos;
	public int armourLevel;
	public DateTime buildingStartedTime;
	public DateTime buildingCompletedTime;
	// Both are MinValue while no upgrade runs.
	public DateTime upgradeStartedTime = DateTime.MinValue;
	public DateTime upgradeCompletedTime = DateTime.MinValue;
	public DateTime boostStartTime;
	public DateTime boostEndTime;
	public DateTime lastTimeHarvested;
	public bool needRearming;
	public BattleStats battleStats = new BattleStats();

	[NonSerialized]
	private Transform sceneTransform;

	/// <summary>
	/// The building's scene object; unless one was set, the first use makes an empty one.
	/// </summary>
	public Transform transform
	{
		get
		{
			if (sceneTransform == null)
			{
				sceneTransform = NewSceneObject("Building" + id, xPos, yPos);
			}
			return sceneTransform;
		}
		set { sceneTransform = value; }
	}

	// An empty object at the cell, with the GUITarget child the HUD puts its bubbles and timers on.
	public static Transform NewSceneObject(string name, int xPos, int yPos)
	{
		Transform sceneObject = new GameObject(name).transform;
		sceneObject.position = Positioner.GetWorldCoordinateFromMapPosition(new Vector2i(xPos, yPos));
		new GameObject(GVar.Instance.GUITarget).transform.parent = sceneObject;
		return sceneObject;
	}

	// The resource the building is paid with.
	public GameResource.ResourceType costType
	{
		get { return GVar.Instance.GetBuildingBuildCost(buildingType).type; }
	}

	public BuildingBaseMapCheck GetMapCheck()
	{
		return new BuildingBaseMapCheck(id, xPos, yPos);
	}

	public bool IsBuildingUnderWork()
	{
		return level == 0;
	}

	public bool IsUpgradeUnderWork()
	{
		return upgradeCompletedTime != DateTime.MinValue;
	}

	public TimeSpan GetBuildTimeRemaining()
	{
		return TimeLeftUntil(buildingCompletedTime);
	}

	public TimeSpan GetUpgradeTimeRemaining()
	{
		return TimeLeftUntil(upgradeCompletedTime);
	}

	public int GetFinishBuildingNowMedalsNeed()
	{
		return GVar.Instance.ConvertTimeToMedals(GetBuildTimeRemaining());
	}

	public int GetUpgradeNowMedalsNeed()
	{
		return GVar.Instance.ConvertTimeToMedals(GetUpgradeTimeRemaining());
	}

	public ActionResult FinishBuildingNow()
	{
		// Nothing to finish (the speed-up menu stays open after a finish): no medals, no new level.
		if (!IsBuildingUnderWork())
		{
			return ActionResult.Success;
		}
		if (!PayMedals(GetFinishBuildingNowMedalsNeed()))
		{
			return ActionResult.NotEnoughMedals;
		}
		SendToServer(BuildingActions.FinishBuildNow);
		CompleteBuilding(GVar.Instance.playerBase);
		return ActionResult.Success;
	}

	public ActionResult FinishUpgradeNow()
	{
		if (!IsUpgradeUnderWork())
		{
			return ActionResult.Success;
		}
		if (!PayMedals(GetUpgradeNowMedalsNeed()))
		{
			return ActionResult.NotEnoughMedals;
		}
		SendToServer(BuildingActions.FinishUpgradeNow);
		CompleteUpgrade(GVar.Instance.playerBase);
		return ActionResult.Success;
	}

	/// <summary>
	/// Starts the upgrade to the next level with a free engineer, paying its price; an upgrade that
	/// takes no time is done at once.
	/// </summary>
	public ActionResult StartUpgrade()
	{
		GameResource cost = GVar.Instance.GetBuildingUpgradeCost(buildingType, level + 1);
		if (level >= GVar.Instance.GetBuildingMaxLevel(buildingType))
		{
			return ActionResult.AlreadyAtMaxLevel;
		}
		if (GVar.Instance.playerBase.GetFreeEngineers() < 1)
		{
			return ActionResult.NotEnoughEngineers;
		}
		if (!GVar.Instance.user.CanAfford(cost))
		{
			return EnumHelper.GetActionResultFromResourceType(cost.type);
		}
		GVar.Instance.user.UseResource(cost);
		upgradeStartedTime = GVar.Instance.timestamp;
		upgradeCompletedTime = upgradeStartedTime + SpeedUpBuildTime(GVar.Instance.GetBuildingBuildTime(buildingType, level + 1));
		SendToServer(BuildingActions.Upgrade);
		if (upgradeCompletedTime <= upgradeStartedTime)
		{
			CompleteUpgrade(GVar.Instance.playerBase);
		}
		return ActionResult.Success;
	}

	/// <summary>
	/// Stops the upgrade and gives half its cost back, as much as the storage still takes.
	/// </summary>
	public void CancelUpgrade()
	{
		GameResource refund = GVar.Instance.GetBuildingUpgradeCost(buildingType, level + 1);
		refund.amount = Math.Min((int)(refund.amount * 0.5f), GVar.Instance.user.HowMuchCanStillCollect(refund.type));
		GVar.Instance.user.GiveResource(refund);
		upgradeStartedTime = DateTime.MinValue;
		upgradeCompletedTime = DateTime.MinValue;
		SendToServer(BuildingActions.CancelUpgrade);
	}

	// Called when the build is done, by time (PlayerBase.UpdateBase) or with medals.
	public void CompleteBuilding(PlayerBase owner)
	{
		level = 1;
		lastTimeHarvested = GVar.Instance.timestamp;
		WorkDone(owner, GameEventType.BuildingBuild);
	}

	public void CompleteUpgrade(PlayerBase owner)
	{
		level++;
		upgradeStartedTime = DateTime.MinValue;
		upgradeCompletedTime = DateTime.MinValue;
		WorkDone(owner, GameEventType.BuildingUpgrade);
	}

	// A new level can change the storage and the number of unit and card slots.
	private void WorkDone(PlayerBase owner, GameEventType eventType)
	{
		owner.RecalculateStorage();
		owner.AddEmptyUnitSlotsIfNeeded();
		owner.AddEmptyBattleCardSlotsIfNeeded();
		owner.gameEventSystem.DoInstantEvent(eventType, id);
	}

	public bool DoesSupport(BuildingActions action)
	{
		switch (action)
		{
		case BuildingActions.Harvest:
			return buildingType == Base.BuildingType.OilWell || buildingType == Base.BuildingType.SupplyFactory;
		case BuildingActions.Train:
			return buildingType == Base.BuildingType.Barracks || buildingType == Base.BuildingType.EliteBarracks
				|| buildingType == Base.BuildingType.Hangar || buildingType == Base.BuildingType.VehicleFactory;
		case BuildingActions.Develop:
			return buildingType == Base.BuildingType.TechnologyCenter;
		case BuildingActions.Research:
			return buildingType == Base.BuildingType.ResearchCenter;
		case BuildingActions.Rearm:
			return buildingType == Base.BuildingType.APMine || buildingType == Base.BuildingType.ATMine
				|| buildingType == Base.BuildingType.AAMine || buildingType == Base.BuildingType.EMPMine;
		case BuildingActions.Reload:
			return buildingType == Base.BuildingType.Tesla;
		case BuildingActions.Boost:
			return IsDefenceBoostBuilding() || DoesSupport(BuildingActions.Train) || DoesSupport(BuildingActions.Develop)
				|| DoesSupport(BuildingActions.Harvest);
		case BuildingActions.Upgrade:
			return GVar.Instance.GetBuildingMaxLevel(buildingType) > 1;
		}
		return true;
	}

	public bool IsDefenceBoostBuilding()
	{
		return buildingType == Base.BuildingType.Bunker || buildingType == Base.BuildingType.SniperTower
			|| buildingType == Base.BuildingType.Tesla;
	}

	// The defence buildings are the ones that take reinforcement (armourLevel).
	public bool IsArmourUpgradeBuilding()
	{
		return IsDefenceBoostBuilding();
	}

	public bool CanHarvest()
	{
		return DoesSupport(BuildingActions.Harvest) && GetHarvestableAmount() > 0;
	}

	/// <summary>
	/// Moves what the building has produced into the user's storage; what does not fit stays in
	/// the building.
	/// </summary>
	public GameResource Harvest()
	{
		GameResource rate = GetProductionPerHour();
		int produced = GetProducedAmount();
		int collected = GetHarvestableAmount();
		lastTimeHarvested = GVar.Instance.timestamp;
		if (collected < produced)
		{
			lastTimeHarvested -= TimeSpan.FromHours((produced - collected) / (double)rate.amount);
		}
		GameResource harvest = new GameResource(collected, rate.type);
		GVar.Instance.user.GiveResource(harvest);
		SendToServer(BuildingActions.Harvest);
		return harvest;
	}

	public int GetBoostPrice()
	{
		return GVar.Instance.GetBuildingBoostPrice(buildingType, level);
	}

	public ActionResult StartBoostNow()
	{
		GameResource price = new GameResource(GetBoostPrice(), GameResource.ResourceType.AllianceMoney);
		if (!GVar.Instance.user.CanAfford(price))
		{
			return ActionResult.NotEnoughAllianceMoney;
		}
		GVar.Instance.user.UseResource(price);
		SendToServer(BuildingActions.Boost);
		ActivateBoost((int)TimeSpan.FromHours(GVar.Instance.buildingBoostLengthHours).TotalSeconds);
		return ActionResult.Success;
	}

	/// <summary>
	/// Boosts the building for the given seconds more; the boost's end is a BoostEnded event.
	/// </summary>
	public void ActivateBoost(int seconds)
	{
		GameEventSystem events = GVar.Instance.playerBase.gameEventSystem;
		DateTime now = GVar.Instance.timestamp;
		if (boostEndTime > now)
		{
			events.RemoveEvent(GameEventType.BoostEnded, boostEndTime);
		}
		else
		{
			boostStartTime = now;
			boostEndTime = now;
		}
		boostEndTime = boostEndTime.AddSeconds(seconds);
		events.AddEvent(new GameEvent(GameEventType.BoostEnded, boostEndTime, id));
	}

	public ActionResult RearmMine()
	{
		GameResource cost = GVar.Instance.GetBuildingRearmCost(buildingType, level);
		if (!GVar.Instance.user.CanAfford(cost))
		{
			return EnumHelper.GetActionResultFromResourceType(cost.type);
		}
		GVar.Instance.user.UseResource(cost);
		needRearming = false;
		SendToServer(BuildingActions.Rearm);
		return ActionResult.Success;
	}

	// Only for a Tesla.
	public ActionResult ReloadTesla()
	{
		GameResource cost = GVar.Instance.GetBuildingReloadCost(this);
		if (!GVar.Instance.user.CanAfford(cost))
		{
			return EnumHelper.GetActionResultFromResourceType(cost.type);
		}
		GVar.Instance.user.UseResource(cost);
		((Tesla)this).loadedAmount = GVar.Instance.teslaLoadedAmountMax;
		SendToServer(BuildingActions.Reload);
		return ActionResult.Success;
	}

	// A build, upgrade or destruction takes the time of the tables divided by the user's build speed-up.
	public static TimeSpan SpeedUpBuildTime(TimeSpan time)
	{
		return TimeSpan.FromTicks((long)(time.Ticks / GVar.Instance.user.BuildSpeedUp));
	}

	private GameResource GetProductionPerHour()
	{
		GameResource rate = GVar.Instance.GetBuildingProductionPerHour(buildingType, level);
		User user = GVar.Instance.user;
		return rate * (rate.type == GameResource.ResourceType.Coins ? user.GoldSpeedUp : user.SteelSpeedUp);
	}

	// Produced since the last harvest, boosted hours counting (1 + productionBuildingBoostFactor)
	// times, up to what the building holds.
	private int GetProducedAmount()
	{
		if (IsBuildingUnderWork())
		{
			return 0;
		}
		DateTime now = GVar.Instance.timestamp;
		double hours = (now - lastTimeHarvested).TotalHours;
		DateTime boostFrom = boostStartTime > lastTimeHarvested ? boostStartTime : lastTimeHarvested;
		DateTime boostTo = boostEndTime < now ? boostEndTime : now;
		if (boostTo > boostFrom)
		{
			hours += (boostTo - boostFrom).TotalHours * GVar.Instance.productionBuildingBoostFactor;
		}
		return Math.Min((int)(GetProductionPerHour().amount * hours), GVar.Instance.GetBuildingHarvestCapacity(buildingType, level));
	}

	private int GetHarvestableAmount()
	{
		return Math.Min(GetProducedAmount(), GVar.Instance.user.HowMuchCanStillCollect(GetProductionPerHour().type));
	}

	private static TimeSpan TimeLeftUntil(DateTime endTime)
	{
		TimeSpan left = endTime - GVar.Instance.timestamp;
		return left > TimeSpan.Zero ? left : TimeSpan.Zero;
	}

	private static bool PayMedals(int amount)
	{
		GameResource medals = new GameResource(amount, GameResource.ResourceType.Medals);
		if (!GVar.Instance.user.CanAfford(medals))
		{
			return false;
		}
		GVar.Instance.user.UseResource(medals);
		return true;
	}

	private void SendToServer(BuildingActions action)
	{
		if (GVar.Instance.loadFromNet)
		{
			NetClient.SendBuildingCommand(id, action);
		}
	}
}
