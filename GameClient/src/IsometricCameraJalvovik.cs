using UnityEngine;

/// <summary>
/// The isometric camera rig; the main camera is its child, so zooming scales the rig and moves the
/// camera towards or away from the pivot. The second (UI) camera is kept so the rig knows which
/// camera draws the HUD.
/// </summary>
public class IsometricCameraJalvovik : MonoBehaviour
{
	public float minZoom = 0.5f;
	public float maxZoom = 1.5f;
	public float autoZoomSpeed = 1f;

	private GameObject secondCamera;
	private float zoom = 1f;
	private float zoomTarget = 1f;

	public void SetSecondCamera(GameObject newSecondCamera)
	{
		secondCamera = newSecondCamera;
	}

	public void StartAutoZoomingIn()
	{
		zoomTarget = minZoom;
	}

	public void StartAutoZoomingOut()
	{
		zoomTarget = maxZoom;
	}

	private void Update()
	{
		if (zoom == zoomTarget)
		{
			return;
		}
		float step = autoZoomSpeed * Time.deltaTime;
		zoom = zoom < zoomTarget ? Mathf.Min(zoom + step, zoomTarget) : Mathf.Max(zoom - step, zoomTarget);
		transform.localScale = Vector3.one * zoom;
	}
}
