using UnityEngine;

/// <summary>
/// The spinner shown while content is being loaded from the server.
/// </summary>
public class NetContentLoadAnimation : MonoBehaviour
{
	public float degreesPerSecond = -200f;

	public void ShowIfHidden()
	{
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
	}

	public void HideIfVisible()
	{
		if (gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
	}

	private void Update()
	{
		transform.Rotate(0f, 0f, degreesPerSecond * Time.deltaTime);
	}
}
