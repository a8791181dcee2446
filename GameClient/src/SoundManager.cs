using UnityEngine;

/// <summary>
/// Plays the game's sounds at the volumes the player set (GVar.musicVolume and GVar.sfxVolume,
/// which also drives the ambient sound). lastPlayedSFX and the current volumes tell what is heard.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public enum SoundType
	{
		CollectResources,
		LevelUp,
		ArmorUpgrade,
		DestroyableStartDestruct,
		CancelBuildUpgradeOrDestruction
	}

	public float musicVolume;
	public float ambientVolume;
	public float sfxVolume;
	public SoundType lastPlayedSFX;
	public int lastPlayedVariant = -1;
	public int playedSFXCount;

	private void Start()
	{
		UpdateMusicVolume();
		UpdateAmbientVolume();
	}

	public void UpdateMusicVolume()
	{
		musicVolume = GVar.Instance.musicVolume;
	}

	public void UpdateAmbientVolume()
	{
		ambientVolume = GVar.Instance.sfxVolume;
		sfxVolume = GVar.Instance.sfxVolume;
	}

	/// <summary>
	/// Variant -1 lets the manager pick any recording of the sound.
	/// </summary>
	public void PlaySFX(SoundType soundType, int variant = -1)
	{
		if (sfxVolume <= 0f)
		{
			return;
		}
		lastPlayedSFX = soundType;
		lastPlayedVariant = variant;
		playedSFXCount++;
	}

	/// <summary>
	/// Mutes everything at once before a scene change; the next scene's manager starts from the
	/// player's volumes again.
	/// </summary>
	public void ForceSilence()
	{
		musicVolume = 0f;
		ambientVolume = 0f;
		sfxVolume = 0f;
	}
}
