/// <summary>
/// Resources paths of the particle prefabs.
/// </summary>
public static class ParticleManager
{
	public const string buildingUpgradeArmor = "Particles/BuildingUpgradeArmor";
	public const string buildingStartBoost = "Particles/BuildingStartBoost";
	public const string buildingBoost = "Particles/BuildingBoost";
}
