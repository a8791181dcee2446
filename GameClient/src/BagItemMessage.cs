using ProtoBuf;

/// <summary>
/// A bag item added (buildingId -100) or used (on buildingId, -1 for none), sent as "UseBagItem".
/// </summary>
[ProtoContract]
public class BagItemMessage
{
	[ProtoMember(1)]
	public int type { get; set; }

	[ProtoMember(2)]
	public int amount { get; set; }

	[ProtoMember(3)]
	public int buildingId { get; set; }
}
