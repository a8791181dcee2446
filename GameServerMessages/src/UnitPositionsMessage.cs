/*
 * Protobuf message of unit ids with short X and Y coordinate arrays.
 */
using ProtoBuf;

[ProtoContract]
public class UnitPositionsMessage
{
    [ProtoMember(1)]
    public int[] unitIds;

    [ProtoMember(2)]
    public short[] positionsX { get; set; }

    [ProtoMember(3)]
    public short[] positionsY { get; set; }
}
