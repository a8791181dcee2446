/// <summary>
/// The scene to load for the map mode that was set just before the load: battles and replays play
/// in the battle scene, every other mode in the base scene.
/// </summary>
public static class SceneHelper
{
	public const string baseSceneName = "Base";
	public const string battleSceneName = "Battle";

	public static string GetNameOfNextSceneToLoad()
	{
		PlayerMap.MapMode mode = GVar.Instance.playerMap.GetCurrentMapMode();
		return mode == PlayerMap.MapMode.EnemyHq || mode == PlayerMap.MapMode.ReplayHq ? battleSceneName : baseSceneName;
	}
}
