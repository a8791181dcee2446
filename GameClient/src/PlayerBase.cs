using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

/// <summary>
/// A player's base: its buildings and destroyables, its army (unit slots of trained or training
/// units, the unit levels, the unit asked from the alliance), its battle card slots, the storage
/// its buildings give and its timed events. Saved whole by SaveSystem.
/// </summary>
[Serializable]
public class PlayerBase
{
	public List<BuildingBase> baseBuildings = new List<BuildingBase>();
	public List<DestroyableBase> baseDestroyables = new List<DestroyableBase>();
	// The units of the trained unit slots.
	public List<UnitBase> baseUnits = new List<UnitBase>();
	public List<UnitSlot> unitSlots = new List<UnitSlot>();
	public List<BattleCardSlot> cardSlots = new List<BattleCardSlot>();
	public UnitLevels[] currentUnitLevels;
	public Base.RequestUnitSlot requestUnitSlot = new Base.RequestUnitSlot();
	public Base.TerrainType terrainType = Base.TerrainType.Sand;
	public int maxCoinsStorage;
	public int maxSupplyStorage;
	public int maxAllianceMoneyStorage;
	// The replays of the battles on this base; a replay's id is its index.
	public List<ReplayObject> replays = new List<ReplayObject>();
	public int replayId;
	private int nextUnitId = 1;

	// Not saved: rebuilt from the slots and boosts when a save is loaded.
	[NonSerialized]
	public GameEventSystem gameEventSystem = new GameEventSystem();

	public PlayerBase()
	{
		List<UnitLevels> levels = new List<UnitLevels>();
		foreach (UnitBase.UnitType type in Enum.GetValues(typeof(UnitBase.UnitType)))
		{
			if (type != UnitBase.UnitType.NONE && type != UnitBase.UnitType.Raider)
			{
				levels.Add(new UnitLevels(type));
			}
		}
		currentUnitLevels = levels.ToArray();
	}

	[OnDeserialized]
	private void ScheduleTimedEvents(StreamingContext context)
	{
		gameEventSystem = new GameEventSystem();
		foreach (UnitSlot slot in unitSlots)
		{
			if (!slot.IsEmpty() && !slot.isTrained)
			{
				gameEventSystem.AddEvent(new GameEvent(GameEventType.Training, slot.trainingEndTime, slot.buildingId));
			}
		}
		foreach (BattleCardSlot slot in cardSlots)
		{
			if (!slot.IsEmpty() && !slot.isDeveloped)
			{
				gameEventSystem.AddEvent(new GameEvent(GameEventType.Development, slot.developEndTime, slot.buildingId));
			}
		}
		foreach (BuildingBase b in baseBuildings)
		{
			if (b.boostEndTime > GVar.Instance.timestamp)
			{
				gameEventSystem.AddEvent(new GameEvent(GameEventType.BoostEnded, b.boostEndTime, b.id));
			}
		}
	}

	/// <summary>
	/// Runs the base's clock, once a frame: finishes the builds, upgrades and destructions that
	/// are due (they raise their instant events) and the unit research that is due, and fires the
	/// timed events that are due.
	/// </summary>
	public void UpdateBase(DateTime currentTime)
	{
		foreach (BuildingBase b in baseBuildings.ToArray())
		{
			if (b.IsBuildingUnderWork() && b.buildingCompletedTime <= currentTime)
			{
				b.CompleteBuilding(this);
			}
			else if (b.IsUpgradeUnderWork() && b.upgradeCompletedTime <= currentTime)
			{
				b.CompleteUpgrade(this);
			}
		}
		foreach (DestroyableBase d in baseDestroyables.ToArray())
		{
			if (d.IsDestructionUnderWork() && d.destructEndTime <= currentTime)
			{
				d.CompleteDestruction(this);
			}
		}
		ResearchCenter researchCenter = GetResearchCenter();
		if (researchCenter != null && researchCenter.IsResearchUnderWork() && researchCenter.researchEndTime <= currentTime)
		{
			researchCenter.CompleteResearch(this);
		}
		gameEventSystem.CheckListAndProcessHappenedEvents(currentTime);
	}

