/// <summary>
/// Blueprint kinds; BlueprintProperties and BlueprintBoost use one as an activation's cost type.
/// </summary>
public enum BlueprintType
{
	Red,
	Green,
	Blue,
	Gold,
}
