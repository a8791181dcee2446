/*
 * Plays a two-step pop-up scale tween on a turret. ActivateTurret shows the given parts and
 * records the target scales. FixedUpdate then grows the wrapper (part_01's parent) from zero to a
 * squashed shape 0.8× as wide and 1.5× as tall, and settles it back to its original scale. The
 * shadow grows from zero in the first step and then holds. When both steps end, the component
 * removes itself.
 */
using UnityEngine;

public class TurretArise : MonoBehaviour
{
	private bool isActive;

	private Transform shadow;

	private Vector3 startScaleShadow = new Vector3(0f, 0f, 0f);

	private Vector3 middleScaleShadow;

	private Vector3 endScaleShadow;

	private Transform wrapper;

	private Vector3 startScaleWrapper = new Vector3(0f, 0f, 0f);

	private Vector3 middleScaleWrapper;

	private Vector3 endScaleWrapper;

	private int tweenCounter;

	private float tweenLerpValue;

	private float tweenSpeed = 5f;

	private void FixedUpdate()
	{
		if (isActive)
		{
			// At tweenSpeed 5, each step takes about 0.2 s of fixed time. tweenCounter 0 is the
			// first step and 1 is the second.
			tweenLerpValue += UnityEngine.Time.deltaTime * tweenSpeed;
			if (tweenCounter == 0)
			{
				if (wrapper != null)
				{
					wrapper.localScale = Vector3.Lerp(startScaleWrapper, middleScaleWrapper, tweenLerpValue);
				}
				if (shadow != null)
				{
					shadow.localScale = Vector3.Lerp(startScaleShadow, middleScaleShadow, tweenLerpValue);
				}
			}
			else
			{
				if (wrapper != null)
				{
					wrapper.localScale = Vector3.Lerp(middleScaleWrapper, endScaleWrapper, tweenLerpValue);
				}
				if (shadow != null)
				{
					shadow.localScale = Vector3.Lerp(middleScaleShadow, endScaleShadow, tweenLerpValue);
				}
			}
			// Overshoot is handled by snapping to the step's end scale before the next step starts
			// or before the final removal.
			if (tweenLerpValue >= 1f)
			{
				tweenCounter++;
				if (tweenCounter > 1)
				{
					if (wrapper != null)
					{
						wrapper.localScale = endScaleWrapper;
					}
					if (shadow != null)
					{
						shadow.localScale = endScaleShadow;
					}
					UnityEngine.Object.Destroy(GetComponent<TurretArise>());
				}
				else
				{
					tweenLerpValue = 0f;
					if (wrapper != null)
					{
						wrapper.localScale = middleScaleWrapper;
					}
					if (shadow != null)
					{
						shadow.localScale = middleScaleShadow;
					}
				}
			}
		}
	}

	/// <summary>
	/// The end scales are read from the current localScale, so this must be called while the
	/// wrapper and shadow are at full size. If part_01 or shadow is null, that object is simply not
	/// tweened.
	/// </summary>
	public void ActivateTurret(Transform part_01, Transform part_02, Transform part_03, Transform shadow, Transform ground = null)
	{
		isActive = true;
		this.shadow = shadow;
		if (part_01 != null)
		{
			part_01.gameObject.SetActive(true);
			wrapper = part_01.parent;
			if (wrapper != null)
			{
				middleScaleWrapper = new Vector3(wrapper.localScale.x * 0.8f, wrapper.localScale.y * 1.5f, wrapper.localScale.z);
				endScaleWrapper = wrapper.localScale;
			}
		}
		if (part_02 != null)
		{
			part_02.gameObject.SetActive(true);
		}
		if (part_03 != null)
		{
			part_03.gameObject.SetActive(true);
		}
		if (shadow != null)
		{
			shadow.gameObject.SetActive(true);
			middleScaleShadow = this.shadow.localScale;
			endScaleShadow = this.shadow.localScale;
		}
		if (ground != null)
		{
			ground.gameObject.SetActive(true);
		}
	}
}
