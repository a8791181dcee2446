using UnityEngine;

/// <summary>
/// Swaps the HUD's UI root for the map editor's (Resources/UI/MapEditorUIRoot) and back: Init hides
/// the HUD root and shows the editor root; CloseEditor (sent by the editor's close button) removes
/// the editor root, brings the HUD root back and removes the switcher.
/// </summary>
public class UiRootSwitcher : MonoBehaviour
{
	public const string editorUiRootPath = "UI/MapEditorUIRoot";

	private GameObject originalUiRoot;
	private GameObject editorUiRoot;

	public void Init(GameObject uiRoot)
	{
		originalUiRoot = uiRoot;
		originalUiRoot.SetActive(false);
		GameObject prefab = Resources.Load(editorUiRootPath) as GameObject;
		if (prefab != null)
		{
			editorUiRoot = Instantiate(prefab) as GameObject;
		}
	}

	public void CloseEditor()
	{
		if (editorUiRoot != null)
		{
			Destroy(editorUiRoot);
		}
		originalUiRoot.SetActive(true);
		ControllerHelper.inGameGUIController.ActionsToDoAfterMapEditorHasClosed();
		Destroy(gameObject);
	}
}
