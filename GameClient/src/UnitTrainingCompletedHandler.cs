/// <summary>
/// Receives the id of the building whose unit training completed.
/// </summary>
public delegate void UnitTrainingCompletedHandler(int buildingId);
