/*
 * xUnit tests of the User model. The constructor resets the engine and the shared GVar singleton,
 * then installs a fresh User, a player base holding only an HQ, and a fixed clock. These tests
 * check resources, medal purchases, bag items, both month cards and main-task progress. Each test
 * reads time only from g.timestamp, so the tests move the clock by assigning it. Joining the
 * "Engine" collection stops xUnit from running these tests in parallel with others that share this
 * global state.
 */
using System;
using Base;
using UnityEngine;
using Xunit;
using Item = BagManager.BagItemType;
using Res = GameResource.ResourceType;

// The player: resources, bag items, the two month cards, the main tasks.
[Collection("Engine")]
public class UserTests : IDisposable
{
	static readonly DateTime Day1 = new DateTime(2026, 3, 10, 10, 0, 0);
	readonly GVar g = GVar.Instance;
	readonly User u = new User();

	/// <summary>
	/// xUnit builds a new instance for each test, so this setup runs before every test and no state
	/// carries over between tests.
	/// </summary>
	public UserTests()
	{
		EngineHost.Reset();
		g.LoadCsvAndForceInit(null);
		g.user = u;
		g.loadFromNet = false;
		g.playerMap = new PlayerMap();
		g.timestamp = Day1;
		g.playerBase = new PlayerBase();
		g.playerBase.AddNewBuilding(BuildingType.HQ, new Vector2i(18, 18));
		// Cleared here so that the month-card test can show that BuyVip sets it.
		IAPAgent.shouldWeUpdateVip = false;
		GameRulesTests.Hud();
	}

	public void Dispose()
	{
		GameRulesTests.DropHud();
	}

	[Fact]
	public void ResourcesAreGivenUsedAndBoughtWithMedals()
	{
		u.coins = 500; u.supplies = 300; u.medals = 20; u.allianceMoney = 40;
		u.GiveResource(new GameResource(100, Res.Coins));
		u.GiveResource(new GameResource(5, Res.Medals));
		u.UseResource(new GameResource(200, Res.Supplies));
		// Coins 500+100, supplies 300-200 and medals 20+5; alliance money is read through
		// GetResourceAmount rather than its field.
		Assert.Equal(new[] { 600, 100, 25, 40 }, new[] { u.coins, u.supplies, u.medals, u.GetResourceAmount(Res.AllianceMoney) });
		Assert.Equal(850, u.totalGoldEarned);
		Assert.Equal(200, u.totalSteelUsed);
		Assert.True(u.CanAfford(new GameResource(600, Res.Coins)));
		Assert.False(u.CanAfford(new GameResource(601, Res.Coins)));
		// The shortfall is the requested amount minus what the user holds: 500 - 25 = 475.
		Assert.Equal(475, u.HowMuchMoreIsNeededFor(new GameResource(500, Res.Medals)).amount);

		// A medal for each started 100; the HQ stores 2000 of each.
		Assert.True(u.BuyWithMedals(new GameResource(1050, Res.Coins)));
		Assert.Equal(1650, u.coins);
		Assert.Equal(14, u.medals);
		// 1500 supplies needs 15 medals but only 14 remain, so the purchase fails and nothing
		// changes. Medals can never be bought with medals.
		Assert.False(u.BuyWithMedals(new GameResource(1500, Res.Supplies)));
		Assert.False(u.CanBuyWithMedals(new GameResource(1, Res.Medals)));
		Assert.Equal(new[] { 100, 14 }, new[] { u.supplies, u.medals });
		// Remaining room is HQ capacity minus holdings: 2000 - 1650 = 350 coins and 2000 - 100 =
		// 1900 supplies.
		Assert.Equal(350, u.HowMuchCanStillCollect(Res.Coins));
		Assert.Equal(1900, u.HowMuchCanStillCollect(Res.Supplies));
	}

