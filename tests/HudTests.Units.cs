using System;
using Base;
using UnityEngine;
using Xunit;
using Action = InGameGUIController.ContextMenuButtonAction;
using State = InGameGUIController.InGameGUIState;
using Unit = UnitBase.UnitType;

// The building menus that train, hold and research units, as the HUD's taps run them.
public partial class HudTests
{
	[Fact]
	public void ABarracksTrainsUnitsIntoFreeSlotsTakesOneBackAndFinishesWithMedals()
	{
		Play();
		g.user.medals = 10;
		BuildingBase barracks = Built(BuildingType.Barracks);
		Select(barracks);
		Tap(Action.Train);
		TrainSubMenu menu = hud.trainSubMenu;
		Assert.Equal("Rifleman 50:steel: 10s\nGrenadier 80:steel: 15s", menu.unitsLabel.text);
		// Paratroopers come with level 3.
		menu.TrainUnitButtonClicked(Unit.Paratrooper);
		menu.TrainUnitButtonClicked(Unit.Rifleman);
		menu.TrainUnitButtonClicked(Unit.Grenadier);
		Run();
		Assert.Equal(("1 370", "0", "Rifleman x3 ...\nGrenadier x2 ..."), (Text("TopMid/Supplies/Label"), menu.freeSlotsLabel.text, menu.slotsLabel.text));
		Assert.NotNull(GameObject.Find("TimerTrain" + barracks.id));
		menu.TrainUnitButtonClicked(Unit.Rifleman);
		Run();
		Assert.Equal("No space in unit slots", hud.notificationParent.transform.Find("Label - RedTrainSubMenu").GetComponent<UILabel>().text);
		// Taken back: half the price comes back and the slot is free.
		menu.RemoveUnitButtonClicked(Unit.Grenadier);
		Run();
		Assert.Equal((1410, "1"), (g.user.supplies, menu.freeSlotsLabel.text));
		g.timestamp += TimeSpan.FromSeconds(11);
		Run(2);
		// The Training event marked the slot trained and the HUD's listener filled the menu again.
		Assert.True(g.playerBase.IsThereAtLeastOneTrainedUnitSlot());
		Assert.Equal("Rifleman x3", menu.slotsLabel.text);
		// Too little steel: the medals pay for what is missing, then the unit trains.
		g.user.supplies = 30;
		menu.TrainUnitButtonClicked(Unit.Grenadier);
		Run();
		Assert.Equal("Not enough steel", hud.finishWithMedalsPopup.topicLabel.text);
		Confirm();
		Assert.Equal((0, 9, "Rifleman x3\nGrenadier x2 ..."), (g.user.supplies, g.user.medals, menu.slotsLabel.text));
		menu.FinishTrainingNowButtonClicked();
		Run(2);
		Assert.Equal((8, "Rifleman x3\nGrenadier x2"), (g.user.medals, menu.slotsLabel.text));
	}

	[Fact]
	public void AReserveBuildingKeepsAUnitTypeItsLevelUnlocks()
	{
		Play();
		Reserve reserve = (Reserve)Built(BuildingType.Reserve, 2);
		Select(reserve);
		Tap(Action.SelectDefence);
		SelectDefenceUnitSubMenu menu = hud.selectDefenceUnitSubMenu;
		Assert.Equal("Rifleman x3\nGrenadier x1", menu.unitsLabel.text);
		// Missile troopers come with level 3.
		menu.SelectDefenceUnitButtonClicked(Unit.MissileTrooper);
		Assert.Equal(Unit.NONE, reserve.reserveUnitType);
		menu.SelectDefenceUnitButtonClicked(Unit.Grenadier);
		Assert.Equal((Unit.Grenadier, "Grenadier"), (reserve.reserveUnitType, menu.selectedLabel.text));
	}

	[Fact]
	public void AResearchRunsToItsEndAndTheUnitsTrainedAfterItAreOfTheNewLevel()
	{
		Play();
		Select(Built(BuildingType.ResearchCenter));
		Tap(Action.Research);
		ResearchCenterSubMenu menu = hud.researchCenterSubMenu;
		Assert.StartsWith("Rifleman Damage 1 -> 2 200:coins: 30s\n", menu.researchLabel.text);
		menu.ResearchButtonClicked(ResearchType.UnitSize);
		// One research at a time.
		menu.ResearchButtonClicked(ResearchType.Damage);
		Run();
		Assert.Equal((1300, "Rifleman UnitSize"), (g.user.coins, menu.currentResearchLabel.text));
		g.timestamp += TimeSpan.FromSeconds(31);
		Run(2);
		UnitLevels rifleman = g.playerBase.currentUnitLevels[0];
		Assert.Equal((1, 1, 2), (rifleman.damageLevel, rifleman.healthLevel, rifleman.unitSizeLevel));
		hud.ChangeStateTo(State.Basic);
		Run();
		Select(Built(BuildingType.Barracks));
		Tap(Action.Train);
		hud.trainSubMenu.TrainUnitButtonClicked(Unit.Rifleman);
		Assert.Equal("Rifleman x4 ...", hud.trainSubMenu.slotsLabel.text);
	}
}
