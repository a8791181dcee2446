/*
 * Protobuf message carrying a single userName string as field 1.
 */
using ProtoBuf;

[ProtoContract]
public class Reconnect
{
	[ProtoMember(1)]
	public string userName { get; set; }
}
