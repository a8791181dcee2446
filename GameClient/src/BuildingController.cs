using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Looks after the scene objects of the current base's buildings: their upgrade and armour signs,
/// their boost particles and their removal.
/// </summary>
public class BuildingController : MonoBehaviour
{
	public const string upgradeSignName = "UpgradeSign";
	public const string armorSignName = "ArmorSign";
	public const string buildingAreaName = "BuildingArea";
	// Reinforcement goes up to level 20.
	public const int maxArmourLevel = 20;

	private Dictionary<int, GameObject> boostParticles = new Dictionary<int, GameObject>();
	// The event system whose boost ends remove the boost particles (a loaded base brings a new one).
	private GameEventSystem listenedEventSystem;

	/// <summary>
	/// A building shows its upgrade sign when it is below its top level, not being built or
	/// upgraded and an engineer is free; an armour-upgrade building shows its armour sign while its
	/// reinforcement is below the top.
	/// </summary>
	public void CheckBuildingsSingUpgradeAndArmor()
	{
		bool engineerFree = GVar.Instance.playerBase.GetFreeEngineers() > 0;
		foreach (BuildingBase bb in GVar.Instance.playerBase.GetBuildingsArray())
		{
			bool idle = !bb.IsBuildingUnderWork() && !bb.IsUpgradeUnderWork();
			SetChildActive(bb.transform, upgradeSignName, idle && engineerFree && bb.level < GVar.Instance.GetBuildingMaxLevel(bb.buildingType));
			SetChildActive(bb.transform, armorSignName, idle && bb.IsArmourUpgradeBuilding() && bb.armourLevel < maxArmourLevel);
		}
	}

	/// <summary>
	/// The attack log covered the base; its buildings may have changed meanwhile.
	/// </summary>
	public void AttackLogMessageDialogClosed()
	{
		CheckBuildingsSingUpgradeAndArmor();
	}

	public Transform GetBuildingArea(int buildingId)
	{
		BuildingBase bb = GVar.Instance.GetCurrentBase().GetBuildingWithId(buildingId);
		return bb != null ? bb.transform.Find(buildingAreaName) : null;
	}

	/// <summary>
	/// Removes the building's scene object; the base and the map drop the building themselves.
	/// </summary>
	public void RemoveBuilding(int buildingId)
	{
		RemoveBuildingBoostParticle(buildingId);
		BuildingBase bb = GVar.Instance.GetCurrentBase().GetBuildingWithId(buildingId);
		if (bb != null)
		{
			Destroy(bb.transform.gameObject);
		}
	}

	public void AddBuildingStartBoostParticle(int buildingId)
	{
		AddParticle(buildingId, ParticleManager.buildingStartBoost);
	}

	/// <summary>
	/// The boost particle stays on the building until its boost ends.
	/// </summary>
	public void AddBuildingBoostParticle(int buildingId)
	{
		if (listenedEventSystem != GVar.Instance.playerBase.gameEventSystem)
		{
			listenedEventSystem = GVar.Instance.playerBase.gameEventSystem;
			listenedEventSystem.AddListenerForBoostEnded(new BoostEndedHandler(RemoveBuildingBoostParticle));
		}
		RemoveBuildingBoostParticle(buildingId);
		GameObject particle = AddParticle(buildingId, ParticleManager.buildingBoost);
		if (particle != null)
		{
			boostParticles[buildingId] = particle;
		}
	}

	private void RemoveBuildingBoostParticle(int buildingId)
	{
		GameObject particle;
		if (boostParticles.TryGetValue(buildingId, out particle))
		{
			boostParticles.Remove(buildingId);
			if (particle != null)
			{
				Destroy(particle);
			}
		}
	}

	private GameObject AddParticle(int buildingId, string prefabPath)
	{
		GameObject prefab = Resources.Load(prefabPath) as GameObject;
		Transform area = GetBuildingArea(buildingId);
		if (prefab == null || area == null)
		{
			return null;
		}
		GameObject particle = Instantiate(prefab, area.position, prefab.transform.rotation) as GameObject;
		particle.transform.parent = area;
		particle.GetComponent<ParticleSystem>().Play();
		return particle;
	}

	private static void SetChildActive(Transform parent, string childName, bool active)
	{
		Transform child = parent.Find(childName);
		if (child != null)
		{
			child.gameObject.SetActive(active);
		}
	}
}
