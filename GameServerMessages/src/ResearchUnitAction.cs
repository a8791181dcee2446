/*
 * Protobuf action pairing an integer unit type with a one-byte research type and a timestamp.
 */
using System;
using ProtoBuf;

[ProtoContract]
public class ResearchUnitAction
{
    [ProtoMember(1)]
    public int unitType { get; set; }

    /// <summary>
    /// As a byte this holds only 0 to 255, so a caller with an int value must cast it.
    /// </summary>
    [ProtoMember(2)]
    public byte researchType { get; set; }

    [ProtoMember(3)]
    public DateTime timestamp { get; set; }

    public ResearchUnitAction() {}

    public ResearchUnitAction(int unitType, byte researchType, DateTime timestamp)
    {
        this.unitType = unitType;
        this.researchType = researchType;
        this.timestamp = timestamp;
    }
}
