/*
 * Checks GVar's table rules after LoadCsvAndForceInit: how many of a building each HQ level
 * allows, decoration unlock levels, reserve units, the ranking and rewards of alliances at war,
 * bullets for destruction, civilian counts, and the answers given for input outside the tables. It
 * then checks what AddMedalsToPlayer credits for a product id: medals, bag items or speed-ups,
 * together with the purchase popup flags. The constructor gives each test a fresh user with zero
 * medals and clears those flags. Dispose removes any HUD that Hud made, because ControllerHelper
 * would otherwise keep it for the next test.
 */
using System;
using System.Reflection;
using Base;
using FenreTia.GameServerMessages;
using UnityEngine;
using Xunit;

// GVar's rules over the tables of GameClient/Data, and what a bought product credits.
[Collection("Engine")]
public class GameRulesTests : IDisposable
{
	readonly GVar g = GVar.Instance;

	public GameRulesTests()
	{
		EngineHost.Reset();
		g.LoadCsvAndForceInit(null);
		g.user = new User();
		g.loadFromNet = false;
		// Both flags are statics or fields of the shared GVar and IAPAgent, so they are cleared
		// for each test; the medal test then asserts that they turn true.
		g.NeedToPopUpBuyFinish = false;
		IAPAgent.shouldWeShowPurchaseSuccessDialog = false;
	}

	public void Dispose()
	{
		DropHud();
	}

	// ControllerHelper keeps the HUD it found until that is destroyed.
	internal static void DropHud()
	{
		if (ControllerHelper.inGameGUIController != null)
			UnityEngine.Object.DestroyImmediate(ControllerHelper.inGameGUIController.gameObject);
	}

	// A bare HUD of its own, found by ControllerHelper, on its base view (Basic) as after its start;
	// its widgets are the HUD tests' part.
	internal static void Hud()
	{
		DropHud();
		InGameGUIController hud = new GameObject("InGameGUIController").AddComponent<InGameGUIController>();
		// currentState is private, so it is set by reflection.
		typeof(InGameGUIController).GetField("currentState", BindingFlags.NonPublic | BindingFlags.Instance)
			.SetValue(hud, InGameGUIController.InGameGUIState.Basic);
	}

	[Fact]
	public void BuildingAmountRisesWithTheHqUntilItsLastIncrease()
	{
		// ConstructionYard: 2;2;3;3;3;4;4;4;5;5, Hangar: 0;0;0;0;1;...
		Assert.True(g.DoesBuildingAmountStillIncreaseViaHqUpgrade(BuildingType.ConstructionYard, 8));
		Assert.False(g.DoesBuildingAmountStillIncreaseViaHqUpgrade(BuildingType.ConstructionYard, 9));
		// Hangars are 0 up to level 4 and 1 at level 5, so the count still rises from level 4; the
		// false at level 5 means it stops rising there.
		Assert.True(g.DoesBuildingAmountStillIncreaseViaHqUpgrade(BuildingType.Hangar, 4));
		Assert.False(g.DoesBuildingAmountStillIncreaseViaHqUpgrade(BuildingType.Hangar, 5));
		// This gives the next level that raises the count: from level 1 (2 yards) it is level 3 (3
		// yards), from level 3 it is level 6 (4 yards), and from level 9 there is none, which
		// gives -1.
		Assert.Equal(3, g.GetNextBuildingAmountIncreaseLevel(BuildingType.ConstructionYard, 1));
		Assert.Equal(6, g.GetNextBuildingAmountIncreaseLevel(BuildingType.ConstructionYard, 3));
		Assert.Equal(-1, g.GetNextBuildingAmountIncreaseLevel(BuildingType.ConstructionYard, 9));
		Assert.Equal(-1, g.GetNextBuildingAmountIncreaseLevel(BuildingType.OilWell, 10));
	}

