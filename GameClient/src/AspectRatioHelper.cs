using UnityEngine;

/// <summary>
/// Screen shape questions. The HUD's UIRoot is the parent of the UI camera (tagged SecondCamera);
/// iPhone layouts use a manual height of at most 640, tablet layouts a taller one.
/// </summary>
public static class AspectRatioHelper
{
	public const int iphoneUIRootHeight = 640;

	public static float GetAr()
	{
		return Screen.width / (float)Screen.height;
	}

	public static bool IsUIRootIphoneHeight()
	{
		UIRoot root = GameObject.FindGameObjectWithTag("SecondCamera").transform.parent.GetComponent<UIRoot>();
		return root.manualHeight <= iphoneUIRootHeight;
	}
}
