/*
 * Protobuf message bundling a sync value, current and last activity times, three counters, a unit
 * total and an int array of message receipts.
 */
using System;
using ProtoBuf;

[ProtoContract]
public class SyncConnection
{
    [ProtoMember(1)]
    public int syncData { get; set; }

    [ProtoMember(2)]
    public DateTime currentTime { get; set; }

    [ProtoMember(3)]
    public int coins { get; set; }

    [ProtoMember(4)]
    public int supplies { get; set; }

    [ProtoMember(5)]
    public int medals { get; set; }

    [ProtoMember(6)]
    public int totalUnitsAmount { get; set; }

    [ProtoMember(7)]
    public int[] messageReceipts { get; set; }

    [ProtoMember(8)]
    public DateTime lastActivityTime { get; set; }

    public SyncConnection() {}

    /// <summary>
    /// Parameter order differs from tag order: currentTime is tag 2 but the seventh argument, so
    /// positional calls must follow this signature.
    /// </summary>
    public SyncConnection(int syncData, int coins, int supplies, int medals, int totalUnitsAmount, int[] messageReceipts, DateTime currentTime, DateTime lastActivityTime)
    {
        this.syncData = syncData;
        this.coins = coins;
        this.supplies = supplies;
        this.medals = medals;
        this.totalUnitsAmount = totalUnitsAmount;
        this.currentTime = currentTime;
        this.messageReceipts = messageReceipts;
        this.lastActivityTime = lastActivityTime;
    }

    /// <summary>
    /// Returns only syncData and currentTime, e.g. 5 gives "5, " then the culture-formatted time.
    /// </summary>
    public override string ToString()
    {
        return syncData.ToString() + ", " + currentTime.ToString();
    }
}
