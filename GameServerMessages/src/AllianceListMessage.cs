/*
 * Sends a list of alliances to the client as parallel arrays under tags 1 to 10: names, ids,
 * battleRanks, playerCounts, minRanks, description, types, flagFrames, flagBanners and
 * totalWarBullets. It adds one warLeague value for the whole message under tag 11. Each property
 * only stores its backing field, so the class has no logic beyond its tags.
 */
using ProtoBuf;

/// <summary>
/// Encapculates how to serialize a list of alliances to the client
/// </summary>
[ProtoContract]
public class AllianceListMessage
{
    /// <summary>
    /// The class does not check that the ten arrays have the same length. An array with no elements
    /// writes nothing, so it reads back as null rather than empty.
    /// </summary>
    private string[] _names;
    private long[] _ids;
    private int[] _battleRanks;
    private int[] _playerCounts;
    private int[] _minRanks;
    private string[] _description;
    private int[] _types;
    private short[] _flagFrames;
    private short[] _flagBanners;
    private int[] _totalWarBullets;
    /// <summary>
    /// Unlike the arrays, warLeague is a single value for the message. When it is 0, protobuf-net
    /// leaves it unwritten, and it reads back as 0.
    /// </summary>
    private short _warLeague;

    public AllianceListMessage() { }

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
    public int[] battleRanks
    {
        get { return this._battleRanks; }
        set { this._battleRanks = value; }
    }

    [ProtoMember(4)]
    public int[] playerCounts
    {
        get { return this._playerCounts; }
        set { this._playerCounts = value; }
    }

    [ProtoMember(5)]
    public int[] minRanks
    {
        get { return this._minRanks; }
        set { this._minRanks = value; }
    }

    [ProtoMember(6)]
    public string[] description
    {
        get { return this._description; }
        set { this._description = value; }
    }

    [ProtoMember(7)]
    public int[] types
    {
        get { return this._types; }
        set { this._types = value; }
    }

    /// <summary>
    /// short and int arrays both go on the wire as varints, so widening flagFrames or flagBanners
    /// to int would still read data written as short.
    /// </summary>
    [ProtoMember(8)]
    public short[] flagFrames
    {
        get { return this._flagFrames; }
        set { this._flagFrames = value; }
    }

    [ProtoMember(9)]
    public short[] flagBanners
    {
        get { return this._flagBanners; }
        set { this._flagBanners = value; }
    }

    [ProtoMember(10)]
    public int[] totalWarBullets
    {
        get { return this._totalWarBullets; }
        set { this._totalWarBullets = value; }
    }

    [ProtoMember(11)]
    public short warLeague
    {
        get { return this._warLeague; }
        set { this._warLeague = value; }
    }
}
