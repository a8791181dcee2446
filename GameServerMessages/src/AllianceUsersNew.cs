/*
 * Carries the same member list as AllianceUsers, with tags 1 to 6 unchanged in name and type, and
 * adds unitsDonated and unitsReceived as tags 7 and 8. AllianceUsers data read into this class
 * leaves the two new arrays null. This class's data read as AllianceUsers has tags 7 and 8 skipped
 * as unknown fields.
 */
using ProtoBuf;

/// <summary>
/// Encapsulates information about a list of instances of users in an alliance to the client
/// Adds unitsDonated and unitsReceived (for the month)
/// </summary>
[ProtoContract]
public class AllianceUsersNew
{
    private string[] _names;
    private long[] _ids;
    private int[] _statuses;
    private int[] _battleRanks;
    private int[] _levels;
    private bool[] _warMasters;
    /// <summary>
    /// These two arrays sit beside the member arrays above, but nothing ties their lengths to the
    /// lengths of those arrays.
    /// </summary>
    private int[] _unitsDonated;
    private int[] _unitsReceived;

    public AllianceUsersNew() { }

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
}
