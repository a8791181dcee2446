/*
 * Protobuf message pairing a building id with an integer amount of charge left.
 */
using ProtoBuf;

[ProtoContract]
public class TeslaTowerChargeLeft
{
    [ProtoMember(1)]
    public int buildingId { get; set; }

    [ProtoMember(2)]
    public int chargeLeft { get; set; }

    public TeslaTowerChargeLeft() {}

    public TeslaTowerChargeLeft(int buildingId, int chargeLeft)
    {
        this.buildingId = buildingId;
        this.chargeLeft = chargeLeft;
    }
}
