using System;

// Trains the vehicles.
[Serializable]
public class VehicleFactory : BuildingBase
{
}