	/// <summary>
	/// Places a new building of the type at the position, under construction for its build time
	/// (finished at once when that is 0). Its id follows the highest id of the base's buildings
	/// and destroyables, which share the ids.
	/// </summary>
	public BuildingBase AddNewBuilding(Base.BuildingType type, Vector2i position)
	{
		BuildingBase building = NewBuildingOfType(type);
		int id = 0;
		baseBuildings.ForEach(b => id = Math.Max(id, b.id));
		baseDestroyables.ForEach(d => id = Math.Max(id, d.id));
		building.id = id + 1;
		building.buildingType = type;
		building.xPos = position.x;
		building.yPos = position.y;
		building.buildingStartedTime = GVar.Instance.timestamp;
		building.lastTimeHarvested = GVar.Instance.timestamp;
		building.buildingCompletedTime = GVar.Instance.timestamp + BuildingBase.SpeedUpBuildTime(GVar.Instance.GetBuildingBuildTime(type, 1));
		baseBuildings.Add(building);
		if (building.buildingCompletedTime <= GVar.Instance.timestamp)
		{
			building.CompleteBuilding(this);
		}
		return building;
	}

	private static BuildingBase NewBuildingOfType(Base.BuildingType type)
	{
		switch (type)
		{
		case Base.BuildingType.Tesla:
			return new Tesla();
		case Base.BuildingType.Hangar:
			return new Hangar();
		case Base.BuildingType.EliteBarracks:
			return new EliteBarracks();
		case Base.BuildingType.VehicleFactory:
			return new VehicleFactory();
		case Base.BuildingType.ResearchCenter:
			return new ResearchCenter();
		case Base.BuildingType.Reserve:
			return new Reserve();
		}
		return new BuildingBase();
	}

	public void RemoveBuilding(int id)
	{
		baseBuildings.RemoveAll(b => b.id == id);
	}

	public BuildingBase GetBuildingWithId(int id)
	{
		return baseBuildings.Find(b => b.id == id);
	}

	public DestroyableBase GetDestroyableWithId(int id)
	{
		return baseDestroyables.Find(d => d.id == id);
	}

	public BuildingBase[] GetBuildingsArray()
	{
		return baseBuildings.ToArray();
	}

	// Buildings under construction count too.
	public int CountBuildingsOfType(Base.BuildingType type)
	{
		return baseBuildings.FindAll(b => b.buildingType == type).Count;
	}

	public BuildingBase GetHQ()
	{
		return GetFirstBuildingOfType(Base.BuildingType.HQ);
	}

	public BuildingBase GetBarracks()
	{
		return GetFirstBuildingOfType(Base.BuildingType.Barracks);
	}

	public BuildingBase GetTechnologyCenter()
	{
		return GetFirstBuildingOfType(Base.BuildingType.TechnologyCenter);
	}

	public EliteBarracks GetEliteBarracks()
	{
		return GetFirstBuildingOfType(Base.BuildingType.EliteBarracks) as EliteBarracks;
	}

	public Hangar GetHangar()
	{
		return GetFirstBuildingOfType(Base.BuildingType.Hangar) as Hangar;
	}

	public VehicleFactory GetVehicleFactory()
	{
		return GetFirstBuildingOfType(Base.BuildingType.VehicleFactory) as VehicleFactory;
	}

	public ResearchCenter GetResearchCenter()
	{
		return GetFirstBuildingOfType(Base.BuildingType.ResearchCenter) as ResearchCenter;
	}

	private BuildingBase GetFirstBuildingOfType(Base.BuildingType type)
	{
		return baseBuildings.Find(b => b.buildingType == type);
	}

	// 0 when the building is missing or still being built.
	private static int LevelOf(BuildingBase building)
	{
		return building != null ? building.level : 0;
	}

	// Each finished construction yard (VIP ones too) gives an engineer.
	public int CountConstructionYards()
	{
		return baseBuildings.FindAll(b => (b.buildingType == Base.BuildingType.ConstructionYard
			|| b.buildingType == Base.BuildingType.ConstructionYard_VIP) && !b.IsBuildingUnderWork()).Count;
	}

	public int GetFreeEngineers()
	{
		int busy = baseBuildings.FindAll(OccupiesEngineer).Count + baseDestroyables.FindAll(d => d.IsDestructionUnderWork()).Count;
		return Math.Max(0, CountConstructionYards() - busy);
	}

	// Upgrades take an engineer; builds too, except of mines, construction yards and decorations,
	// which are placed without one (InGameGUIController.OkButtonClicked).
	private static bool OccupiesEngineer(BuildingBase b)
	{
		if (b.IsUpgradeUnderWork())
		{
			return true;
		}
		return b.IsBuildingUnderWork() && !b.DoesSupport(BuildingBase.BuildingActions.Rearm)
			&& b.buildingType != Base.BuildingType.ConstructionYard && b.buildingType != Base.BuildingType.ConstructionYard_VIP
			&& !GVar.Instance.IsBuildingDecoration(b.buildingType);
	}

