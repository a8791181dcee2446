using System;

public static class UserActiveCheck {
	// The last time the player was active, in game time; the server's sync reads it.
	public static DateTime lastActivityTime = DateTime.MinValue;
}
