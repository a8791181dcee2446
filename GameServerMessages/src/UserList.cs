/*
 * Protobuf message holding users as one string value, tag 1.
 */
using ProtoBuf;

[ProtoContract]
public class UserList
{
    [ProtoMember(1)]
    public string users { get; set; }
}