	// The engineer's work that costs the fewest medals to finish now; null when none runs.
	public BuildingBase GetCheapestToFinishBuildingUnderConstruction()
	{
		BuildingBase cheapest = null;
		foreach (BuildingBase b in baseBuildings.FindAll(OccupiesEngineer))
		{
			if (cheapest == null || TimeLeft(b) < TimeLeft(cheapest))
			{
				cheapest = b;
			}
		}
		return cheapest;
	}

	private static TimeSpan TimeLeft(BuildingBase b)
	{
		return b.IsBuildingUnderWork() ? b.GetBuildTimeRemaining() : b.GetUpgradeTimeRemaining();
	}

	public DestroyableBase GetCheapestToFinishDestroyable()
	{
		DestroyableBase cheapest = null;
		foreach (DestroyableBase d in baseDestroyables)
		{
			if (d.IsDestructionUnderWork() && (cheapest == null || d.GetDestructTimeRemaining() < cheapest.GetDestructTimeRemaining()))
			{
				cheapest = d;
			}
		}
		return cheapest;
	}

	/// <summary>
	/// The storage of the finished buildings, at their levels.
	/// </summary>
	public void RecalculateStorage()
	{
		maxCoinsStorage = 0;
		maxSupplyStorage = 0;
		maxAllianceMoneyStorage = 0;
		foreach (BuildingBase b in baseBuildings)
		{
			if (!b.IsBuildingUnderWork())
			{
				maxCoinsStorage += GVar.Instance.GetBuildingStorage(b.buildingType, b.level, GameResource.ResourceType.Coins);
				maxSupplyStorage += GVar.Instance.GetBuildingStorage(b.buildingType, b.level, GameResource.ResourceType.Supplies);
				maxAllianceMoneyStorage += GVar.Instance.GetBuildingStorage(b.buildingType, b.level, GameResource.ResourceType.AllianceMoney);
			}
		}
	}

	// The HQ's level gives the number of unit slots; none before the HQ and a barracks are built.
	public void AddEmptyUnitSlotsIfNeeded()
	{
		int hqLevel = LevelOf(GetHQ());
		int amount = hqLevel > 0 && GetBarracks() != null ? GVar.Instance.GetUnitSlotAmount(hqLevel) : 0;
		while (unitSlots.Count < amount)
		{
			unitSlots.Add(new UnitSlot());
		}
	}

	// The technology center's level gives the number of card slots.
	public void AddEmptyBattleCardSlotsIfNeeded()
	{
		int amount = GVar.Instance.GetBattleCardSlotAmount(LevelOf(GetTechnologyCenter()));
		while (cardSlots.Count < amount)
		{
			cardSlots.Add(new BattleCardSlot());
		}
	}

	public int GetAmountOfEmptySlots()
	{
		return unitSlots.FindAll(s => s.IsEmpty()).Count;
	}

	public int GetAmountOfEmptyBattleCardSlots()
	{
		return cardSlots.FindAll(s => s.IsEmpty()).Count;
	}

	// -1 when every slot is taken.
	public int FindFirstEmptyUnitSlot()
	{
		return unitSlots.FindIndex(s => s.IsEmpty());
	}

	public bool IsThereAtLeastOneTrainedUnitSlot()
	{
		return unitSlots.Exists(s => !s.IsEmpty() && s.isTrained);
	}

	/// <summary>
	/// Puts trained units into the slot at once (a unit from the bag): unitSize units with new
	/// ids, belonging to the building.
	/// </summary>
	public void addUnitSlot(int slotIndex, UnitBase.UnitType unitType, byte unitSize, int buildingId)
	{
		UnitSlot slot = unitSlots[slotIndex];
		slot.unitType = unitType;
		slot.buildingId = buildingId;
		slot.ids = new List<int>(GetNextXUnitIdsAndIncreaseAfter(unitSize));
		SetTrained(slot);
	}

	// A developed card into the first empty card slot (a card from the bag).
	public void addCardSlot(BattleCardBase.CardType cardType)
	{
		BattleCardSlot slot = cardSlots.Find(s => s.IsEmpty());
		slot.cardType = cardType;
		slot.isDeveloped = true;
	}

	/// <summary>
	/// Called by the Training event: every slot whose training has ended by currentTime gets its
	/// units.
	/// </summary>
	public void CheckIfTrainingIsDoneAndUpdateIfNeeded(DateTime currentTime)
	{
		foreach (UnitSlot slot in unitSlots)
		{
			if (!slot.IsEmpty() && !slot.isTrained && slot.trainingEndTime <= currentTime)
			{
				SetTrained(slot);
			}
		}
	}

