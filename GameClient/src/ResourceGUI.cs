using UnityEngine;

/// <summary>
/// Scene-side state of the base screen: the building prefabs under Resources/Buildings, whether a
/// battle is being entered, and whether the VIP construction yard has to be removed.
/// </summary>
public class ResourceGUI : MonoBehaviour
{
	public const string buildingPrefabFolder = "Buildings/";

	public bool VipYardNeedRemove;
	// True from the moment a battle is entered until the enemy base has arrived from the server.
	public bool isGotoBattle;

	private bool reconnectToBattle;

	public GameObject GetPrefabByType(Base.BuildingType buildingType)
	{
		return Resources.Load(buildingPrefabFolder + buildingType.ToString()) as GameObject;
	}

	/// <summary>
	/// Called from the network client when the player's save arrives while the map is in EnemyHq:
	/// the battle scene is loaded again on the next frame.
	/// </summary>
	public void ReconnectToBattle()
	{
		isGotoBattle = true;
		reconnectToBattle = true;
	}

	private void Update()
	{
		if (reconnectToBattle)
		{
			reconnectToBattle = false;
			Application.LoadLevel(SceneHelper.GetNameOfNextSceneToLoad());
		}
	}
}
