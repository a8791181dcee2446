// Which base the scene shows, and its map.
public class PlayerMap
{
	// PlayerHq, OurHq and Home are three names the code uses for the player's own base.
	public enum MapMode
	{
		PlayerHq,
		OurHq = PlayerHq,
		Home = PlayerHq,
		EnemyHq,
		VisitHq,
		ReplayHq,
	}

	private MapMode currentMapMode = MapMode.PlayerHq;

	public void ChangeMapModeTo(MapMode newMapMode)
	{
		currentMapMode = newMapMode;
	}

	public MapMode GetCurrentMapMode()
	{
		return currentMapMode;
	}

	// Drawn from the current base (GVar.GetCurrentBase) each time, so it always agrees with the
	// base's buildings and destroyables.
	public BaseMap GetCurrentMap()
	{
		return new BaseMap(GVar.Instance.GetCurrentBase());
	}
}
