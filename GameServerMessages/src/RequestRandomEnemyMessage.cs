/*
 * Protobuf message of a user id and two ints, held as public fields.
 */
using ProtoBuf;

[ProtoContract]
public class RequestRandomEnemyMessage
{
    [ProtoMember(1)]
    public long userId;
    [ProtoMember(2)]
    public int hqLevel;
    [ProtoMember(3)]
    public int battleRank;
}