	[Fact]
	public void DecorationsOpenAtTheirExperienceLevels()
	{
		// Level 5 opens Decoration3 and Decoration4, in that key order; level 12 maps Decoration6
		// to 1, and level 6 opens nothing.
		Assert.Equal(new[] { BuildingType.Decoration3, BuildingType.Decoration4 }, g.GetDecorationsThatExperienceLevelOpens(5).Keys);
		Assert.Equal(1, g.GetDecorationsThatExperienceLevelOpens(12)[BuildingType.Decoration6]);
		Assert.Empty(g.GetDecorationsThatExperienceLevelOpens(6));
		// Decoration2 opens at level 3, and Decoration7 gives 0, as for a decoration that no
		// experience level opens.
		Assert.Equal(3, g.GetDecorationXpUnlockLevel(BuildingType.Decoration2));
		Assert.Equal(0, g.GetDecorationXpUnlockLevel(BuildingType.Decoration7));
		// 2, 3 and 4 always, then the levels of the table.
		foreach (int level in new[] { 2, 3, 4, 5, 8, 12 })
			Assert.True(g.IsDecorationUnlockLevel(level), "level " + level);
		Assert.False(g.IsDecorationUnlockLevel(6));
		Assert.False(g.IsDecorationUnlockLevel(1));
	}

	[Fact]
	public void ReserveUnitsUnlockAndGrowWithTheReserveLevel()
	{
		// Rifleman 2;3;4, Grenadier 0;1;2, MissileTrooper 0;0;1
		Assert.Equal(1, g.GetReserveUnitUnlockLevel(UnitBase.UnitType.Rifleman));
		Assert.Equal(2, g.GetReserveUnitUnlockLevel(UnitBase.UnitType.Grenadier));
		Assert.Equal(3, g.GetReserveUnitUnlockLevel(UnitBase.UnitType.MissileTrooper));
		// The count is read at the given level: Rifleman at level 1 is 2, Grenadier at level 3 is
		// 2, and MissileTrooper at level 2 is still 0.
		Assert.Equal(2, g.GetAmountOfUnitsOfTypeInReserveBuilding(UnitBase.UnitType.Rifleman, 1));
		Assert.Equal(2, g.GetAmountOfUnitsOfTypeInReserveBuilding(UnitBase.UnitType.Grenadier, 3));
		Assert.Equal(0, g.GetAmountOfUnitsOfTypeInReserveBuilding(UnitBase.UnitType.MissileTrooper, 2));
	}

	[Fact]
	public void WarAlliancesRankByScoreThenByTheLatestAttackAndTheRankGivesTheReward()
	{
		DateTime early = new DateTime(2026, 3, 1, 12, 0, 0), late = early.AddHours(2);
		// Each lastAttacks entry is an alliance id and a tick count separated by a comma, and
		// alliance 1 has no entry. The other arrays go by index, so alliance 2 has banner 5 and
		// frame 8.
		GetWarInfo info = new GetWarInfo {
			allianceIds = new long[] { 1, 2, 3 }, allianceScores = new[] { 50, 80, 80 },
			allianceFlagBanners = new short[] { 4, 5, 6 }, allianceFlagFrames = new short[] { 7, 8, 9 },
			lastAttacks = new[] { "3," + early.Ticks, "2," + late.Ticks }, league = 1,
			playerScores = new[] { "42,3,0,20,50" } };
		WarAllianceWithScoreAndLastAttackTime[] alliances = g.GenerateWarAllianceWithScoreAndLastAttackTimeFromWarInfo(info);
		// Alliances 2 and 3 tie at 80, and 2's attack is the later one, so 2 ranks first; alliance
		// 1's 50 puts it last.
		g.SortWarAllianceWithScoreAndLastAttackTime(ref alliances);
		Assert.Equal(new long[] { 2, 3, 1 }, Array.ConvertAll(alliances, a => a.id));
		Assert.Equal(late, alliances[0].attackTime);
		// An alliance with no listed attack gets DateTime.MinValue.
		Assert.Equal(DateTime.MinValue, alliances[2].attackTime);
		Assert.Equal(5, alliances[0].banner);
		Assert.Equal(8, alliances[0].frame);

		// Alliance 3 is second in league 1 (120 medals, 60 tokens); the player made 20 of its 80.
		g.user.userID = 42;
		g.user.allianceId = 3;
		// Second place in league 1 times the player's share: 120 × 20 / 80 = 30 medals, and 60 ×
		// 20 / 80 = 15 tokens.
		g.user.CalculateMyWarRewards(info);
		Assert.Equal(30, g.user.lastWarMedals);
		Assert.Equal(15, g.user.lastWarAllianceTokens);
	}

