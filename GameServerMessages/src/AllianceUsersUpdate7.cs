/*
 * Extends the AllianceUsersNew member list with lastActivityTimes under tag 9 and keeps tags 1 to
 * 8 with the same names and types. Data can be read between any of the three member-list classes:
 * missing arrays stay null and unknown tags are skipped.
 */
using ProtoBuf;
using System;

/// <summary>
/// Encapsulates information about a list of instances of users in an alliance to the client
/// Adds last active times
/// </summary>
[ProtoContract]
public class AllianceUsersUpdate7
{
    private string[] _names;
    private long[] _ids;
    private int[] _statuses;
    private int[] _battleRanks;
    private int[] _levels;
    private bool[] _warMasters;
    private int[] _unitsDonated;
    private int[] _unitsReceived;
    /// <summary>
    /// protobuf-net writes each DateTime as its own small nested message rather than as a varint,
    /// so tag 9 cannot be read back as a long array.
    /// </summary>
    private DateTime[] _lastActivityTimes;

    public AllianceUsersUpdate7() { }

    [ProtoMember(1)]
    public string[] names
    {
        get { return this._names; }
        set { this._names = value; }
    }

    [ProtoMember(2)]
    public long[] ids
    {
        get { return this._ids; }
        set { this._ids = value; }
    }

    [ProtoMember(3)]
    public int[] statuses
    {
        get { return this._statuses; }
        set { this._statuses = value; }
    }

    [ProtoMember(4)]
    public int[] battleRanks
    {
        get { return this._battleRanks; }
        set { this._battleRanks = value; }
    }

    [ProtoMember(5)]
    public int[] levels
    {
        get { return this._levels; }
        set { this._levels = value; }
    }

    [ProtoMember(6)]
    public bool[] warMasters
    {
        get { return this._warMasters; }
        set { this._warMasters = value; }
    }

    [ProtoMember(7)]
    public int[] unitsDonated
    {
        get { return this._unitsDonated; }
        set { this._unitsDonated = value; }
    }

    [ProtoMember(8)]
    public int[] unitsReceived
    {
        get { return this._unitsReceived; }
        set { this._unitsReceived = value; }
    }

    /// <summary>
    /// Tag 9 is the only field beyond AllianceUsersNew. Renumbering it, or any earlier tag, breaks
    /// reading between the versions.
    /// </summary>
    [ProtoMember(9)]
    public DateTime[] lastActivityTimes
    {
        get { return this._lastActivityTimes; }
        set { this._lastActivityTimes = value; }
    }
}
