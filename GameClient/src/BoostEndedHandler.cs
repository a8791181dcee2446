/// <summary>
/// Gets the id of the building whose boost ended; BuildingController removes its particle.
/// </summary>
public delegate void BoostEndedHandler(int buildingId);
