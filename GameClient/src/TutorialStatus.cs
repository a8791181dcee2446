/// <summary>
/// Tutorial progress state; a new Tutorial begins Started, EndTutorial sets Finished.
/// </summary>
public enum TutorialStatus
{
	Started,
	Finished,
}
