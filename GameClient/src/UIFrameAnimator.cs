using UnityEngine;

/// <summary>
/// Slides a HUD frame between where the scene placed it (shown) and that place plus hideOffset
/// (hidden). StartAnimation(true) slides it in, StartAnimation(false) slides it out; speed divides
/// the duration and delay postpones the start.
/// </summary>
public class UIFrameAnimator : MonoBehaviour
{
	public Vector3 hideOffset = new Vector3(0f, 400f, 0f);
	public float duration = 0.5f;
	public float fastHideDuration = 0.1f;

	private Vector3 showPosition;
	private Vector3 animationTarget;
	private float animationTime;

	private void Awake()
	{
		showPosition = transform.localPosition;
	}

	public void StartAnimation(bool reverse, float speed = 1f, float delay = 0f)
	{
		ForceStop();
		animationTarget = reverse ? showPosition : showPosition + hideOffset;
		animationTime = duration / speed;
		if (delay > 0f)
		{
			Invoke("Animate", delay);
		}
		else
		{
			Animate();
		}
	}

	public void DoFastHide()
	{
		ForceStop();
		animationTarget = showPosition + hideOffset;
		animationTime = fastHideDuration;
		Animate();
	}

	public void ForceHide()
	{
		ForceStop();
		transform.localPosition = showPosition + hideOffset;
	}

	public void ForceStop()
	{
		CancelInvoke("Animate");
		TweenPosition tween = GetComponent<TweenPosition>();
		if (tween != null)
		{
			tween.enabled = false;
		}
	}

	private void Animate()
	{
		TweenPosition.Begin(gameObject, animationTime, animationTarget);
	}
}
