using System;

// A Tesla tower: it shoots with the charge it holds and is reloaded for resources.
[Serializable]
public class Tesla : BuildingBase
{
	public float loadedAmount = GVar.Instance.teslaLoadedAmountMax;
	// Switched by the context menu's shoot mode button and sent to the server.
	public bool singleOrMultipleFlag;
}
