using UnityEngine;

/// <summary>
/// The circle that closes over the screen before a scene change (fade in) and opens again after it
/// (fade out), by scaling the circle's opening.
/// </summary>
public class SceneChangeCircleAnimation : MonoBehaviour
{
	public float fadeInTime = 0.6f;
	public float fadeOutTime = 0.6f;
	public Vector3 openScale = new Vector3(20f, 20f, 1f);

	private bool silenceWhenClosed;

	public float GetFadeInTime()
	{
		return fadeInTime;
	}

	/// <summary>
	/// With fadeAudio the sounds go silent once the circle has closed.
	/// </summary>
	public void StartFadeIn(bool fadeAudio)
	{
		gameObject.SetActive(true);
		silenceWhenClosed = fadeAudio;
		transform.localScale = openScale;
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", fadeInTime, "oncomplete", "FadeInDone", "oncompletetarget", gameObject));
	}

	public void StartFadeOut()
	{
		gameObject.SetActive(true);
		transform.localScale = Vector3.zero;
		iTween.ScaleTo(gameObject, iTween.Hash("scale", openScale, "time", fadeOutTime, "oncomplete", "FadeOutDone", "oncompletetarget", gameObject));
	}

	private void FadeInDone()
	{
		if (silenceWhenClosed && ControllerHelper.soundManager != null)
		{
			ControllerHelper.soundManager.ForceSilence();
		}
	}

	private void FadeOutDone()
	{
		gameObject.SetActive(false);
	}
}
