/// <summary>
/// Callback shape that receives only the id of the building concerned.
/// </summary>
public delegate void BuildingLevelIncreaseHandler(int buildingId);
