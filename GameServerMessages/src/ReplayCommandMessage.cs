/*
 * Protobuf message for one recorded command: an id, the fixed frame number, a one-byte command
 * type and two parameter arrays, one of ints and one of floats.
 */
using ProtoBuf;

[ProtoContract]
public class ReplayCommandMessage
{
    [ProtoMember(1)]
    public int commandId { get; set; }

    [ProtoMember(2)]
    public int fixedFrameNumber { get; set; }

    [ProtoMember(3)]
    public byte commandType { get; set; }

    [ProtoMember(4)]
    public int[] intParameters { get; set; }

    [ProtoMember(5)]
    public float[] floatParameters { get; set; }

    public ReplayCommandMessage() {}

    /// <summary>
    /// Keeps the array references as passed, not copies, so later changes the caller makes to those
    /// arrays show up in this message.
    /// </summary>
    public ReplayCommandMessage(int commandId, int fixedFrameNumber, byte commandType, int[] intParameters, float[] floatParameters)
    {
        this.commandId = commandId;
        this.fixedFrameNumber = fixedFrameNumber;
        this.commandType = commandType;
        this.intParameters = intParameters;
        this.floatParameters = floatParameters;
    }
}
