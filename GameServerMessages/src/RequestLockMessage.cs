/*
 * Protobuf message of a user id and two flags, held as public fields.
 */
using ProtoBuf;

[ProtoContract]
public class RequestLockMessage
{
    [ProtoMember(1)]
    public long userId;
    [ProtoMember(2)]
    public bool attacking;
    [ProtoMember(3)]
    public bool banned;
}
