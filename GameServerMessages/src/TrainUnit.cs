/*
 * Protobuf action holding a building id, a one-byte amount and unit type, two flags and a
 * timestamp.
 */
using ProtoBuf;
using System;

[ProtoContract]
public class TrainUnit
{
    [ProtoMember(1)]
    public int buildingId { get; set; }

    /// <summary>
    /// A byte holds only 0 to 255, so a count of 300 cannot be carried in one message.
    /// </summary>
    [ProtoMember(2)]
    public byte trainAmount { get; set; }

    [ProtoMember(3)]
    public byte unitType { get; set; }

    [ProtoMember(4)]
    public bool adding { get; set; }

    [ProtoMember(5)]
    public bool isElite { get; set; }

    [ProtoMember(6)]
    public DateTime timestamp { get; set; }

    /// <summary>
    /// Parameter order is unitType, trainAmount, buildingId, the reverse of their tags 3, 2, 1, so
    /// callers must pass by this signature.
    /// </summary>
    public TrainUnit(byte unitType, byte trainAmount, int buildingId, bool adding, bool isElite, DateTime timestamp)
    {
        this.unitType = unitType;
        this.trainAmount = trainAmount;
        this.buildingId = buildingId;
        this.adding = adding;
        this.isElite = isElite;
        this.timestamp = timestamp;
    }

    public TrainUnit() {}
}
