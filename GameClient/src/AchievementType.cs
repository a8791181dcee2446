// An achievement's value is its index in the User's achievement arrays.
public enum AchievementType
{
	PlayerLevel = 14,
	GreatAlly,
	BlueprintHoarder,
}
