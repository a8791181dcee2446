/*
 * Protobuf message of ten arrays about players and alliances, with no constructor, filled through
 * its properties. Nothing here ties the array lengths together, so pairing entries by index is up
 * to the code that fills and reads them.
 */
using ProtoBuf;

[ProtoContract]
public class TopListAction
{
    [ProtoMember(1)]
    public string[] names { get; set; }

    [ProtoMember(2)]
    public long[] ids { get; set; }

    [ProtoMember(3)]
    public int[] battleRanks { get; set; }

    [ProtoMember(4)]
    public long[] allianceIds { get; set; }

    [ProtoMember(5)]
    public int[] levels { get; set; }

    [ProtoMember(6)]
    public string[] allianceNames { get; set; }

    [ProtoMember(7)]
    public short[] allianceStatuses { get; set; }

    [ProtoMember(8)]
    public short[] allianceFrames { get; set; }

    [ProtoMember(9)]
    public short[] allianceBanners { get; set; }

    [ProtoMember(10)]
    public bool[] warMasters { get; set; }
}
