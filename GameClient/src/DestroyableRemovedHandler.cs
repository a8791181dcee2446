/// <summary>
/// Handler that gets the id of the destroyable that was removed.
/// </summary>
public delegate void DestroyableRemovedHandler(int destroyableId);
