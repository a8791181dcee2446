using System;
using System.Collections.Generic;

namespace Base
{
	// The unit the player asked his alliance for; a donated unit arrives here.
	[Serializable]
	public class RequestUnitSlot
	{
		public enum RequestState
		{
			NotRequested,
			Requested,
			RequestReceived,
		}

		public RequestState requestState = RequestState.NotRequested;
		public UnitBase.UnitType unitType = UnitBase.UnitType.NONE;
		public byte damageLevel;
		public byte healthLevel;
		public byte sizeLevel;
		public List<int> ids = new List<int>();

		public void SetRequestState(RequestState newState)
		{
			requestState = newState;
		}

		public void SetIds(List<int> newIds)
		{
			ids = newIds;
		}
	}
}
