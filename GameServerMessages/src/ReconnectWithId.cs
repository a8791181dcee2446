/*
 * Protobuf message carrying only a user id, under field tag 1.
 */
using ProtoBuf;

[ProtoContract]
public class ReconnectWithId
{
    [ProtoMember(1)]
    public long userId { get; set; }

    public ReconnectWithId() {}

    public ReconnectWithId(long userId)
    {
        this.userId = userId;
    }
}
