/*
 * Carries game data tables as whole strings in one protobuf-net message, with a hash string in tag
 * 1 and one table per tag from 2 to 17. The class only stores values: it neither parses the table
 * text nor computes or checks the hash against it. protobuf-net does not write null strings, so a
 * sender can fill any subset of the tables and the receiver finds the rest as null. The
 * one-argument constructor produces exactly that case, with every table left null.
 */
using ProtoBuf;

[ProtoContract]
public class CSVDataUpdate
{
    /// <summary>
    /// Tag 1 holds the hash string; it is the only member the one-argument constructor sets, and
    /// nothing here ties it to the table strings that follow.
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
    /// Each table below is one string with its own fixed tag. Adding a table needs a new, unused
    /// tag number, because reusing or shifting an existing one would make older peers read text
    /// into the wrong property.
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
    /// The blank lines around tags 16 and 17 do not affect the wire format; only the ProtoMember
    /// numbers do.
    /// </summary>
    private string _profanityData;
    [ProtoMember(16)]
    public string profanityData
    {
        get
        {
            return this._profanityData;
        }
        set
        {
            this._profanityData = value;
        }
    }
    private string _reinforcementData;
    [ProtoMember(17)]
    public string reinforcementData
    {
        get
        {
            return this._reinforcementData;
        }
        set
        {
            this._reinforcementData = value;
        }
    }

    /// <summary>
    /// Parameterless constructor that protobuf-net uses to create the object before reading; all
    /// strings start as null.
    /// </summary>
    public CSVDataUpdate()
    {
    }
    /// <summary>
    /// Builds a message that holds only the hash; each table string stays null and is therefore
    /// left off the wire.
    /// </summary>
    public CSVDataUpdate(string csvDataMD5)
    {
        this.csvDataMD5 = csvDataMD5;
    }
}