	[Fact]
	public void BagItemsAddUpAndAreUsedForWhatTheyHold()
	{
		// Adding an item that is already in the bag stacks onto it (2 + 1 = 3). Adding zero
		// creates no entry, so the bag ends with two entries.
		u.addBagItem(Item.Res_Coins_5k, 2, false);
		u.addBagItem(Item.Res_Coins_5k, 1, false);
		u.addBagItem(Item.Card_Nuke, 0, false);
		u.setBagItemAmount(Item.Card_Medic, 4);
		Assert.Equal(3, u.GetBagItemAmount(Item.Res_Coins_5k));
		Assert.Equal(4, u.GetBagItemAmount(Item.Card_Medic));
		Assert.Equal(2, u.BagItem.Count);
		u.setBagItemAmount(Item.Card_Medic, 0);
		Assert.Equal(0, u.GetBagItemAmount(Item.Card_Medic));

		// Each 5k coin item gives 5000 to a fresh User with 0 coins, so using two gives 10000 and
		// leaves one in the bag.
		u.userBagItem(Item.Res_Coins_5k, 2, -1);
		Assert.Equal(10000, u.coins);
		Assert.Equal(1, u.GetBagItemAmount(Item.Res_Coins_5k));
		// No supply items are in the bag, so using one gives nothing.
		u.userBagItem(Item.Res_Supplies_5k, 1, -1);
		Assert.Equal(0, u.supplies);

		// Two 5 minute speed-ups take 10 minutes off a build; a unit fills the first empty unit slot.
		BuildingBase barracks = g.playerBase.AddNewBuilding(BuildingType.Barracks, new Vector2i(2, 2));
		DateTime end = barracks.buildingCompletedTime;
		u.addBagItem(Item.BuildSpeed_5m, 2, false);
		u.userBagItem(Item.BuildSpeed_5m, 2, barracks.id);
		// The speed-ups are applied through the building id, and the entry leaves the bag once it
		// is used up.
		Assert.Equal(end.AddMinutes(-10), barracks.buildingCompletedTime);
		Assert.Empty(u.BagItem.FindAll(i => i.type == Item.BuildSpeed_5m));
		barracks.CompleteBuilding(g.playerBase);
		u.addBagItem(Item.Unit_Grenadier, 1, false);
		// Applying a unit item to a completed barracks fills unit slot 0 with a trained unit bound
		// to that barracks.
		u.userBagItem(Item.Unit_Grenadier, 1, barracks.id);
		UnitSlot slot = g.playerBase.unitSlots[0];
		Assert.Equal(UnitBase.UnitType.Grenadier, slot.unitType);
		Assert.True(slot.isTrained);
		Assert.Equal(2, slot.ids.Count);
		Assert.Equal(barracks.id, slot.buildingId);
	}

	[Fact]
	public void TheMonthCardGivesItsItemsOnceADayForThirtyDays()
	{
		u.BuyVip();
		Assert.True(IAPAgent.shouldWeUpdateVip);
		Assert.True(u.avalableVip());
		Assert.Equal(30, u.getDayCountMonthCardLast());
		// Only one claim is allowed per calendar day, and a claim uses up one day of the card.
		Assert.True(u.getVipReward());
		Assert.False(u.getVipReward());
		Assert.Equal(29, u.getDayCountMonthCardLast());
		Assert.Equal(new[] { 1, 1, 12, 1, 1 }, Array.ConvertAll(new[] { Item.Res_Coins_2k, Item.Res_Supplies_2k,
			Item.BuildSpeed_5m, Item.CoinsSpeed_1h_2, Item.SupplieSpeed_1h_2 }, u.GetBagItemAmount));

		// Thirty minutes past midnight already counts as a new day, so a second claim works and
		// build speed-ups reach 12 + 12.
		g.timestamp = Day1.Date.AddDays(1).AddMinutes(30);
		Assert.True(u.getVipReward());
		Assert.Equal(24, u.GetBagItemAmount(Item.BuildSpeed_5m));
		// A second card while the first runs adds its 30 days.
		u.BuyVip();
		// After the second day the first card has 28 days left, and the second card adds 30 to
		// make 58.
		Assert.Equal(58, u.getDayCountMonthCardLast());
		g.timestamp = Day1.Date.AddDays(59).AddHours(23);
		Assert.True(u.getVipReward());
		// The last claimable moment is late on day 59. At midnight of day 60 the card has expired.
		g.timestamp = Day1.Date.AddDays(60);
		Assert.False(u.avalableVip());
		Assert.False(u.getVipReward());
		Assert.Equal(0, u.getDayCountMonthCardLast());
		u.AddVipDays(2);
		Assert.Equal(2, u.getDayCountMonthCardLast());
	}

