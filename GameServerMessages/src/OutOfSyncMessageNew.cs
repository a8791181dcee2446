/*
 * Same field numbers and types as OutOfSyncMessage, plus an int age as field 3.
 */
using System;
using ProtoBuf;

[ProtoContract]
public class OutOfSyncMessageNew
{
	[ProtoMember(1)]
	public string message { get; set; }

	[ProtoMember(2)]
	public DateTime timestamp { get; set; }

	[ProtoMember(3)]
	public int age { get; set; }
}
