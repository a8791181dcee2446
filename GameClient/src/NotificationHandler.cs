using UnityEngine;

/// <summary>
/// A notification text: it rises and fades out, then removes itself.
/// </summary>
public class NotificationHandler : MonoBehaviour
{
	public float showTime = 2.5f;
	public float rise = 60f;

	public void Init()
	{
		TweenPosition.Begin(gameObject, showTime, transform.localPosition + new Vector3(0f, rise, 0f));
		Color color = GetComponent<UILabel>().color;
		TweenColor.Begin(gameObject, showTime, new Color(color.r, color.g, color.b, 0f));
		Invoke("RemoveNotification", showTime);
	}

	private void RemoveNotification()
	{
		Destroy(gameObject);
	}
}
