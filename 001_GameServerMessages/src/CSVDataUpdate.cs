using ProtoBuf;

/// <summary>
/// Game data tables sent as whole text blobs, with a hash in field 1 that names the set. Only the
/// hash is set by the constructor, so a message built from the hash alone sends no table text,
/// because null strings are not written.
/// </summary>
[ProtoContractAttribute()]
public class CSVDataUpdate
{
    /// <summary>
    /// MD5 digest text for the data set, used to tell whether the receiver's copy is current. Its
    /// exact format comes from the sender.
    /// </summary>
    private string fi_csvDataMD5;
    [ProtoMemberAttribute(1)]
    public string csvDataMD5
    {
        get
        {
            return this.fi_csvDataMD5;
        }
        set
        {
            this.fi_csvDataMD5 = value;
        }
    }
    private string fi_unitsData;
    [ProtoMemberAttribute(2)]
    public string unitsData
    {
        get
        {
            return this.fi_unitsData;
        }
        set
        {
            this.fi_unitsData = value;
        }
    }
    private string fi_buildingsData;
    [ProtoMemberAttribute(3)]
    public string buildingsData
    {
        get
        {
            return this.fi_buildingsData;
        }
        set
        {
            this.fi_buildingsData = value;
        }
    }
    private string fi_buildingsAmountData;
    [ProtoMemberAttribute(4)]
    public string buildingsAmountData
    {
        get
        {
            return this.fi_buildingsAmountData;
        }
        set
        {
            this.fi_buildingsAmountData = value;
        }
    }
    private string fi_generalData;
    [ProtoMemberAttribute(5)]
    public string generalData
    {
        get
        {
            return this.fi_generalData;
        }
        set
        {
            this.fi_generalData = value;
        }
    }
    private string fi_battleCardsData;
    [ProtoMemberAttribute(6)]
    public string battleCardsData
    {
        get
        {
            return this.fi_battleCardsData;
        }
        set
        {
            this.fi_battleCardsData = value;
        }
    }
    private string fi_campaignsData;
    [ProtoMemberAttribute(7)]
    public string campaignsData
    {
        get
        {
            return this.fi_campaignsData;
        }
        set
        {
            this.fi_campaignsData = value;
        }
    }
    private string fi_unitUpdatesData;
    [ProtoMemberAttribute(8)]
    public string unitUpdatesData
    {
        get
        {
            return this.fi_unitUpdatesData;
        }
        set
        {
            this.fi_unitUpdatesData = value;
        }
    }
    private string fi_unitPricesData;
    [ProtoMemberAttribute(9)]
    public string unitPricesData
    {
        get
        {
            return this.fi_unitPricesData;
        }
        set
        {
            this.fi_unitPricesData = value;
        }
    }
    private string fi_achievementsData;
    [ProtoMemberAttribute(10)]
    public string achievementsData
    {
        get
        {
            return this.fi_achievementsData;
        }
        set
        {
            this.fi_achievementsData = value;
        }
    }
    private string fi_destroyablesData;
    [ProtoMemberAttribute(11)]
    public string destroyablesData
    {
        get
        {
            return this.fi_destroyablesData;
        }
        set
        {
            this.fi_destroyablesData = value;
        }
    }
    private string fi_unitUpgradeHqData;
    [ProtoMemberAttribute(12)]
    public string unitUpgradeHqData
    {
        get
        {
            return this.fi_unitUpgradeHqData;
        }
        set
        {
            this.fi_unitUpgradeHqData = value;
        }
    }
    private string fi_battleCardsUpgradeHqData;
    [ProtoMemberAttribute(13)]
    public string battleCardsUpgradeHqData
    {
        get
        {
            return this.fi_battleCardsUpgradeHqData;
        }
        set
        {
            this.fi_battleCardsUpgradeHqData = value;
        }
    }
    private string fi_decorationsData;
    [ProtoMemberAttribute(14)]
    public string decorationsData
    {
        get
        {
            return this.fi_decorationsData;
        }
        set
        {
            this.fi_decorationsData = value;
        }
    }
    private string fi_leagueValuesData;
    [ProtoMemberAttribute(15)]
    public string leagueValuesData
    {
        get
        {
            return this.fi_leagueValuesData;
        }
        set
        {
            this.fi_leagueValuesData = value;
        }
    }

    /// <summary>
    /// Fields 16 and 17 were added after 1 to 15. Older readers skip unknown numbers, so new fields
    /// are safe to add as long as existing numbers are never reused.
    /// </summary>
    private string fi_profanityData;
    [ProtoMemberAttribute(16)]
    public string profanityData
    {
        get
        {
            return this.fi_profanityData;
        }
        set
        {
            this.fi_profanityData = value;
        }
    }
    private string fi_reinforcementData;
    [ProtoMemberAttribute(17)]
    public string reinforcementData
    {
        get
        {
            return this.fi_reinforcementData;
        }
        set
        {
            this.fi_reinforcementData = value;
        }
    }

    /// <summary>
    /// Used by protobuf-net for deserialising. Every field starts as null until read.
    /// </summary>
    public CSVDataUpdate()
    {
    }
    public CSVDataUpdate(string csvDataMD5)
    {
        this.csvDataMD5 = csvDataMD5;
    }
}
