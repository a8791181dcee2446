/// <summary>
/// Callback shape that receives only the affected building's id.
/// </summary>
public delegate void BuildingBuildHandler(int buildingId);
