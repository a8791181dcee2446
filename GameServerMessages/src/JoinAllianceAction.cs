/*
 * Protobuf message carrying a long alliance id as field 1 and a timestamp as field 2.
 */
using System;
using ProtoBuf;

[ProtoContract]
public class JoinAllianceAction
{
	public JoinAllianceAction(){}

	public JoinAllianceAction(long allianceId, DateTime timestamp)
	{
		this.allianceId = allianceId;
		this.timestamp = timestamp;
	}

	[ProtoMember(1)]
	public long allianceId { get; set; }

	[ProtoMember(2)]
	public DateTime timestamp { get; set; }
}
