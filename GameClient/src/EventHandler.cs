/// <summary>
/// The game's own parameterless handler, used for what the server tells the HUD.
/// </summary>
public delegate void EventHandler();
