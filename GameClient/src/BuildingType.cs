namespace Base
{
	// GVar reads a type as a decoration by its name: the 74 values after NONE are numbered 1..74,
	// and every decoration's name starts with "Decoration".
	public enum BuildingType
	{
		NONE,
		HQ,
		ConstructionYard,
		OilWell,
		Vault,
		SupplyFactory,
		SupplyDepot,
		Barracks,
		EliteBarracks,
		Hangar,
		VehicleFactory,
		TechnologyCenter,
		ResearchCenter,
		Reserve,
		AllianceBuilding,
		Bunker,
		SniperTower,
		Tesla,
		APMine,
		ATMine,
		AAMine,
		EMPMine,
		Decoration1, Decoration2, Decoration3, Decoration4, Decoration5, Decoration6, Decoration7, Decoration8,
		Decoration9, Decoration10, Decoration11, Decoration12, Decoration13, Decoration14, Decoration15, Decoration16,
		Decoration17, Decoration18, Decoration19, Decoration20, Decoration21, Decoration22, Decoration23, Decoration24,
		Decoration25, Decoration26, Decoration27, Decoration28, Decoration29, Decoration30, Decoration31, Decoration32,
		Decoration33, Decoration34, Decoration35, Decoration36, Decoration37, Decoration38, Decoration39, Decoration40,
		Decoration41, Decoration42, Decoration43, Decoration44, Decoration45, Decoration46, Decoration47, Decoration48,
		Decoration49, Decoration50, Decoration51, Decoration52,
		ConstructionYard_VIP,
	}
}
