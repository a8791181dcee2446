/*
 * Keeps a list of timed game events with a cached index of the one due soonest, and notifies
 * listeners when events fall due. Callers add events, then poll CheckListAndProcessHappenedEvents
 * with the current time. Every change to the list recomputes the cached index, which is -1 when
 * the list is empty. Instant events bypass the list and fire their listeners at once. Listeners
 * register per event kind, and ClearListenersOnInGameGUIDestroy drops all of them together.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GameEventSystem
{
	public GameEventSystem(){}
	
	public List<GameEvent> eventList =  new List<GameEvent>();
	/// <summary>
	/// Index into eventList of the earliest completionTime, or -1 for none. Every method here that
	/// changes eventList recomputes it, so it must stay in step with the list.
	/// </summary>
	public int firstEventToCompleteIndex = -1;
	
	private event BuildingLevelIncreaseHandler buildingLevelIncreaseHandler;
	private event BuildingBuildHandler buildingBuildHandler;
	private event BoostEndedHandler boostEndedHandler;
	private event DestroyableRemovedHandler destroyableRemovedHandler;
	private event UnitTrainingCompletedHandler unitTrainingCompletedHandler;
	private event CardDevelopCompletedHandler cardDevelopCompletedHandler;

	/* Schedules an event to happen, does not launch  it immediatly*/
	public void AddEvent(GameEvent newEvent){
		eventList.Add(newEvent);
		UpdateFirstEventToCompleteIndex();
	}
	
	/* Method should be called from local cycle, check elements, see if events are complete*/
	public void CheckListAndProcessHappenedEvents(DateTime currentTime){
		if(firstEventToCompleteIndex<0){
			return;
		}
		// Only events whose completion time is strictly before currentTime fire, so one equal to
		// currentTime waits for the next call. After the due event is removed the method calls
		// itself, so every event already due is handled in one call, earliest first.
		if(eventList[firstEventToCompleteIndex].completionTime<currentTime){
			//Call callback
			DoCallbackFor(eventList[firstEventToCompleteIndex].eventType,currentTime,eventList[firstEventToCompleteIndex].buildingId);
			//Remove element
			eventList.RemoveAt(firstEventToCompleteIndex);
			UpdateFirstEventToCompleteIndex();
			CheckListAndProcessHappenedEvents(currentTime);//will finalize even all small events in calcel cycle of 0.1 sec
		}
	}

	public void RemoveEvent(GameEvent eventToRemove){
		RemoveEvent(eventToRemove.eventType, eventToRemove.completionTime);
	}
	
	/* Method is used to cancel some already scheduled event. Is needed for cancel events
	 * */
	public void RemoveEvent(GameEventType typeToRemove, DateTime endTime){
		// Removes only the first event matching both type and completion time. buildingId is not
		// compared, and no match leaves the list unchanged.
		int index = -1;
		for(int i=0; i< eventList.Count;i++){
			if(eventList[i].eventType == typeToRemove)
			if (eventList[i].completionTime == endTime){
				index = i;
				break;
			}
		}
		
		//Try to find index of element with such eventType, it will not find elements with other completion time
		if(index>-1){
			eventList.RemoveAt(index);
			UpdateFirstEventToCompleteIndex();
		}
		
	}
	
	public void ResetTrainingCompleteTime(DateTime oldEndTime, DateTime newEndTime)
    {
		// Moves every Training event ending at oldEndTime to newEndTime by storing a changed copy.
		// GameEvent is a struct, and a list element's field cannot be set through the indexer.
		for(int i=0; i< eventList.Count;i++){
			if(eventList[i].eventType == GameEventType.Training)
			if (eventList[i].completionTime == oldEndTime){
				GameEvent trainingEvent = new GameEvent(eventList[i]);
				trainingEvent.completionTime = newEndTime;
				eventList[i] = trainingEvent;
			}
		}
		UpdateFirstEventToCompleteIndex();
	}
	
	public void ResetDevelopCompleteTime(DateTime oldEndTime, DateTime newEndTime){
		// Same as ResetTrainingCompleteTime, but for Development events.
		for(int i=0; i< eventList.Count;i++){
			if(eventList[i].eventType == GameEventType.Development)
			if (eventList[i].completionTime == oldEndTime){
				GameEvent developEvent = new GameEvent(eventList[i]);
				developEvent.completionTime = newEndTime;
				eventList[i] = developEvent;
			}
		}
		UpdateFirstEventToCompleteIndex();
	}
	
	private void UpdateFirstEventToCompleteIndex()
    {
		if(eventList.Count<1){
			firstEventToCompleteIndex = -1;//Meaning no index
			return;
		}
		DateTime minDate = eventList[0].completionTime;
		firstEventToCompleteIndex = 0;
		// A linear scan with strict less-than, so among equal times the lowest index wins. Because
		// AddEvent appends, that is the earliest added of those still in the list.
		for(int i=1; i< eventList.Count;i++){
			if (eventList[i].completionTime < minDate){
				minDate = eventList[i].completionTime;
				firstEventToCompleteIndex = i;
			}
		}
	}
	
	private void DoCallbackFor(GameEventType eventType, DateTime currenTime, int id)
    {
		// Training and Development first let the current base update itself for currentTime and
		// then notify listeners with the building id. BoostEnded only notifies. Any other type is
		// removed without a callback.
		switch(eventType){
		case GameEventType.Training:
			GVar.Instance.GetCurrentBase().CheckIfTrainingIsDoneAndUpdateIfNeeded(currenTime);
			if (unitTrainingCompletedHandler != null) {
				unitTrainingCompletedHandler(id);
			}
			break;
		case GameEventType.Development:
			GVar.Instance.GetCurrentBase().CheckIfDevelopmentIsDoneAndUpdateIfNeeded(currenTime);
			if (cardDevelopCompletedHandler != null) {
				cardDevelopCompletedHandler(id);
			}
			break;
		case GameEventType.BoostEnded:
			if (boostEndedHandler != null) {
                boostEndedHandler(id);
			}
			break;
		}
	}
    
    public void DoInstantEvent(GameEventType eventType, int additionalParameter){
		// Fires the building upgrade, building build or destroyable removed listeners right away
		// with additionalParameter. Nothing is queued, and other types do nothing.
		switch(eventType){
		case GameEventType.BuildingUpgrade:
			if (buildingLevelIncreaseHandler != null) {
				buildingLevelIncreaseHandler(additionalParameter);
			}
			break;
		case GameEventType.BuildingBuild:
			if (buildingBuildHandler != null) {
				buildingBuildHandler(additionalParameter);
			}
			break;
		case GameEventType.DestroyableRemoved:
			if (destroyableRemovedHandler != null) {
				destroyableRemovedHandler(additionalParameter);
			}
			break;
		}
	}
	
	/// <summary>
	/// Each Add and Remove pair below combines or removes one delegate on one event. Removing a
	/// handler that was never added leaves the event unchanged.
	/// </summary>
	public void AddListenerForBuildingLevelIncrease(BuildingLevelIncreaseHandler addedBuildingLevelIncreaseHandler) {
		buildingLevelIncreaseHandler += addedBuildingLevelIncreaseHandler;
	}
	
	public void RemoveListenerFromBuildingLevelIncrease(BuildingLevelIncreaseHandler removedBuildingLevelIncreaseHandler) {
		buildingLevelIncreaseHandler -= removedBuildingLevelIncreaseHandler;
	}
	
	public void AddListenerForBuildingBuilt(BuildingBuildHandler addedBuildingBuildHandler) {
		buildingBuildHandler += addedBuildingBuildHandler;
	}
	
	public void RemoveListenerFromBuildingBuilt(BuildingBuildHandler removedBuildingBuildHandler) {
		buildingBuildHandler -= removedBuildingBuildHandler;
	}
	
	public void AddListenerForBoostEnded(BoostEndedHandler addedBoostEndedHandler) {
		boostEndedHandler += addedBoostEndedHandler;
	}
	
	public void RemoveListenerFromBoostEnded(BoostEndedHandler removedBoostEndedHandler) {
		boostEndedHandler -= removedBoostEndedHandler;
	}
	
	public void AddListenerForDestroyableRemoved(DestroyableRemovedHandler addedDestroyableRemovedHandler) {
		destroyableRemovedHandler += addedDestroyableRemovedHandler;
	}
	
	public void RemoveListenerFromDestroyableRemoved(DestroyableRemovedHandler removedDestroyableRemovedHandler) {
		destroyableRemovedHandler -= removedDestroyableRemovedHandler;
	}
	
	public void AddListenerForUnitTrainingCompleted(UnitTrainingCompletedHandler addedUnitTrainingCompletedHandler) {
		unitTrainingCompletedHandler += addedUnitTrainingCompletedHandler;
	}
	
	public void RemoveListenerFromUnitTrainingCompleted(UnitTrainingCompletedHandler removedUnitTrainingCompletedHandler) {
		unitTrainingCompletedHandler -= removedUnitTrainingCompletedHandler;
	}
	
	public void AddListenerForCardDevelopCompletedHandler(CardDevelopCompletedHandler addedCardDevelopCompletedHandler) {
		cardDevelopCompletedHandler += addedCardDevelopCompletedHandler;
	}
	
	public void RemoveListenerFromCardDevelopCompletedHandler(CardDevelopCompletedHandler removedCardDevelopCompletedHandler) {
		cardDevelopCompletedHandler -= removedCardDevelopCompletedHandler;
	}
	
	/// <summary>
	/// Drops every listener of every kind at once and leaves scheduled events in place.
	/// </summary>
	public void ClearListenersOnInGameGUIDestroy(){
		buildingLevelIncreaseHandler = null;
		buildingBuildHandler = null;
		boostEndedHandler = null;
		destroyableRemovedHandler = null;
		unitTrainingCompletedHandler = null;
		cardDevelopCompletedHandler = null;
	}
}
