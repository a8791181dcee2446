using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

// The player's save: the user and the base, as the bytes the server keeps for the player. Save
// writes the own user and base into the current slot (PlayerPrefs "SaveSlot<n>", Base64): slot 1
// holds the own base, slot 2 a base to visit or attack.
public class SaveSystem
{
	[Serializable]
	class SaveFile
	{
		public User user;
		public PlayerBase playerBase;
	}

	int currentSaveSlotNumber = 1;

	public void SetCurrentSaveSlotNumber(int slotNumber)
	{
		currentSaveSlotNumber = slotNumber;
	}

	public void Save()
	{
		SaveFile save = new SaveFile();
		save.user = GVar.Instance.user;
		save.playerBase = GVar.Instance.playerBase;
		MemoryStream stream = new MemoryStream();
		new BinaryFormatter().Serialize(stream, save);
		PlayerPrefs.SetString("SaveSlot" + currentSaveSlotNumber, Convert.ToBase64String(stream.ToArray()));
		PlayerPrefs.Save();
	}

	// An enemy's or visited player's save goes to enemyUser and enemyBase, the own save replaces
	// user and playerBase.
	public void Load(byte[] data, bool isEnemy)
	{
		SaveFile save = (SaveFile)new BinaryFormatter().Deserialize(new MemoryStream(data));
		if (isEnemy)
		{
			GVar.Instance.enemyUser = save.user;
			GVar.Instance.enemyBase = save.playerBase;
		}
		else
		{
			GVar.Instance.user = save.user;
			GVar.Instance.playerBase = save.playerBase;
		}
	}
}
