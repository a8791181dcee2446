/*
 * Describes one set of daily missions as a protobuf-net message: a start time, an HQ level, task
 * types with their counters, and a blueprint type for completing them all. Only a parameterless
 * constructor exists, so callers fill the properties directly.
 */
using ProtoBuf;
using System;

[ProtoContract]
public class DailyMissionsMessage
{
    private DateTime _startTime;
    [ProtoMember(1)]
    public DateTime startTime
    {
        get
        {
            return this._startTime;
        }
        set
        {
            this._startTime = value;
        }
    }
    private int _hqLevel;
    [ProtoMember(2)]
    public int hqLevel
    {
        get
        {
            return this._hqLevel;
        }
        set
        {
            this._hqLevel = value;
        }
    }
    /// <summary>
    /// taskTypes and taskCounters are separate repeated fields. Nothing here keeps their lengths
    /// equal, and an empty array is not written, so it is read back as null.
    /// </summary>
    private byte[] _taskTypes;
    [ProtoMember(3)]
    public byte[] taskTypes
    {
        get
        {
            return this._taskTypes;
        }
        set
        {
            this._taskTypes = value;
        }
    }
    private int[] _taskCounters;
    [ProtoMember(4)]
    public int[] taskCounters
    {
        get
        {
            return this._taskCounters;
        }
        set
        {
            this._taskCounters = value;
        }
    }
    private byte _allCompletedRewardBlueprintType;
    [ProtoMember(5)]
    public byte allCompletedRewardBlueprintType
    {
        get
        {
            return this._allCompletedRewardBlueprintType;
        }
        set
        {
            this._allCompletedRewardBlueprintType = value;
        }
    }
    public DailyMissionsMessage()
    {
    }
}
