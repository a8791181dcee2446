/*
 * Protobuf message carrying a text message and a timestamp as fields 1 and 2.
 */
using System;
using ProtoBuf;

[ProtoContract]
public class OutOfSyncMessage
{
	[ProtoMember(1)]
	public string message { get; set; }

	[ProtoMember(2)]
	public DateTime timestamp { get; set; }
}
