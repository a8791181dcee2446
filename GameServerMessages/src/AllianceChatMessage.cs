/*
 * Holds one alliance chat line: the sender's name and id, the alliance name and id, the text, a
 * specialMessageType code and a timestamp, serialized by protobuf-net under tags 1 to 7. The full
 * constructor stores each argument through its property. ToString builds a short comma-joined form
 * from four of the fields.
 */
using ProtoBuf;

/// <summary>
/// Encapsulates information about an alliance chat message to send to the client
/// </summary>
[ProtoContract]
public class AllianceChatMessage
{
    private string _name;
    private long _id;
    private string _allianceName;
    private long _allianceId;
    private string _message;
    private int _specialMessageType;
    private System.DateTime _timeStamp;

    /// <summary>
    /// protobuf-net uses this parameterless constructor to create the instance before it fills the
    /// properties from the wire.
    /// </summary>
    public AllianceChatMessage() { }

    public AllianceChatMessage(string name, long id, string allianceName, long allianceId, string message, int specialMessageType, System.DateTime timeStamp)
    {
        this.name = name;
        this.id = id;
        this.allianceName = allianceName;
        this.allianceId = allianceId;
        this.specialMessageType = specialMessageType;
        this.message = message;
        this.timeStamp = timeStamp;
    }

    [ProtoMember(1)]
    public string name
    {
        get { return this._name; }
        set { this._name = value; }
    }

    [ProtoMember(2)]
    public long id
    {
        get { return this._id; }
        set { this._id = value; }
    }

    [ProtoMember(3)]
    public string allianceName
    {
        get { return this._allianceName; }
        set { this._allianceName = value; }
    }

    [ProtoMember(4)]
    public long allianceId
    {
        get { return this._allianceId; }
        set { this._allianceId = value; }
    }

    [ProtoMember(5)]
    public string message
    {
        get { return this._message; }
        set { this._message = value; }
    }

    [ProtoMember(6)]
    public int specialMessageType
    {
        get { return this._specialMessageType; }
        set { this._specialMessageType = value; }
    }

    [ProtoMember(7)]
    public System.DateTime timeStamp
    {
        get { return this._timeStamp; }
        set { this._timeStamp = value; }
    }

    /// <summary>
    /// Joins specialMessageType, name, id and message with commas and leaves out allianceName,
    /// allianceId and timeStamp. For example, type 0, name Ann, id 42 and message hi give
    /// 0,Ann,42,hi. A null name or message adds nothing between its commas, and commas inside the
    /// text are not escaped.
    /// </summary>
    public override string ToString()
    {
        return this.specialMessageType.ToString() + "," +
            this.name + "," + this.id.ToString() + "," +
            this.message;
    }
}
