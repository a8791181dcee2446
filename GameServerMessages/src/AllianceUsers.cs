/*
 * Lists the members of an alliance for the client as six parallel arrays under tags 1 to 6: names,
 * ids, statuses, battleRanks, levels and warMasters. protobuf-net builds the object through the
 * parameterless constructor and fills it by property tag.
 */
using ProtoBuf;

/// <summary>
/// Encapsulates information about a list of instances of users in an alliance to the client
/// </summary>
[ProtoContract]
public class AllianceUsers
{
    /// <summary>
    /// The arrays are separate fields. This class does not check that they have equal lengths, and
    /// an empty one reads back as null.
    /// </summary>
    private string[] _names;
    private long[] _ids;
    private int[] _statuses;
    private int[] _battleRanks;
    private int[] _levels;
    private bool[] _warMasters;

    public AllianceUsers() { }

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
}