	// Called by the Development event, as training is.
	public void CheckIfDevelopmentIsDoneAndUpdateIfNeeded(DateTime currentTime)
	{
		foreach (BattleCardSlot slot in cardSlots)
		{
			if (!slot.IsEmpty() && !slot.isDeveloped && slot.developEndTime <= currentTime)
			{
				slot.isDeveloped = true;
			}
		}
	}

	private void SetTrained(UnitSlot slot)
	{
		slot.isTrained = true;
		foreach (int id in slot.ids)
		{
			baseUnits.Add(new UnitBase(id, slot.unitType));
		}
	}

	/// <summary>
	/// The next amount unit ids; the following call starts after them.
	/// </summary>
	public IEnumerable<int> GetNextXUnitIdsAndIncreaseAfter(byte amount)
	{
		List<int> ids = new List<int>();
		for (int i = 0; i < amount; i++)
		{
			ids.Add(nextUnitId + i);
		}
		nextUnitId += amount;
		return ids;
	}

	// levelIfUnknown for a type the base has no levels of.
	public byte GetUnitSizeLevelOfUnit(UnitBase.UnitType unitType, int levelIfUnknown)
	{
		foreach (UnitLevels levels in currentUnitLevels)
		{
			if (levels.type == unitType)
			{
				return levels.unitSizeLevel;
			}
		}
		return (byte)levelIfUnknown;
	}

	/// <summary>
	/// Pays for one unit of the type and puts it into the first empty slot, trained in the building
	/// after the units it already trains.
	/// </summary>
	public ActionResult StartUnitTraining(UnitBase.UnitType unitType, BuildingBase building)
	{
		int slotIndex = FindFirstEmptyUnitSlot();
		if (slotIndex < 0)
		{
			return ActionResult.NoSpaceInUnitSlots;
		}
		GameResource price = GVar.Instance.GetUnitPrice(unitType);
		if (!GVar.Instance.user.CanAfford(price))
		{
			return EnumHelper.GetActionResultFromResourceType(price.type);
		}
		GVar.Instance.user.UseResource(price);
		UnitSlot slot = unitSlots[slotIndex];
		slot.unitType = unitType;
		slot.buildingId = building.id;
		slot.isTrained = false;
		slot.ids = new List<int>(GetNextXUnitIdsAndIncreaseAfter(GVar.Instance.GetUnitSizeAtLevel(unitType, GetUnitSizeLevelOfUnit(unitType, 1))));
		slot.trainingEndTime = GetTrainingEndTime(building.id) + GVar.Instance.GetUnitTrainingTime(unitType);
		gameEventSystem.AddEvent(new GameEvent(GameEventType.Training, slot.trainingEndTime, building.id));
		if (GVar.Instance.loadFromNet)
		{
			NetClient.SendAddUnitCommand(unitType, 1, building.id, true);
		}
		return ActionResult.Success;
	}

	/// <summary>
	/// Takes the building's last unit of the type that is not trained yet out of its slot and gives
	/// half its price back, as a cancelled build does, as much as the storage takes; the units after
	/// it move up. False when there is none.
	/// </summary>
	public bool CancelUnitTraining(UnitBase.UnitType unitType, BuildingBase building)
	{
		UnitSlot slot = null;
		foreach (UnitSlot s in unitSlots)
		{
			if (s.unitType == unitType && s.buildingId == building.id && !s.isTrained && (slot == null || s.trainingEndTime > slot.trainingEndTime))
			{
				slot = s;
			}
		}
		if (slot == null)
		{
			return false;
		}
		GameResource refund = GVar.Instance.GetUnitPrice(unitType);
		refund.amount = Math.Min((int)(refund.amount * 0.5f), GVar.Instance.user.HowMuchCanStillCollect(refund.type));
		GVar.Instance.user.GiveResource(refund);
		gameEventSystem.RemoveEvent(GameEventType.Training, slot.trainingEndTime);
		// The unit in training gives back only the time it had left.
		TimeSpan gained = GVar.Instance.GetUnitTrainingTime(unitType);
		if (slot.trainingEndTime - GVar.Instance.timestamp < gained)
		{
			gained = slot.trainingEndTime - GVar.Instance.timestamp;
		}
		foreach (UnitSlot s in unitSlots)
		{
			if (s.buildingId == building.id && !s.IsEmpty() && !s.isTrained && s.trainingEndTime > slot.trainingEndTime)
			{
				gameEventSystem.ResetTrainingCompleteTime(s.trainingEndTime, s.trainingEndTime - gained);
				s.trainingEndTime -= gained;
			}
		}
		unitSlots[unitSlots.IndexOf(slot)] = new UnitSlot();
		if (GVar.Instance.loadFromNet)
		{
			NetClient.SendAddUnitCommand(unitType, 1, building.id, false);
		}
		return true;
	}

