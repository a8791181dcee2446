using System;
using UnityEngine;

// The program's start, what the loading scene did before the HUD's scene: GVar with its data,
// the player's saved volumes and language,
// the connection to the game server and the request for the player's save; the HUD goes once the
// base is loaded. Each frame it moves the game clock and the base's timed work, and lets NetClient
// check its connection.
public class GameLoader : MonoBehaviour
{
	public InGameGUIController hud;

	private bool baseLoaded;

	void Awake()
	{
		GVar g = GVar.Instance;
		long.TryParse(PlayerPrefs.GetString(PlayerPrefsKeys.userId, "0"), out g.userId);
		long.TryParse(PlayerPrefs.GetString(PlayerPrefsKeys.additionalId, "0"), out g.additionalId);
		g.musicVolume = PlayerPrefs.GetFloat(PlayerPrefsKeys.musicVolume, 1f);
		g.sfxVolume = PlayerPrefs.GetFloat(PlayerPrefsKeys.sfxVolume, 1f);
		TextManager.LoadLanguage((LocalizationLanguages)PlayerPrefs.GetInt(PlayerPrefsKeys.language, (int)TextManager.currentLanguage));
		g.loadFromNet = NetClient.Connect(false);
		if (g.loadFromNet)
		{
			NetClient.LoadSaveFileWithUserId(g.userId, g.user.name, true, g.additionalId, DateTime.MinValue);
		}
		else
		{
			// Without the server the HUD starts at once (its own Start), on a new base.
			BaseLoaded();
		}
	}

	private void BaseLoaded()
	{
		GVar g = GVar.Instance;
		baseLoaded = true;
		if (g.timestamp == DateTime.MinValue)
		{
			// Without the server's time the game clock runs from the phone's.
			g.SetTime(DateTime.Now);
		}
		if (g.playerBase == null)
		{
			// A new player: the server holds no save yet, so the base starts with its HQ.
			g.playerBase = new PlayerBase();
			g.playerBase.AddNewBuilding(Base.BuildingType.HQ, new Vector2i(18, 18));
		}
		// The campaigns' missions, which the main tasks' battle steps read.
		g.user.GenerateCampaigns();
		g.isPlaying = g.loadFromNet;
		if (g.loadFromNet && hud != null)
		{
			hud.StartCoroutine(hud.DelayedStart());
		}
	}

	void Update()
	{
		GVar g = GVar.Instance;
		if (NetClient.saveUserId)
		{
			NetClient.saveUserId = false;
			PlayerPrefs.SetString(PlayerPrefsKeys.userId, g.userId.ToString());
			PlayerPrefs.SetString(PlayerPrefsKeys.additionalId, g.additionalId.ToString());
			PlayerPrefs.Save();
		}
		if (!baseLoaded && g.netLoaded)
		{
			BaseLoaded();
		}
		if (g.timestamp != DateTime.MinValue)
		{
			g.timestamp += DateTime.Now - g.lastTimestamp;
			g.lastTimestamp = DateTime.Now;
		}
		PlayerBase currentBase = g.GetCurrentBase();
		if (currentBase != null)
		{
			currentBase.UpdateBase(g.timestamp);
		}
		if (g.loadFromNet)
		{
			NetClient.reconnectTimer -= Time.deltaTime;
			NetClient.IsConnected();
		}
	}
}
