/*
 * Sends a whole alliance board to the client as parallel arrays, with one entry per board message,
 * plus one mainTopic for the board. protobuf-net writes each property under its ProtoMember tag,
 * so the tag numbers, not the property names, fix the wire format.
 */
using ProtoBuf;

/// <summary>
/// Encapsulates information about an alliance board messages to send to the client and classes that use it
/// </summary>
[ProtoContract]
public class AllianceBoardMessages
{
    /// <summary>
    /// These arrays are set and read as a group by outside code, and this class does not check that
    /// their lengths match.
    /// </summary>
    private long[] _posterIds;
    private byte[] _posterAllianceStatuss;
    private string[] _posterNames;
    private string[] _messageTopics;
    private string[] _messageContents;
    private long[] _timeStamps;
    private string _mainTopic;

    public AllianceBoardMessages() { }

    [ProtoMember(1)]
    public long[] posterIds
    {
        get { return this._posterIds; }
        set { this._posterIds = value; }
    }

    /// <summary>
    /// A byte[] is written as one length-delimited bytes field, not as repeated entries, so each
    /// status must fit in 0 to 255.
    /// </summary>
    [ProtoMember(2)]
    public byte[] posterAllianceStatuss
    {
        get { return this._posterAllianceStatuss; }
        set { this._posterAllianceStatuss = value; }
    }

    [ProtoMember(3)]
    public string[] posterNames
    {
        get { return this._posterNames; }
        set { this._posterNames = value; }
    }

    [ProtoMember(4)]
    public string[] messageTopics
    {
        get { return this._messageTopics; }
        set { this._messageTopics = value; }
    }

    [ProtoMember(5)]
    public string[] messageContents
    {
        get { return this._messageContents; }
        set { this._messageContents = value; }
    }

    [ProtoMember(6)]
    public long[] timeStamps
    {
        get { return this._timeStamps; }
        set { this._timeStamps = value; }
    }

    [ProtoMember(7)]
    public string mainTopic
    {
        get { return this._mainTopic; }
        set { this._mainTopic = value; }
    }
}
