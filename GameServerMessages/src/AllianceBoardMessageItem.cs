using ProtoBuf;

/// <summary>
/// Encapsulates information about a single alliance board message to send to the client and classes that use it
/// </summary>
[ProtoContract]
public class AllianceBoardMessageItem
{
    private long _posterId;
    private byte _posterAllianceStatus;
    private string _posterName;
    private string _messageTopic;
    private string _messageContent;
    private long _timeStamp;
    /// <summary>
    /// This is stored as a long while the constructor takes a byte, so any value passed in is
    /// widened and never truncated.
    /// </summary>
    private long _actionType;

    public AllianceBoardMessageItem() { }

    /// <summary>
    /// The constructor takes a byte for actionType, which limits what callers can pass in even
    /// though the property accepts any long.
    /// </summary>
    public AllianceBoardMessageItem(long posterId, byte posterAllianceStatus, string posterName, string messageTopic, string messageContent, long timeStamp, byte actionType)
    {
        this.posterId = posterId;
        this.posterAllianceStatus = posterAllianceStatus;
        this.posterName = posterName;
        this.messageTopic = messageTopic;
        this.messageContent = messageContent;
        this.timeStamp = timeStamp;
        this.actionType = actionType;
    }

    [ProtoMember(1)]
    public long posterId
    {
        get { return this._posterId; }
        set { this._posterId = value; }
    }

    [ProtoMember(2)]
    public byte posterAllianceStatus
    {
        get { return this._posterAllianceStatus; }
        set { this._posterAllianceStatus = value; }
    }

    [ProtoMember(3)]
    public string posterName
    {
        get { return this._posterName; }
        set { this._posterName = value; }
    }

    [ProtoMember(4)]
    public string messageTopic
    {
        get { return this._messageTopic; }
        set { this._messageTopic = value; }
    }

    [ProtoMember(5)]
    public string messageContent
    {
        get { return this._messageContent; }
        set { this._messageContent = value; }
    }

    /// <summary>
    /// Unlike the chat and action messages, this time is a raw long rather than a DateTime, so both
    /// ends must agree on its unit.
    /// </summary>
    [ProtoMember(6)]
    public long timeStamp
    {
        get { return this._timeStamp; }
        set { this._timeStamp = value; }
    }

    /// <summary>
    /// Narrowing this from long keeps the varint wire type, but a value too large for the new type
    /// fails to read, so the tag and the type should stay as they are.
    /// </summary>
    [ProtoMember(7)]
    public long actionType
    {
        get { return this._actionType; }
        set { this._actionType = value; }
    }
}
