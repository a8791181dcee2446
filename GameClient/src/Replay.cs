public static class Replay
{
	/// <summary>
	/// Records and compares the replay debug lists, and sends each debug item to the server.
	/// </summary>
	public static bool useReplayDebug = false;
}
