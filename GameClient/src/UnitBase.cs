using System;

// One soldier or vehicle; the units of a unit slot are its ids.
[Serializable]
public class UnitBase
{
	// The int values are sent to the server and stored in the bag items.
	public enum UnitType
	{
		Rifleman,
		Grenadier,
		MissileTrooper,
		Paratrooper,
		LightArmouredCar,
		ArmouredFightingVehicle,
		BombRobot,
		MissileTank,
		AttackHelicopter,
		Drone,
		Gunship,
		Jetpack,
		Hovercraft,
		// Only enemies have raiders.
		Raider,
		NONE,
	}

	public int id;
	public UnitType unitType;
	public bool isEnemy;

	public UnitBase(int id, UnitType unitType)
	{
		this.id = id;
		this.unitType = unitType;
	}
}
