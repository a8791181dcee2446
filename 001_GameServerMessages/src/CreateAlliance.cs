using ProtoBuf;

/// <summary>
/// Request to create an alliance. The constructor parameters frame and banner set flagFrame and
/// flagBanner.
/// </summary>
[ProtoContractAttribute()]
public class CreateAlliance
{
    private string fi_allianceName;
    [ProtoMemberAttribute(1)]
    public string allianceName
    {
        get
        {
            return this.fi_allianceName;
        }
        set
        {
            this.fi_allianceName = value;
        }
    }
    /// <summary>
    /// A byte on the wire is still a varint, so values above 255 from another sender cannot be held
    /// here.
    /// </summary>
    private byte fi_lockType;
    [ProtoMemberAttribute(2)]
    public byte lockType
    {
        get
        {
            return this.fi_lockType;
        }
        set
        {
            this.fi_lockType = value;
        }
    }
    /// <summary>
    /// The name is spelled miniumBattleRank. protobuf-net matches fields by number, so renaming it
    /// does not change the wire format, but any code that refers to it by name must change too.
    /// </summary>
    private int fi_miniumBattleRank;
    [ProtoMemberAttribute(3)]
    public int miniumBattleRank
    {
        get
        {
            return this.fi_miniumBattleRank;
        }
        set
        {
            this.fi_miniumBattleRank = value;
        }
    }
    /// <summary>
    /// Shorts are widened to varints when sent, and values outside the short range fail when read.
    /// </summary>
    private short fi_flagFrame;
    [ProtoMemberAttribute(4)]
    public short flagFrame
    {
        get
        {
            return this.fi_flagFrame;
        }
        set
        {
            this.fi_flagFrame = value;
        }
    }
    private short fi_flagBanner;
    [ProtoMemberAttribute(5)]
    public short flagBanner
    {
        get
        {
            return this.fi_flagBanner;
        }
        set
        {
            this.fi_flagBanner = value;
        }
    }
    private string fi_description;
    [ProtoMemberAttribute(6)]
    public string description
    {
        get
        {
            return this.fi_description;
        }
        set
        {
            this.fi_description = value;
        }
    }
    public CreateAlliance()
    {
    }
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
