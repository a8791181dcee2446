using ProtoBuf;

/// <summary>
/// Per-table hash strings, one per field. Each name here maps to a table in CSVDataUpdate, but the
/// field numbers differ between the two types, so they cannot be swapped on the wire.
/// </summary>
[ProtoContractAttribute()]
public class CSVFilesSync
{
    private string fi_buildingMd5;
    [ProtoMemberAttribute(1)]
    public string buildingMd5
    {
        get
        {
            return this.fi_buildingMd5;
        }
        set
        {
            this.fi_buildingMd5 = value;
        }
    }
    private string fi_buildingAmountMd5;
    [ProtoMemberAttribute(2)]
    public string buildingAmountMd5
    {
        get
        {
            return this.fi_buildingAmountMd5;
        }
        set
        {
            this.fi_buildingAmountMd5 = value;
        }
    }
    private string fi_unitMd5;
    [ProtoMemberAttribute(3)]
    public string unitMd5
    {
        get
        {
            return this.fi_unitMd5;
        }
        set
        {
            this.fi_unitMd5 = value;
        }
    }
    private string fi_generalMd5;
    [ProtoMemberAttribute(4)]
    public string generalMd5
    {
        get
        {
            return this.fi_generalMd5;
        }
        set
        {
            this.fi_generalMd5 = value;
        }
    }
    private string fi_battleCardMd5;
    [ProtoMemberAttribute(5)]
    public string battleCardMd5
    {
        get
        {
            return this.fi_battleCardMd5;
        }
        set
        {
            this.fi_battleCardMd5 = value;
        }
    }
    /// <summary>
    /// The numbering here runs in a different order from CSVDataUpdate: campaigns is field 6 here
    /// but 7 there.
    /// </summary>
    private string fi_campaignDataMd5;
    [ProtoMemberAttribute(6)]
    public string campaignDataMd5
    {
        get
        {
            return this.fi_campaignDataMd5;
        }
        set
        {
            this.fi_campaignDataMd5 = value;
        }
    }
    private string fi_unitUpdatesMd5;
    [ProtoMemberAttribute(7)]
    public string unitUpdatesMd5
    {
        get
        {
            return this.fi_unitUpdatesMd5;
        }
        set
        {
            this.fi_unitUpdatesMd5 = value;
        }
    }
    private string fi_unitPricesMd5;
    [ProtoMemberAttribute(8)]
    public string unitPricesMd5
    {
        get
        {
            return this.fi_unitPricesMd5;
        }
        set
        {
            this.fi_unitPricesMd5 = value;
        }
    }
    /// <summary>
    /// No hash is set by default, so an unset field stays null and is not sent.
    /// </summary>
    public CSVFilesSync()
    {
    }
}
