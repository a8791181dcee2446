using ProtoBuf;
using System;

/// <summary>
/// State of one day's missions. taskTypes and taskCounters are parallel, so index i of each
/// describes the same task.
/// </summary>
[ProtoContractAttribute()]
public class DailyMissionsMessage
{
    private DateTime fi_startTime;
    [ProtoMemberAttribute(1)]
    public DateTime startTime
    {
        get
        {
            return this.fi_startTime;
        }
        set
        {
            this.fi_startTime = value;
        }
    }
    private int fi_hqLevel;
    [ProtoMemberAttribute(2)]
    public int hqLevel
    {
        get
        {
            return this.fi_hqLevel;
        }
        set
        {
            this.fi_hqLevel = value;
        }
    }
    /// <summary>
    /// As a byte array this goes on the wire as one length-delimited blob, so each task type must
    /// fit in 0 to 255.
    /// </summary>
    private byte[] fi_taskTypes;
    [ProtoMemberAttribute(3)]
    public byte[] taskTypes
    {
        get
        {
            return this.fi_taskTypes;
        }
        set
        {
            this.fi_taskTypes = value;
        }
    }
    /// <summary>
    /// protobuf-net writes int arrays as repeated varints, so negative counters take ten bytes
    /// each.
    /// </summary>
    private int[] fi_taskCounters;
    [ProtoMemberAttribute(4)]
    public int[] taskCounters
    {
        get
        {
            return this.fi_taskCounters;
        }
        set
        {
            this.fi_taskCounters = value;
        }
    }
    private byte fi_allCompletedRewardBlueprintType;
    [ProtoMemberAttribute(5)]
    public byte allCompletedRewardBlueprintType
    {
        get
        {
            return this.fi_allCompletedRewardBlueprintType;
        }
        set
        {
            this.fi_allCompletedRewardBlueprintType = value;
        }
    }
    public DailyMissionsMessage()
    {
    }
}
