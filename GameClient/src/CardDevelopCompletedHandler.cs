/// <summary>
/// Callback shape keyed by building id, like the other building handlers.
/// </summary>
public delegate void CardDevelopCompletedHandler(int buildingId);