	// When the building's units in training are all trained; now when it trains none.
	public DateTime GetTrainingEndTime(int buildingId)
	{
		DateTime end = GVar.Instance.timestamp;
		foreach (UnitSlot slot in unitSlots)
		{
			if (slot.buildingId == buildingId && !slot.IsEmpty() && !slot.isTrained && slot.trainingEndTime > end)
			{
				end = slot.trainingEndTime;
			}
		}
		return end;
	}

	public int GetFinishTrainingNowMedalsNeed(int buildingId)
	{
		return GVar.Instance.ConvertTimeToMedals(GetTrainingEndTime(buildingId) - GVar.Instance.timestamp);
	}

	/// <summary>
	/// Pays medals to end the building's training now; its Training events then mark the slots
	/// trained.
	/// </summary>
	public ActionResult FinishUnitTrainingNow(int buildingId)
	{
		// Nothing in training: no medals, nothing sent.
		if (GetTrainingEndTime(buildingId) <= GVar.Instance.timestamp)
		{
			return ActionResult.Success;
		}
		GameResource medals = new GameResource(GetFinishTrainingNowMedalsNeed(buildingId), GameResource.ResourceType.Medals);
		if (!GVar.Instance.user.CanAfford(medals))
		{
			return ActionResult.NotEnoughMedals;
		}
		GVar.Instance.user.UseResource(medals);
		foreach (UnitSlot slot in unitSlots)
		{
			if (slot.buildingId == buildingId && !slot.IsEmpty() && !slot.isTrained)
			{
				gameEventSystem.ResetTrainingCompleteTime(slot.trainingEndTime, GVar.Instance.timestamp);
				slot.trainingEndTime = GVar.Instance.timestamp;
			}
		}
		if (GVar.Instance.loadFromNet)
		{
			NetClient.SendFinishUnitTrainingCommand(buildingId);
		}
		return ActionResult.Success;
	}

	public GameResource GetAllMinesRearmingPrice()
	{
		GameResource price = new GameResource(0, GameResource.ResourceType.Coins);
		foreach (BuildingBase mine in GetMinesToRearm())
		{
			price = price + GVar.Instance.GetBuildingRearmCost(mine.buildingType, mine.level);
		}
		return price;
	}

	public ActionResult RearmAllMines()
	{
		GameResource price = GetAllMinesRearmingPrice();
		if (!GVar.Instance.user.CanAfford(price))
		{
			return EnumHelper.GetActionResultFromResourceType(price.type);
		}
		foreach (BuildingBase mine in GetMinesToRearm())
		{
			mine.RearmMine();
		}
		return ActionResult.Success;
	}

	private List<BuildingBase> GetMinesToRearm()
	{
		return baseBuildings.FindAll(b => b.needRearming && b.DoesSupport(BuildingBase.BuildingActions.Rearm));
	}

	public GameResource GetAllTeslasReloadPrice()
	{
		GameResource price = new GameResource(0, GameResource.ResourceType.Coins);
		foreach (BuildingBase tesla in GetTeslasToReload())
		{
			price = price + GVar.Instance.GetBuildingReloadCost(tesla);
		}
		return price;
	}

	public ActionResult ReloadAllTeslas()
	{
		GameResource price = GetAllTeslasReloadPrice();
		if (!GVar.Instance.user.CanAfford(price))
		{
			return EnumHelper.GetActionResultFromResourceType(price.type);
		}
		foreach (BuildingBase tesla in GetTeslasToReload())
		{
			tesla.ReloadTesla();
		}
		return ActionResult.Success;
	}

	private List<BuildingBase> GetTeslasToReload()
	{
		return baseBuildings.FindAll(b => b is Tesla && ((Tesla)b).loadedAmount < GVar.Instance.teslaLoadedAmountMax);
	}

	public void ChangeTerrain(Base.TerrainType newTerrainType, bool sendToServer)
	{
		terrainType = newTerrainType;
		if (sendToServer && GVar.Instance.loadFromNet)
		{
			NetClient.SendTerrainChangeCommand(newTerrainType);
		}
	}

	public ReplayObject GetReplayObject(int id)
	{
		return id >= 0 && id < replays.Count ? replays[id] : null;
	}

	// For the base preview page: "type,x,y,level" of each building, separated by ';'.
	public string GetBuildingsUrlParameter()
	{
		List<string> entries = new List<string>();
		foreach (BuildingBase b in baseBuildings)
		{
			entries.Add((int)b.buildingType + "," + b.xPos + "," + b.yPos + "," + b.level);
		}
		return string.Join(";", entries.ToArray());
	}
}
