using UnityEngine;

/// <summary>
/// Static access to the scene's controllers. Each one is looked up the first time it is asked for
/// (again after its object was destroyed): the main camera by its MainCamera tag, the others by the
/// name of their GameObject, which is the name of their class.
/// </summary>
public static class ControllerHelper
{
	private static InGameGUIController _inGameGUIController;
	private static TouchClicker _touchClicker;
	private static BuildingController _buildingController;
	private static ResourceGUI _resourceGUI;
	private static SoundManager _soundManager;
	private static AtlasHandler _atlasHandler;
	private static Camera _mainCamera;

	public static InGameGUIController inGameGUIController
	{
		get { return Find(ref _inGameGUIController); }
	}

	public static TouchClicker touchClicker
	{
		get { return Find(ref _touchClicker); }
	}

	public static BuildingController buildingController
	{
		get { return Find(ref _buildingController); }
	}

	public static ResourceGUI resourceGUI
	{
		get { return Find(ref _resourceGUI); }
	}

	public static SoundManager soundManager
	{
		get { return Find(ref _soundManager); }
	}

	public static AtlasHandler atlasHandler
	{
		get { return Find(ref _atlasHandler); }
		set { _atlasHandler = value; }
	}

	public static Camera mainCamera
	{
		get
		{
			if (_mainCamera == null)
			{
				GameObject cameraObject = GameObject.FindGameObjectWithTag("MainCamera");
				_mainCamera = cameraObject != null ? cameraObject.GetComponent<Camera>() : null;
			}
			return _mainCamera;
		}
	}

	private static T Find<T>(ref T cached) where T : Component
	{
		if (cached == null)
		{
			GameObject holder = GameObject.Find(typeof(T).Name);
			cached = holder != null ? holder.GetComponent<T>() : null;
		}
		return cached;
	}
}
