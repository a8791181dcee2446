using UnityEngine;

/// <summary>
/// Converts between map cells and world coordinates: one cell is one world unit on the ground
/// plane (x to x, y to z).
/// </summary>
public static class Positioner
{
	public const float cellSize = 1f;

	public static Vector3 GetWorldCoordinateFromMapPosition(Vector2i mapPosition)
	{
		return new Vector3(mapPosition.x * cellSize, 0f, mapPosition.y * cellSize);
	}

	public static Vector2i GetMapPositionFromWorldCoordinate(Vector3 worldPosition)
	{
		return new Vector2i(Mathf.RoundToInt(worldPosition.x / cellSize), Mathf.RoundToInt(worldPosition.z / cellSize));
	}
}
