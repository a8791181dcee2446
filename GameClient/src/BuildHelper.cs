/// <summary>
/// How this build was made.
/// </summary>
public static class BuildHelper
{
	public static bool isReleaseMode = true;
	// A developer build that keeps the replay debugger off.
	public static bool isZalrizoBuildMode = false;
	// Terrains that release builds do not offer yet.
	public static Base.TerrainType[] doNotShowTheseTerrainWithRelease = new Base.TerrainType[0];
}
