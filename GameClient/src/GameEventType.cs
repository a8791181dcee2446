// Training, Development and BoostEnded are timed events; the others are raised at once.
public enum GameEventType
{
	Training,
	Development,
	BoostEnded,
	BuildingUpgrade,
	BuildingBuild,
	DestroyableRemoved,
}
