using System;

// Trains the air units.
[Serializable]
public class Hangar : BuildingBase
{
}
