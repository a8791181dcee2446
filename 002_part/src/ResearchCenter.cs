using System;

// Its level limits the blueprint boosts.
[Serializable]
public class ResearchCenter : BuildingBase
{
}
