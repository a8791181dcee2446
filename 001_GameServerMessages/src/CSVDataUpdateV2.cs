using ProtoBuf;

/// <summary>
/// Same layout as CSVDataUpdate for fields 1 to 17, plus daily missions and blueprint bonus tables
/// in 18 and 19. Because the numbers line up, a V2 payload read as CSVDataUpdate loses only fields
/// 18 and 19.
/// </summary>
[ProtoContractAttribute()]
public class CSVDataUpdateV2
{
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

    private string fi_profanityData;
    [ProtoMemberAttribute(16)]
    public string profanityData
    {
        get { return this.fi_profanityData; }
        set { this.fi_profanityData = value; }
    }
    private string fi_reinforcementData;
    [ProtoMemberAttribute(17)]
    public string reinforcementData
    {
        get { return this.fi_reinforcementData; }
        set { this.fi_reinforcementData = value; }
    }
    /// <summary>
    /// New tables must take numbers above 19. Reusing a number would make old readers parse one
    /// table as another.
    /// </summary>
    private string fi_dailyMissionsData;
    [ProtoMemberAttribute(18)]
    public string dailyMissionsData
    {
        get { return this.fi_dailyMissionsData; }
        set { this.fi_dailyMissionsData = value; }
    }
    private string fi_blueprintsBonusData;
    [ProtoMemberAttribute(19)]
    public string blueprintsBonusData
    {
        get { return this.fi_blueprintsBonusData; }
        set { this.fi_blueprintsBonusData = value; }
    }

    /// <summary>
    /// This type has only a parameterless constructor, so callers set the fields they need one by
    /// one.
    /// </summary>
    public CSVDataUpdateV2()
    {
    }
}
