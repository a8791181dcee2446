using System;
using System.Collections.Generic;

/// <summary>
/// One stored battle replay. replayDebugger holds the debug items written while the battle was
/// fought, replayDebuggerForPlayReplay those written while it was played back, so the two lists
/// can be compared item by item.
/// </summary>
[Serializable]
public class ReplayObject
{
	public ReplayDebugger replayDebugger = NewDebugger();
	public ReplayDebugger replayDebuggerForPlayReplay = NewDebugger();
	
	private static ReplayDebugger NewDebugger()
	{
		ReplayDebugger debugger = new ReplayDebugger();
		debugger.debugList = new List<ReplayDebugger.ReplayDebugItem>();
		return debugger;
	}
	
	public enum ReplayCommandType : byte
	{
		DeployUnit,
		AttackBuilding,
		UseCard,
		EndBattle
	}
	
	/// <summary>
	/// The values of one replay command, sent as they are in a ReplayCommandMessage.
	/// </summary>
	[Serializable]
	public class ReplayCommandParameters
	{
		public int[] intParameters;
		public float[] floatParameters;
	}
}
