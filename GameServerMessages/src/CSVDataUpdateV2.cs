/*
 * Holds every game data table as one text string per protobuf-net field, with a hash string in
 * field 1 naming the set the tables belong to. Each property only reads or writes its backing
 * field, so protobuf-net does all the writing and reading through them, and the object holds no
 * other state. Tables left null are not written and read back as null, so a sender can fill only
 * the tables it means to send. A CSVDataUpdate payload read as this type leaves fields 18 and 19
 * null.
 */
using ProtoBuf;

/// <summary>
/// Same layout as CSVDataUpdate for fields 1 to 17, plus daily missions and blueprint bonus tables
/// in 18 and 19. Because the numbers line up, a V2 payload read as CSVDataUpdate loses only fields
/// 18 and 19.
/// </summary>
[ProtoContract]
public class CSVDataUpdateV2
{
    /// <summary>
    /// Field 1 must keep the same meaning as in CSVDataUpdate, since each type can be read from the
    /// other's payloads.
    /// </summary>
    private string _csvDataMD5;
    [ProtoMember(1)]
    public string csvDataMD5
    {
        get
        {
            return this._csvDataMD5;
        }
        set
        {
            this._csvDataMD5 = value;
        }
    }
    /// <summary>
    /// Each table string goes on the wire as length-prefixed UTF-8 text; an empty string is still
    /// sent and reads back as empty, unlike null, which is left out.
    /// </summary>
    private string _unitsData;
    [ProtoMember(2)]
    public string unitsData
    {
        get
        {
            return this._unitsData;
        }
        set
        {
            this._unitsData = value;
        }
    }
    /// <summary>
    /// Renaming a property does not change the wire, because protobuf-net matches fields by number,
    /// not by name.
    /// </summary>
    private string _buildingsData;
    [ProtoMember(3)]
    public string buildingsData
    {
        get
        {
            return this._buildingsData;
        }
        set
        {
            this._buildingsData = value;
        }
    }
    private string _buildingsAmountData;
    [ProtoMember(4)]
    public string buildingsAmountData
    {
        get
        {
            return this._buildingsAmountData;
        }
        set
        {
            this._buildingsAmountData = value;
        }
    }
    private string _generalData;
    [ProtoMember(5)]
    public string generalData
    {
        get
        {
            return this._generalData;
        }
        set
        {
            this._generalData = value;
        }
    }
    /// <summary>
    /// Field numbers follow CSVDataUpdate exactly, so moving any one of these properties to a new
    /// number would break reading between the two types.
    /// </summary>
    private string _battleCardsData;
    [ProtoMember(6)]
    public string battleCardsData
    {
        get
        {
            return this._battleCardsData;
        }
        set
        {
            this._battleCardsData = value;
        }
    }
    private string _campaignsData;
    [ProtoMember(7)]
    public string campaignsData
    {
        get
        {
            return this._campaignsData;
        }
        set
        {
            this._campaignsData = value;
        }
    }
    private string _unitUpdatesData;
    [ProtoMember(8)]
    public string unitUpdatesData
    {
        get
        {
            return this._unitUpdatesData;
        }
        set
        {
            this._unitUpdatesData = value;
        }
    }
    private string _unitPricesData;
    [ProtoMember(9)]
    public string unitPricesData
    {
        get
        {
            return this._unitPricesData;
        }
        set
        {
            this._unitPricesData = value;
        }
    }
    private string _achievementsData;
    [ProtoMember(10)]
    public string achievementsData
    {
        get
        {
            return this._achievementsData;
        }
        set
        {
            this._achievementsData = value;
        }
    }
    private string _destroyablesData;
    [ProtoMember(11)]
    public string destroyablesData
    {
        get
        {
            return this._destroyablesData;
        }
        set
        {
            this._destroyablesData = value;
        }
    }
    private string _unitUpgradeHqData;
    [ProtoMember(12)]
    public string unitUpgradeHqData
    {
        get
        {
            return this._unitUpgradeHqData;
        }
        set
        {
            this._unitUpgradeHqData = value;
        }
    }
    private string _battleCardsUpgradeHqData;
    [ProtoMember(13)]
    public string battleCardsUpgradeHqData
    {
        get
        {
            return this._battleCardsUpgradeHqData;
        }
        set
        {
            this._battleCardsUpgradeHqData = value;
        }
    }
    private string _decorationsData;
    [ProtoMember(14)]
    public string decorationsData
    {
        get
        {
            return this._decorationsData;
        }
        set
        {
            this._decorationsData = value;
        }
    }
    private string _leagueValuesData;
    [ProtoMember(15)]
    public string leagueValuesData
    {
        get
        {
            return this._leagueValuesData;
        }
        set
        {
            this._leagueValuesData = value;
        }
    }

    /// <summary>
    /// Fields 16 and 17 use the shorter accessor form, which behaves the same as the longer
    /// properties above; only their numbers matter to the wire.
    /// </summary>
    private string _profanityData;
    [ProtoMember(16)]
    public string profanityData
    {
        get { return this._profanityData; }
        set { this._profanityData = value; }
    }
    private string _reinforcementData;
    [ProtoMember(17)]
    public string reinforcementData
    {
        get { return this._reinforcementData; }
        set { this._reinforcementData = value; }
    }
    /// <summary>
    /// New tables must take numbers above 19. Reusing a number would make old readers parse one
    /// table as another.
    /// </summary>
    private string _dailyMissionsData;
    [ProtoMember(18)]
    public string dailyMissionsData
    {
        get { return this._dailyMissionsData; }
        set { this._dailyMissionsData = value; }
    }
    /// <summary>
    /// Field 19 carries the blueprint bonus table; like the rest, it stays null and off the wire
    /// unless set.
    /// </summary>
    private string _blueprintsBonusData;
    [ProtoMember(19)]
    public string blueprintsBonusData
    {
        get { return this._blueprintsBonusData; }
        set { this._blueprintsBonusData = value; }
    }

    /// <summary>
    /// This type has only a parameterless constructor, so callers set the fields they need one by
    /// one.
    /// </summary>
    public CSVDataUpdateV2()
    {
    }
}
