public delegate void AchievementCompletedHandler();