	[Fact]
	public void BulletsFollowTheDestroyPercentageThresholds()
	{
		// 40, 70, 100
		float[] percentages = { 39.9f, 40f, 69.9f, 70f, 99.9f, 100f };
		// Each threshold reached gives one bullet: 39.9 gives 0, 40 and 69.9 give 1, 70 and 99.9
		// give 2, and 100 gives 3. The clamped form falls back to the last threshold reached, or 0
		// below 40.
		Assert.Equal(new[] { 0, 1, 1, 2, 2, 3 }, Array.ConvertAll(percentages, p => g.TurnDestroyPercentageToBullets(p)));
		Assert.Equal(new[] { 0f, 40f, 40f, 70f, 70f, 100f }, Array.ConvertAll(percentages, p => g.TurnDestroyPercentageToBulletsClampedPercentage(p)));
	}

	[Fact]
	public void CiviliansGrowWithTheHqLevel()
	{
		// Each count is read from the table for that civilian type at that HQ level; a Vulture at
		// level 1 gets 0.
		Assert.Equal(2, g.GetCivilianMaxCount(CivilianController.CivilianType.Officer, 3));
		Assert.Equal(3, g.GetCivilianMaxCount(CivilianController.CivilianType.Chicken, 4));
		Assert.Equal(0, g.GetCivilianMaxCount(CivilianController.CivilianType.Vulture, 1));
		Assert.Equal(6, g.GetCivilianMaxCount(CivilianController.CivilianType.Butterfly, 10));
		Assert.Equal(2, g.GetCivilianMaxCount(CivilianController.CivilianType.Fish, 5));
	}

	[Fact]
	public void RulesAnswerNothingForNoneAnHqLevelOutOfRangeOrAnotherUnit()
	{
		// NONE, HQ level 0 and HQ level 10 all give false; the next-level lookup answers -1 for
		// the same kind of input.
		Assert.False(g.DoesBuildingAmountStillIncreaseViaHqUpgrade(BuildingType.NONE, 5));
		Assert.False(g.DoesBuildingAmountStillIncreaseViaHqUpgrade(BuildingType.OilWell, 0));
		Assert.False(g.DoesBuildingAmountStillIncreaseViaHqUpgrade(BuildingType.OilWell, 10));
		Assert.Equal(-1, g.GetNextBuildingAmountIncreaseLevel(BuildingType.NONE, 5));
		Assert.Equal(-1, g.GetNextBuildingAmountIncreaseLevel(BuildingType.OilWell, 0));
		// HQ level 11 gives no civilians. Jetpack, which is not among the reserve units quoted
		// above, gets 0 for both its unlock level and its count.
		Assert.Equal(0, g.GetCivilianMaxCount(CivilianController.CivilianType.Officer, 11));
		Assert.Equal(0, g.GetReserveUnitUnlockLevel(UnitBase.UnitType.Jetpack));
		Assert.Equal(0, g.GetAmountOfUnitsOfTypeInReserveBuilding(UnitBase.UnitType.Jetpack, 2));
		// A war info with no arrays gives null rather than an empty array, and sorting a null
		// array leaves it null without throwing.
		Assert.Null(g.GenerateWarAllianceWithScoreAndLastAttackTimeFromWarInfo(new GetWarInfo()));
		WarAllianceWithScoreAndLastAttackTime[] none = null;
		g.SortWarAllianceWithScoreAndLastAttackTime(ref none);
		Assert.Null(none);
	}

