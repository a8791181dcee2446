/*
 * Protobuf message carrying a single integer war id under tag 1.
 */
using ProtoBuf;

[ProtoContract]
public class WarInfo
{
    [ProtoMember(1)]
    public int warId { get; set; }
}
