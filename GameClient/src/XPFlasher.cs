using UnityEngine;

/// <summary>
/// Flashes the white copy of the XP bar once: it fades out and removes itself.
/// </summary>
public class XPFlasher : MonoBehaviour
{
	public float flashTime = 0.5f;

	private void Start()
	{
		TweenColor.Begin(gameObject, flashTime, Color.clear);
		Invoke("RemoveFlash", flashTime);
	}

	private void RemoveFlash()
	{
		Destroy(gameObject);
	}
}
