/*
 * A scheduled game event: its type, when it completes, and the building it concerns, or -1 when
 * none is given. The copy constructor lets callers rewrite one field of a stored value.
 */
using System;

public struct GameEvent
{
	public GameEventType eventType;
	public DateTime completionTime;
	public int buildingId;

	public GameEvent (GameEventType gameEventType, DateTime endTime)
	{
		eventType = gameEventType;
		completionTime = endTime;
		buildingId = -1;
	}
	public GameEvent (GameEventType gameEventType, DateTime endTime, int id)
	{
		eventType = gameEventType;
		completionTime = endTime;
		buildingId = id;
	}
	public GameEvent (GameEvent oldEvent)
	{
		eventType = oldEvent.eventType;
		completionTime = oldEvent.completionTime;
		buildingId = oldEvent.buildingId;
	}
}
