/*
 * Protobuf message wrapping a single text string, sent as field tag 1.
 */
using ProtoBuf;

[ProtoContract]
public class ReplayDebugMessage
{
    [ProtoMember(1)]
    public string message { get; set; }

    public ReplayDebugMessage() {}

    public ReplayDebugMessage(string message)
    {
        this.message = message;
    }
}
