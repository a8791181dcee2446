/*
 * Protobuf message with one string property and no declared constructors.
 */
using ProtoBuf;

[ProtoContract]
public class SendString
{
    [ProtoMember(1)]
    public string name { get; set; }
}