	[Fact]
	public void AMedalPackCreditsItsMedalsTwiceOnASpecialOffer()
	{
		// Medal3 credits 680 medals, sets NeedToPopUpBuyFinish with a body text built from the
		// amount, and sets IAPAgent's success-dialog flag.
		g.AddMedalsToPlayer("Medal3", false, false);
		Assert.Equal(680, g.user.medals);
		Assert.True(g.NeedToPopUpBuyFinish);
		Assert.Equal(" 680勋章", g.PopUpBuyFinishBodyText);
		Assert.True(IAPAgent.shouldWeShowPurchaseSuccessDialog);

		// V2_Medal2 with the second argument true credits its 30 medals twice, so the total
		// becomes 680 + 60 = 740.
		g.AddMedalsToPlayer("V2_Medal2", true, false);
		Assert.Equal(680 + 2 * 30, g.user.medals);
	}

	[Fact]
	public void ASpeedUpRisesByATenthUpToItsMaximum()
	{
		// Only this test makes a HUD; Dispose removes it afterwards.
		Hud();
		// Four buys add 0.1 each to the starting 1, giving 1.4, which is not yet the maximum; two
		// more buys stop at 1.5, so the sixth adds nothing.
		for (int i = 1; i <= 4; i++)
			g.AddMedalsToPlayer("BuildSpeedUp", false, false);
		Assert.Equal(1.4f, g.user.BuildSpeedUp, 3);
		Assert.False(g.isSpeedUpMax(GVar.SpeedUp.BuildSpeed));
		g.AddMedalsToPlayer("BuildSpeedUp", false, false);
		g.AddMedalsToPlayer("BuildSpeedUp", false, false);
		Assert.Equal(1.5f, g.user.BuildSpeedUp, 3);
		Assert.True(g.isSpeedUpMax(GVar.SpeedUp.BuildSpeed));
		// Each speed-up is kept apart: the build buys leave Gold and Steel at 1, and one Gold buy
		// gives 1.1.
		Assert.Equal(1f, g.user.GoldSpeedUp);
		g.AddMedalsToPlayer("GoldSpeedUp", false, false);
		Assert.Equal(1.1f, g.user.GoldSpeedUp, 3);
		Assert.Equal(1f, g.user.SteelSpeedUp);
	}

	[Fact]
	public void AGiftCreditsItsMedalsAndBagItems()
	{
		// RookieGift adds to items already held, so 3 BuildSpeed_5m plus 20 from the gift gives
		// 23; the bag then holds five item types.
		g.user.addBagItem(BagManager.BagItemType.BuildSpeed_5m, 3, false);
		g.AddMedalsToPlayer("RookieGift", false, false);
		Assert.Equal(50, g.user.medals);
		Assert.Equal(23, g.user.GetBagItemAmount(BagManager.BagItemType.BuildSpeed_5m));
		Assert.Equal(10, g.user.GetBagItemAmount(BagManager.BagItemType.Res_Coins_2k));
		Assert.Equal(10, g.user.GetBagItemAmount(BagManager.BagItemType.Res_Supplies_2k));
		Assert.Equal(2, g.user.GetBagItemAmount(BagManager.BagItemType.BuildSpeed_1h));
		Assert.Equal(2, g.user.GetBagItemAmount(BagManager.BagItemType.Unit_Jetpack));
		Assert.Equal(5, g.user.BagItem.Count);
	}

	[Fact]
	public void AnUnknownProductCreditsNothing()
	{
		// An id outside the products credits no medals, items or speed-up and raises no popup,
		// even with the second argument true.
		g.AddMedalsToPlayer("Medal7", true, false);
		Assert.Equal(0, g.user.medals);
		Assert.Empty(g.user.BagItem);
		Assert.Equal(1f, g.user.BuildSpeedUp);
		Assert.False(g.NeedToPopUpBuyFinish);
	}
}
