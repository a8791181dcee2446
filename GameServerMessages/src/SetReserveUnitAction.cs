/*
 * Protobuf action pairing a building id with a unit type, both ints, under tags 1 and 2.
 */
using ProtoBuf;

[ProtoContract]
public class SetReserveUnitAction
{
    [ProtoMember(1)]
    public int buildingId { get; set; }

    [ProtoMember(2)]
    public int unitType { get; set; }

    public SetReserveUnitAction() {}

    public SetReserveUnitAction(int buildingId, int unitType)
    {
        this.buildingId = buildingId;
        this.unitType = unitType;
    }
}
