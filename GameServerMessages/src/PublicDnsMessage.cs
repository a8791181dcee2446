/*
 * Protobuf message carrying one publicDns string as field 1.
 */
using ProtoBuf;

[ProtoContract]
public class PublicDnsMessage
{
	[ProtoMember(1)]
	public string publicDns { get; set; }
}
