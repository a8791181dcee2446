/*
 * Holds the settings for a new alliance as a protobuf-net message under tags 1 to 6: a name, a
 * lock type byte, a minimum battle rank, two flag parts and a description. The class only stores
 * values; it checks no rank range and no name length.
 */
using ProtoBuf;

[ProtoContract]
public class CreateAlliance
{
    private string _allianceName;
    [ProtoMember(1)]
    public string allianceName
    {
        get
        {
            return this._allianceName;
        }
        set
        {
            this._allianceName = value;
        }
    }
    /// <summary>
    /// The property is a single byte, but protobuf-net writes it as a varint like the other integer
    /// tags.
    /// </summary>
    private byte _lockType;
    [ProtoMember(2)]
    public byte lockType
    {
        get
        {
            return this._lockType;
        }
        set
        {
            this._lockType = value;
        }
    }
    private int _miniumBattleRank;
    [ProtoMember(3)]
    public int miniumBattleRank
    {
        get
        {
            return this._miniumBattleRank;
        }
        set
        {
            this._miniumBattleRank = value;
        }
    }
    private short _flagFrame;
    [ProtoMember(4)]
    public short flagFrame
    {
        get
        {
            return this._flagFrame;
        }
        set
        {
            this._flagFrame = value;
        }
    }
    private short _flagBanner;
    [ProtoMember(5)]
    public short flagBanner
    {
        get
        {
            return this._flagBanner;
        }
        set
        {
            this._flagBanner = value;
        }
    }
    private string _description;
    [ProtoMember(6)]
    public string description
    {
        get
        {
            return this._description;
        }
        set
        {
            this._description = value;
        }
    }
    public CreateAlliance()
    {
    }
    /// <summary>
    /// The parameters frame and banner are stored in flagFrame and flagBanner; the parameter order
    /// matches the tag order.
    /// </summary>
    public CreateAlliance(string allianceName, byte lockType, int miniumBattleRank, short frame, short banner, string description)
    {
        this.allianceName = allianceName;
        this.lockType = lockType;
        this.miniumBattleRank = miniumBattleRank;
        this.flagFrame = frame;
        this.flagBanner = banner;
        this.description = description;
    }
}
