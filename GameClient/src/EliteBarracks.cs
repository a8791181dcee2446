using System;

// Trains the elite infantry.
[Serializable]
public class EliteBarracks : BuildingBase
{
}
