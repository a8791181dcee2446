using UnityEngine;

/// <summary>
/// A health bar over a building or a unit, cloned from the bar templates. Its children: "Health"
/// and "Reinforcement" (UIProgressBar), "Armour" (shown while armour counts) and "Healing" (shown
/// while a healing effect runs). The bar follows its target and faces the camera.
/// </summary>
public class BarHandler : MonoBehaviour
{
	private Transform target;
	private Camera worldCamera;
	private UIProgressBar healthBar;
	private UIProgressBar reinforcementBar;
	private GameObject armour;
	private GameObject healing;
	private bool isBattleBar;
	private float healingEndTime;

	public void Init(Transform newTarget, Camera newWorldCamera, bool showArmour)
	{
		target = newTarget;
		worldCamera = newWorldCamera;
		healthBar = transform.Find("Health").GetComponent<UIProgressBar>();
		Transform child = transform.Find("Reinforcement");
		reinforcementBar = child != null ? child.GetComponent<UIProgressBar>() : null;
		child = transform.Find("Armour");
		armour = child != null ? child.gameObject : null;
		child = transform.Find("Healing");
		healing = child != null ? child.gameObject : null;
		SetArmour(showArmour);
		if (healing != null)
		{
			healing.SetActive(false);
		}
		LateUpdate();
	}

	/// <summary>
	/// A battle bar stays hidden while its owner is unhurt.
	/// </summary>
	public void ChangeToBattleBar()
	{
		isBattleBar = true;
		UpdateVisibility();
	}

	public void SetBarNewValue(float fullness, bool showArmour)
	{
		healthBar.value = fullness;
		SetArmour(showArmour);
		UpdateVisibility();
	}

	public void SetBarNewValues(float healthFullness, float reinforcementFullness)
	{
		healthBar.value = healthFullness;
		if (reinforcementBar != null)
		{
			reinforcementBar.value = reinforcementFullness;
		}
		UpdateVisibility();
	}

	public void EndArmorCardEffect()
	{
		SetArmour(false);
	}

	public void StartHealingEffect(float duration)
	{
		if (healing != null)
		{
			healing.SetActive(true);
			healingEndTime = Time.realtimeSinceStartup + duration;
		}
	}

	private void SetArmour(bool showArmour)
	{
		if (armour != null)
		{
			armour.SetActive(showArmour);
		}
	}

	private void UpdateVisibility()
	{
		bool visible = !isBattleBar || healthBar.value < 1f;
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject child = transform.GetChild(i).gameObject;
			if (child != armour && child != healing)
			{
				child.SetActive(visible);
			}
		}
	}

	private void LateUpdate()
	{
		if (target != null)
		{
			transform.position = target.position;
			transform.rotation = worldCamera.transform.rotation;
		}
		if (healing != null && healing.activeSelf && Time.realtimeSinceStartup > healingEndTime)
		{
			healing.SetActive(false);
		}
	}
}
