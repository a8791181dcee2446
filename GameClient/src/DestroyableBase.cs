using System;
using UnityEngine;

/// <summary>
/// An obstacle on a base (a tree, a rock...) that an engineer clears for coins. The actions are
/// done on the player's own base (GVar.playerBase); NetClient is told when the game is online.
/// </summary>
[Serializable]
public class DestroyableBase
{
	public enum DestroyableType
	{
		Tree,
		Bush,
		Rock,
		Wreck,
	}

	// The int values are sent to the server with the destroyable's id.
	public enum DestroyableAction
	{
		Destruct,
		CancelDestruct,
		FinishDestructNow,
	}

	public int id;
	public DestroyableType destroyableType;
	public int xPos;
	public int yPos;
	// Both are MinValue while no destruction runs.
	public DateTime destructStartTime = DateTime.MinValue;
	public DateTime destructEndTime = DateTime.MinValue;

	[NonSerialized]
	private Transform sceneTransform;

	// The destroyable's scene object; unless one was set, the first use makes an empty one.
	public Transform transform
	{
		get
		{
			if (sceneTransform == null)
			{
				sceneTransform = BuildingBase.NewSceneObject("Destroyable" + id, xPos, yPos);
			}
			return sceneTransform;
		}
		set { sceneTransform = value; }
	}

	public DestroyableBaseMapCheck GetMapCheck()
	{
		return new DestroyableBaseMapCheck(id, xPos, yPos);
	}

	public bool IsDestructionUnderWork()
	{
		return destructEndTime != DateTime.MinValue;
	}

	// In coins.
	public int GetDestructPrice()
	{
		return GVar.Instance.GetDestroyableDestructPrice(destroyableType);
	}

	public TimeSpan GetDestructTimeRemaining()
	{
		TimeSpan left = destructEndTime - GVar.Instance.timestamp;
		return left > TimeSpan.Zero ? left : TimeSpan.Zero;
	}

	public int GetFinishDestructNowMedalsNeed()
	{
		return GVar.Instance.ConvertTimeToMedals(GetDestructTimeRemaining());
	}

	/// <summary>
	/// Starts clearing it: takes a free engineer and the coins.
	/// </summary>
	public ActionResult Destruct()
	{
		if (GVar.Instance.playerBase.GetFreeEngineers() < 1)
		{
			return ActionResult.NotEnoughEngineers;
		}
		GameResource price = new GameResource(GetDestructPrice(), GameResource.ResourceType.Coins);
		if (!GVar.Instance.user.CanAfford(price))
		{
			return ActionResult.NotEnoughCoins;
		}
		GVar.Instance.user.UseResource(price);
		destructStartTime = GVar.Instance.timestamp;
		destructEndTime = destructStartTime + BuildingBase.SpeedUpBuildTime(GVar.Instance.GetDestroyableDestructTime(destroyableType));
		SendToServer(DestroyableAction.Destruct);
		return ActionResult.Success;
	}

	/// <summary>
	/// Stops clearing it and gives half the coins back, as much as the storage still takes.
	/// </summary>
	public void CancelDestruct()
	{
		int refund = Math.Min((int)(GetDestructPrice() * 0.5f), GVar.Instance.user.HowMuchCanStillCollect(GameResource.ResourceType.Coins));
		GVar.Instance.user.GiveResource(new GameResource(refund, GameResource.ResourceType.Coins));
		destructStartTime = DateTime.MinValue;
		destructEndTime = DateTime.MinValue;
		SendToServer(DestroyableAction.CancelDestruct);
	}

	public ActionResult FinishDestructNow()
	{
		GameResource medals = new GameResource(GetFinishDestructNowMedalsNeed(), GameResource.ResourceType.Medals);
		if (!GVar.Instance.user.CanAfford(medals))
		{
			return ActionResult.NotEnoughMedals;
		}
		GVar.Instance.user.UseResource(medals);
		SendToServer(DestroyableAction.FinishDestructNow);
		CompleteDestruction(GVar.Instance.playerBase);
		return ActionResult.Succeeded;
	}

	// Called when the destruction is done, by time (PlayerBase.UpdateBase) or with medals; the
	// scene object goes too.
	public void CompleteDestruction(PlayerBase owner)
	{
		owner.baseDestroyables.Remove(this);
		if (sceneTransform != null)
		{
			UnityEngine.Object.Destroy(sceneTransform.gameObject);
		}
		owner.gameEventSystem.DoInstantEvent(GameEventType.DestroyableRemoved, id);
	}

	private void SendToServer(DestroyableAction action)
	{
		if (GVar.Instance.loadFromNet)
		{
			NetClient.SendDestroyableCommand(id, action);
		}
	}
}
