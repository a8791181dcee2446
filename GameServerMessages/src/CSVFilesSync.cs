/*
 * Groups eight hash strings, one per data table, into a protobuf-net message with tags 1 to 8.
 * These tags are numbered independently of the table message: for example, unitMd5 is tag 3 here
 * while unitsData is tag 2 in CSVDataUpdate. Code that pairs the two classes must therefore match
 * them by property, not by tag. Only a parameterless constructor exists, so senders set each
 * property one by one, and any hash left null is omitted when serialized.
 */
using ProtoBuf;

[ProtoContract]
public class CSVFilesSync
{
    private string _buildingMd5;
    [ProtoMember(1)]
    public string buildingMd5
    {
        get
        {
            return this._buildingMd5;
        }
        set
        {
            this._buildingMd5 = value;
        }
    }
    private string _buildingAmountMd5;
    [ProtoMember(2)]
    public string buildingAmountMd5
    {
        get
        {
            return this._buildingAmountMd5;
        }
        set
        {
            this._buildingAmountMd5 = value;
        }
    }
    private string _unitMd5;
    [ProtoMember(3)]
    public string unitMd5
    {
        get
        {
            return this._unitMd5;
        }
        set
        {
            this._unitMd5 = value;
        }
    }
    private string _generalMd5;
    [ProtoMember(4)]
    public string generalMd5
    {
        get
        {
            return this._generalMd5;
        }
        set
        {
            this._generalMd5 = value;
        }
    }
    private string _battleCardMd5;
    [ProtoMember(5)]
    public string battleCardMd5
    {
        get
        {
            return this._battleCardMd5;
        }
        set
        {
            this._battleCardMd5 = value;
        }
    }
    private string _campaignDataMd5;
    [ProtoMember(6)]
    public string campaignDataMd5
    {
        get
        {
            return this._campaignDataMd5;
        }
        set
        {
            this._campaignDataMd5 = value;
        }
    }
    private string _unitUpdatesMd5;
    [ProtoMember(7)]
    public string unitUpdatesMd5
    {
        get
        {
            return this._unitUpdatesMd5;
        }
        set
        {
            this._unitUpdatesMd5 = value;
        }
    }
    private string _unitPricesMd5;
    [ProtoMember(8)]
    public string unitPricesMd5
    {
        get
        {
            return this._unitPricesMd5;
        }
        set
        {
            this._unitPricesMd5 = value;
        }
    }
    /// <summary>
    /// Needed by protobuf-net to create the object; every hash starts as null.
    /// </summary>
    public CSVFilesSync()
    {
    }
}
