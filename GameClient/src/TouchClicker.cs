using UnityEngine;

/// <summary>
/// What a tap on the world does: it selects a building or a destroyable (opening its context menu),
/// or, while a new building is being set up, leaves that building where it stands until it is
/// placed or cancelled. TapBuilding and TapDestroyable are the taps (a tap on empty ground is
/// TapBuilding(-1)); while a menu covers the base (any state but Basic) they do not reach it.
/// </summary>
public class TouchClicker : MonoBehaviour
{
	public enum SelectedType
	{
		Nothing,
		Building,
		Destructable
	}

	// Building areas show while a building is selected or a new one is being placed.
	public bool isBuildingAreasShown;

	private BuildingBase lastClickedBuilding;
	private DestroyableBase lastClickedDestroyable;
	private SelectedType lastHitType = SelectedType.Nothing;
	private BuildingBase selectedBuilding;
	private Vector3 selectedBuildingOriginalPosition;
	private GameObject secondCamera;
	private GameObject newBuilding;
	private Base.BuildingType newBuildingType;
	private int newBuildingSize;

	public void TapBuilding(int buildingId)
	{
		InGameGUIController gui = ControllerHelper.inGameGUIController;
		if (newBuilding != null || gui.GetCurrentState() != InGameGUIController.InGameGUIState.Basic)
		{
			return;
		}
		ResetBuildingPositionIfBuildingIsSelected();
		BuildingBase bb = GetBuildingWithId(buildingId);
		if (bb == null)
		{
			lastHitType = SelectedType.Nothing;
			gui.HideContextMenu(true);
			gui.HideBuildingText(true);
			return;
		}
		lastClickedBuilding = bb;
		lastHitType = SelectedType.Building;
		selectedBuilding = bb;
		selectedBuildingOriginalPosition = bb.transform.position;
		UpdateBuildingAreas();
		gui.SetBuildingText(bb);
		gui.RepositionBuildingText(GetBuildingGuiTargetWithId(buildingId).position);
		gui.ShowContextMenu(true);
	}

	public void TapDestroyable(int destroyableId)
	{
		InGameGUIController gui = ControllerHelper.inGameGUIController;
		if (newBuilding != null || gui.GetCurrentState() != InGameGUIController.InGameGUIState.Basic)
		{
			return;
		}
		ResetBuildingPositionIfBuildingIsSelected();
		lastClickedDestroyable = GVar.Instance.GetCurrentBase().GetDestroyableWithId(destroyableId);
		lastHitType = SelectedType.Destructable;
		gui.SetBuildingText(lastClickedDestroyable);
		gui.RepositionBuildingText(GetDestroyableGuiTargetWithId(destroyableId).position, true);
		gui.ShowContextMenu(true);
	}

	public BuildingBase GetBuildingWithId(int buildingId)
	{
		return GVar.Instance.GetCurrentBase().GetBuildingWithId(buildingId);
	}

	public Transform GetBuildingGuiTargetWithId(int buildingId)
	{
		return GetBuildingWithId(buildingId).transform.FindChild(GVar.Instance.GUITarget);
	}

	public Transform GetDestroyableGuiTargetWithId(int destroyableId)
	{
		DestroyableBase db = GVar.Instance.GetCurrentBase().GetDestroyableWithId(destroyableId);
		return db != null ? db.transform.FindChild(GVar.Instance.GUITarget) : null;
	}

	public BuildingBase GetLastClickedBuilding()
	{
		return lastClickedBuilding;
	}

	public DestroyableBase GetLastClickedDestroyable()
	{
		return lastClickedDestroyable;
	}

	public SelectedType GetLastHitType()
	{
		return lastHitType;
	}

	/// <summary>
	/// -1 when no building is selected.
	/// </summary>
	public int GetSelectedBuildingId()
	{
		return selectedBuilding != null ? selectedBuilding.id : -1;
	}

	/// <summary>
	/// The finger drags the selected building over the ground (the world point under it); the
	/// building follows cell by cell with its name, and the log tells whether it may stand there.
	/// </summary>
	public void DragBuilding(Vector3 worldPosition)
	{
		if (selectedBuilding == null)
		{
			return;
		}
		Vector2i position = Positioner.GetMapPositionFromWorldCoordinate(worldPosition);
		selectedBuilding.transform.position = Positioner.GetWorldCoordinateFromMapPosition(position);
		ControllerHelper.inGameGUIController.RepositionBuildingText(GetBuildingGuiTargetWithId(selectedBuilding.id).position);
		Debug.Log(selectedBuilding.buildingType + " " + selectedBuilding.id + (CanSelectedBuildingBePlacedHere() ? " may" : " may not") + " stand at " + position.x + "," + position.y);
	}