	[Fact]
	public void TheMedalMonthCardGivesAMissileTankAndAHundredMedalsADay()
	{
		u.BuyMedalVip();
		Assert.Equal(1, u.GetBagItemAmount(Item.Unit_MissileTank));
		u.SendMedalReward();
		Assert.Equal(100, u.medals);
		// SendMedalReward has already used today's claim.
		Assert.False(u.getMedalReward());
		Assert.Equal(29, u.getDayCountMonthMedalCardLast());
		g.timestamp = Day1.AddDays(1);
		Assert.True(u.getMedalReward());
		Assert.Equal(200, u.medals);
		// Thirty days after the start day the medal card has expired.
		g.timestamp = Day1.Date.AddDays(30);
		Assert.False(u.getMedalReward());
		Assert.Equal(0, u.getDayCountMonthMedalCardLast());
	}

	[Fact]
	public void AMainTaskCountsItsBuildingsTheirLowestLevelOrTheMissionsCleared()
	{
		u.mCurStep = (int)TaskManager.taskStep.BuildOilWell_2;
		g.playerBase.AddNewBuilding(BuildingType.OilWell, new Vector2i(2, 2));
		// The oil-well task counts built wells and needs two.
		Assert.Equal(1, TaskManager.GetCurNum());
		Assert.False(TaskManager.CheckTaskIsComplete());
		g.playerBase.AddNewBuilding(BuildingType.OilWell, new Vector2i(2, 9));
		Assert.Equal(2, TaskManager.GetCurNum());
		Assert.True(TaskManager.CheckTaskIsComplete());

		u.mCurStep = (int)TaskManager.taskStep.LevelUpVault_2;
		g.playerBase.AddNewBuilding(BuildingType.Vault, new Vector2i(9, 2)).level = 2;
		BuildingBase vault = g.playerBase.AddNewBuilding(BuildingType.Vault, new Vector2i(9, 9));
		vault.level = 1;
		// The vault task counts the lowest vault level, so a level-1 vault holds it at 1.
		Assert.Equal(1, TaskManager.GetCurNum());
		Assert.False(TaskManager.CheckTaskIsComplete());
		vault.level = 2;
		Assert.True(TaskManager.CheckTaskIsComplete());

		u.mCurStep = (int)TaskManager.taskStep.Fight1_2;
		u.GenerateCampaigns();
		// After GenerateCampaigns the fight task counts 0. Unlocking missions 1 and 2 of the first
		// campaign makes it 2.
		Assert.Equal(0, TaskManager.GetCurNum());
		Assert.False(TaskManager.CheckTaskIsComplete());
		u.singlePlayerCampaigns[0].missions[1].unlocked = u.singlePlayerCampaigns[0].missions[2].unlocked = true;
		Assert.Equal(2, TaskManager.GetCurNum());
		Assert.True(TaskManager.CheckTaskIsComplete());
	}

	[Fact]
	public void AMainTaskRewardIsGivenAndTheNextTaskFollows()
	{
		u.tutorial.EndTutorial();
		u.xp = 40;
		u.mCurStep = (int)TaskManager.taskStep.LevelUpVault_2;
		// Completing the step pays its reward and moves to the next step: xp 40 + 20 = 60.
		u.UpdateTaskStep();
		// 0 coins, 220 supplies, 20 xp (50 reach level 2), one rifleman.
		Assert.Equal(new[] { 0, 220, 60, 2 }, new[] { u.coins, u.supplies, u.xp, u.level });
		Assert.Equal(1, u.GetBagItemAmount(Item.Unit_Rifleman));
		Assert.Equal((int)TaskManager.taskStep.Fight1_2, u.mCurStep);
	}
}
