/// <summary>
/// The cells of a base: which building or destroyable stands on each. A building at (x, y) of
/// size n covers the n x n cells from (x, y) up.
/// </summary>
public class BaseMap
{
	public const int mapSize = 44;
	private const int freeCell = -1;

	private int[,] cells = new int[mapSize, mapSize];

	public BaseMap(PlayerBase playerBase)
	{
		for (int x = 0; x < mapSize; x++)
		{
			for (int y = 0; y < mapSize; y++)
			{
				cells[x, y] = freeCell;
			}
		}
		foreach (BuildingBase b in playerBase.baseBuildings)
		{
			Fill(b.xPos, b.yPos, GVar.Instance.GetBuildingSize(b.buildingType), b.id);
		}
		foreach (DestroyableBase d in playerBase.baseDestroyables)
		{
			Fill(d.xPos, d.yPos, GVar.Instance.GetDestroyableSize(d.destroyableType), d.id);
		}
	}

	public void RemoveBuilding(int id)
	{
		for (int x = 0; x < mapSize; x++)
		{
			for (int y = 0; y < mapSize; y++)
			{
				if (cells[x, y] == id)
				{
					cells[x, y] = freeCell;
				}
			}
		}
	}

	// The square is inside the map and all its cells are free.
	public bool CanPlaceBuilding(Vector2i position, int size)
	{
		if (position.x < 0 || position.y < 0 || position.x + size > mapSize || position.y + size > mapSize)
		{
			return false;
		}
		for (int x = position.x; x < position.x + size; x++)
		{
			for (int y = position.y; y < position.y + size; y++)
			{
				if (cells[x, y] != freeCell)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// The free place for a square of the size closest to location, searched in growing rings
	/// around it; location itself when the map has no room.
	/// </summary>
	public Vector2i FindNearestSuitablePositionOfLocation(Vector2i location, int size)
	{
		for (int ring = 0; ring < mapSize; ring++)
		{
			for (int dx = -ring; dx <= ring; dx++)
			{
				for (int dy = -ring; dy <= ring; dy++)
				{
					Vector2i candidate = new Vector2i(location.x + dx, location.y + dy);
					if ((dx == -ring || dx == ring || dy == -ring || dy == ring) && CanPlaceBuilding(candidate, size))
					{
						return candidate;
					}
				}
			}
		}
		return location;
	}

	// Cells outside the map are left out.
	private void Fill(int left, int bottom, int size, int id)
	{
		for (int x = left; x < left + size; x++)
		{
			for (int y = bottom; y < bottom + size; y++)
			{
				if (x >= 0 && y >= 0 && x < mapSize && y < mapSize)
				{
					cells[x, y] = id;
				}
			}
		}
	}
}
