using UnityEngine;

/// <summary>
/// The floating harvest button over a production building. Its children show only while the
/// building has something to harvest; a tap (NGUI's OnClick) harvests it.
/// </summary>
public class HarvestHandler : MonoBehaviour
{
	private BuildingBase building;

	public void Init(BuildingBase bb)
	{
		building = bb;
		UpdateButton();
	}

	public void SetNewTarget(Vector3 target)
	{
		transform.position = target;
	}

	public void HideForMapEditor()
	{
		gameObject.SetActive(false);
	}

	public void ShowForMapEditor()
	{
		gameObject.SetActive(true);
	}

	private void Update()
	{
		UpdateButton();
	}

	private void UpdateButton()
	{
		bool canHarvest = building.CanHarvest();
		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).gameObject.activeSelf != canHarvest)
			{
				transform.GetChild(i).gameObject.SetActive(canHarvest);
			}
		}
	}

	private void OnClick()
	{
		ControllerHelper.touchClicker.HarvestBuilding(building);
	}
}
