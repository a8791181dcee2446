namespace Base
{
	// The debug terrain switch cycles through the values with % 3.
	public enum TerrainType
	{
		Sand,
		Grass,
		Snow,
	}
}
