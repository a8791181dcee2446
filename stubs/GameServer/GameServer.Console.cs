// Stands in for the game's server: its operator's console, the lines that make it send what a real server sends unasked.
using System;
using System.Collections.Generic;
using System.Linq;

public sealed partial class GameServer
{
	readonly List<(string topic, string text)> announcements = new List<(string, string)>();
	readonly Dictionary<int, Alliance[]> wars = new Dictionary<int, Alliance[]>();
	int nextWarId = 1;

	/// <summary>
	/// One console line (README.md): a player or an alliance is named by its name or its id.
	///   correction &lt;player&gt; &lt;coins|supplies|medals|allianceMoney&gt; &lt;amount&gt;
	///   kickout &lt;player&gt;
	///   maintenance &lt;minutes&gt;
	///   announce &lt;topic&gt;|&lt;text&gt;
	///   war &lt;alliance&gt; &lt;alliance&gt;
	///   warend &lt;war id&gt;
	/// Returns what it did.
	/// </summary>
	public string ConsoleLine(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return "";
		lock (gate)
		{
			switch (w[0].ToLowerInvariant())
			{
				case "correction" when w.Length == 4 && int.TryParse(w[3], out int amount):
				{
					Conn c = PlayerNamed(w[1])?.Conn;
					if (c == null || c.Closed)
						return "no connected player " + w[1];
					int has = w[2] == "coins" ? c.Coins : w[2] == "supplies" ? c.Supplies : w[2] == "medals" ? c.Medals : 0;
					// NetClient reads the 4th word as the resource and the 7th as the server's amount.
					Send(c, "OutOfSyncMessage", new OutOfSyncMessage { message = "User has " + has + " " + w[2] + " but server " + amount, timestamp = DateTime.UtcNow }, "correction");
					return "correction sent to " + c.Player.Name;
				}
				case "kickout" when w.Length == 2:
				{
					Conn c = PlayerNamed(w[1])?.Conn;
					if (c == null || c.Closed)
						return "no connected player " + w[1];
					Send(c, "OutOfSyncMessage", new OutOfSyncMessage { message = "KICKOUT", timestamp = DateTime.UtcNow }, "KICKOUT");
					return "KICKOUT sent to " + c.Player.Name;
				}
				case "maintenance" when w.Length == 2 && int.TryParse(w[1], out int minutes):
					SendToAll("OutOfSyncMessage", new OutOfSyncMessage { message = "MAINTENANCE", timestamp = DateTime.UtcNow.AddMinutes(minutes) });
					return "MAINTENANCE in " + minutes + " minutes sent to all";
				case "announce" when line.Contains('|'):
				{
					string rest = line.Trim().Substring(w[0].Length).Trim();
					announcements.Add((rest.Substring(0, rest.IndexOf('|')), rest.Substring(rest.IndexOf('|') + 1)));
					SendToAll("AnnouncementsMessage", Announcements());
					return "announcement " + announcements.Count + " sent to all";
				}
				case "war" when w.Length == 3:
				{
					Alliance a = AllianceNamed(w[1]), b = AllianceNamed(w[2]);
					if (a == null || b == null || a == b)
						return "no two alliances " + w[1] + ", " + w[2];
					int id = nextWarId++;
					wars[id] = new[] { a, b };
					SendToWar(id, "WarStarted");
					return "war " + id + " started: " + a.Name + " against " + b.Name;
				}
				case "warend" when w.Length == 2 && int.TryParse(w[1], out int warId) && wars.ContainsKey(warId):
					SendToWar(warId, "WarEnded");
					wars.Remove(warId);
					return "war " + warId + " ended";
				default:
					return "unknown line: " + line + " (correction, kickout, maintenance, announce, war, warend)";
			}
		}
	}

	Player PlayerNamed(string s) =>
		players.Values.FirstOrDefault(p => p.Name == s) ?? (long.TryParse(s, out long id) ? players.GetValueOrDefault(id) : null);

	Alliance AllianceNamed(string s) =>
		alliances.Values.FirstOrDefault(a => a.Name == s) ?? (long.TryParse(s, out long id) ? alliances.GetValueOrDefault(id) : null);

	AnnouncementsMessage Announcements() => new AnnouncementsMessage
	{
		mainTopics = announcements.Select(a => a.topic).ToArray(), mainContents = announcements.Select(a => a.text).ToArray(),
		secondaryContents = announcements.Select(a => "").ToArray(), iconIds = new byte[announcements.Count], timestamp = DateTime.UtcNow,
	};

	void SendToWar(int warId, string name)
	{
		GetWarInfo info = War(warId);
		if (name == "WarEnded")
			info.nextWarStartTime = DateTime.UtcNow.Date.AddDays(1);
		foreach (Player m in wars[warId].SelectMany(a => a.Members).Where(m => m.Conn != null && !m.Conn.Closed))
			Send(m.Conn, name, info, "GetWarInfo war " + warId);
	}
}
