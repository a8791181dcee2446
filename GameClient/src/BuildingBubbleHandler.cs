using UnityEngine;

/// <summary>
/// The bubble over a building that has something to show (trained units, a new reserve...). It
/// floats 2.5 units above its target; a tap (NGUI's OnClick) selects the building, and a one-time
/// bubble is then gone for good.
/// </summary>
public class BuildingBubbleHandler : MonoBehaviour
{
	private static readonly Vector3 heightAboveTarget = new Vector3(0f, 2.5f, 0f);

	private BuildingBase building;

	public void Init(BuildingBase bb)
	{
		building = bb;
	}

	public void SetNewTarget(Vector3 target)
	{
		transform.position = target + heightAboveTarget;
	}

	public void HideForMapEditor()
	{
		gameObject.SetActive(false);
	}

	public void ShowForMapEditor()
	{
		gameObject.SetActive(true);
	}

	private void OnClick()
	{
		ControllerHelper.touchClicker.TapBuilding(building.id);
		if (GVar.Instance.user.DoesOneTimeBubbleListContain(building.id))
		{
			GVar.Instance.user.RemoveIdFromOneTimeBubbleList(building.id);
			Destroy(gameObject);
		}
	}
}
