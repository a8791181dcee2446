/// <summary>
/// Parameterless event that AchievementAgent raises when achievement levels complete or are
/// claimed.
/// </summary>
public delegate void AchievementCompletedHandler();