	/// <summary>
	/// The finger lets go: at a free place the selected building stands there and the server is
	/// told; on a taken one it goes back.
	/// </summary>
	public void ReleaseBuilding()
	{
		if (selectedBuilding == null)
		{
			return;
		}
		if (!CanSelectedBuildingBePlacedHere())
		{
			ResetBuildingPositionIfBuildingIsSelected();
			return;
		}
		Vector2i position = Positioner.GetMapPositionFromWorldCoordinate(selectedBuilding.transform.position);
		if (position.x == selectedBuilding.xPos && position.y == selectedBuilding.yPos)
		{
			return;
		}
		selectedBuilding.xPos = position.x;
		selectedBuilding.yPos = position.y;
		selectedBuildingOriginalPosition = selectedBuilding.transform.position;
		if (GVar.Instance.loadFromNet)
		{
			NetClient.SendMoveCommand("Building", selectedBuilding.id, position.x, position.y);
		}
	}

	// The map without the selected building has room for it where it now stands.
	private bool CanSelectedBuildingBePlacedHere()
	{
		BaseMap map = GVar.Instance.playerMap.GetCurrentMap();
		map.RemoveBuilding(selectedBuilding.id);
		return map.CanPlaceBuilding(Positioner.GetMapPositionFromWorldCoordinate(selectedBuilding.transform.position), GVar.Instance.GetBuildingSize(selectedBuilding.buildingType));
	}

	/// <summary>
	/// A selected building that was moved goes back to where it stood, and is no longer selected: its
	/// context menu closes.
	/// </summary>
	public void ResetBuildingPositionIfBuildingIsSelected()
	{
		if (selectedBuilding == null)
		{
			return;
		}
		if (selectedBuilding.transform.position != selectedBuildingOriginalPosition)
		{
			Debug.Log(selectedBuilding.buildingType + " " + selectedBuilding.id + " goes back to " + selectedBuilding.xPos + "," + selectedBuilding.yPos);
			selectedBuilding.transform.position = selectedBuildingOriginalPosition;
			ControllerHelper.inGameGUIController.RepositionBuildingText(GetBuildingGuiTargetWithId(selectedBuilding.id).position);
		}
		selectedBuilding = null;
		ControllerHelper.inGameGUIController.HideContextMenu(true);
		UpdateBuildingAreas();
	}

	/// <summary>
	/// Harvests the last clicked building (or the given one) and floats the harvested amount over
	/// it.
	/// </summary>
	public void HarvestBuilding(BuildingBase building = null)
	{
		BuildingBase bb = building != null ? building : lastClickedBuilding;
		if (bb == null || !bb.CanHarvest())
		{
			return;
		}
		GameResource harvested = bb.Harvest();
		if (harvested.amount > 0)
		{
			ControllerHelper.inGameGUIController.SetupHarvestAmount("+" + harvested, GetBuildingGuiTargetWithId(bb.id).position, Color.white, 0f, 1.5f);
		}
	}

	public void SetSecondCamera(GameObject newSecondCamera)
	{
		secondCamera = newSecondCamera;
	}

	/// <summary>
	/// Puts a new building of the given type at the world position, to be placed with the Ok button
	/// (PlaceNewBuilding) or dropped with Cancel (CancelNewBuilding).
	/// </summary>
	public void SetupNewBuildingToPosition(GameObject prefab, int size, Base.BuildingType buildingType, Vector3 position)
	{
		ResetBuildingPositionIfBuildingIsSelected();
		DestroyNewBuilding();
		newBuilding = Instantiate(prefab, position, prefab.transform.rotation) as GameObject;
		newBuildingType = buildingType;
		newBuildingSize = size;
		UpdateBuildingAreas();
		InGameGUIController gui = ControllerHelper.inGameGUIController;
		gui.SetNewBuildingType(buildingType);
		gui.SetOkCancelFollowTransform(newBuilding.transform, true);
		gui.ShowOkCancel(true);
	}

	public bool CanNewBuildingBePlacedHere(Base.BuildingType buildingType)
	{
		return newBuilding != null && buildingType == newBuildingType
			&& GVar.Instance.playerMap.GetCurrentMap().CanPlaceBuilding(Positioner.GetMapPositionFromWorldCoordinate(newBuilding.transform.position), newBuildingSize);
	}

	/// <summary>
	/// Adds the new building, under construction, to the base where it stands and starts its timer.
	/// </summary>
	public bool PlaceNewBuilding(Base.BuildingType buildingType, out Vector2i position)
	{
		position = default(Vector2i);
		if (!CanNewBuildingBePlacedHere(buildingType))
		{
			return false;
		}
		position = Positioner.GetMapPositionFromWorldCoordinate(newBuilding.transform.position);
		BuildingBase bb = GVar.Instance.playerBase.AddNewBuilding(buildingType, position);
		CancelNewBuilding();
		ControllerHelper.inGameGUIController.SetupTimerToBuilding(GetBuildingGuiTargetWithId(bb.id), bb, TimerHandler.TimerMode.Build, false);
		return true;
	}

	public void CancelNewBuilding()
	{
		DestroyNewBuilding();
		UpdateBuildingAreas();
		ControllerHelper.inGameGUIController.HideOkCancel(true);
	}

	private void DestroyNewBuilding()
	{
		if (newBuilding != null)
		{
			Destroy(newBuilding);
			newBuilding = null;
		}
	}

	private void UpdateBuildingAreas()
	{
		isBuildingAreasShown = selectedBuilding != null || newBuilding != null;
	}
}
