using ProtoBuf;
using System;

/// <summary>
/// Chat line sent over the wire, with a CSV form produced by ToString and read back by the string
/// constructor.
/// </summary>
[ProtoContract]
public class ChatMessage
{
    private string _name;
    [ProtoMember(1)]
    public string name
    {
        get
        {
            return this._name;
        }
        set
        {
            this._name = value;
        }
    }
    private long _id;
    [ProtoMember(2)]
    public long id
    {
        get
        {
            return this._id;
        }
        set
        {
            this._id = value;
        }
    }
    private string _allianceName;
    [ProtoMember(3)]
    public string allianceName
    {
        get
        {
            return this._allianceName;
        }
        set
        {
            this._allianceName = value;
        }
    }
    private long _allianceId;
    [ProtoMember(4)]
    public long allianceId
    {
        get
        {
            return this._allianceId;
        }
        set
        {
            this._allianceId = value;
        }
    }
    private string _message;
    [ProtoMember(5)]
    public string message
    {
        get
        {
            return this._message;
        }
        set
        {
            this._message = value;
        }
    }
    private int _specialMessageType;
    [ProtoMember(6)]
    public int specialMessageType
    {
        get
        {
            return this._specialMessageType;
        }
        set
        {
            this._specialMessageType = value;
        }
    }
    public ChatMessage()
    {
    }
    public ChatMessage(string name, long id, string allianceName, long allianceId, string message)
    {
        this.name = name;
        this.id = id;
        this.allianceName = allianceName;
        this.allianceId = allianceId;
        this.message = message;
    }
    /// <summary>
    /// Reads "prefix,type,name,id,message". The first field is skipped, and message takes
    /// everything after the fourth comma, so it may contain commas. A bad type or id is ignored and
    /// the field stays 0. Fewer than three commas makes Substring throw; with three, id stays 0 and
    /// message is the last field.
    /// </summary>
    public ChatMessage(string csv)
    {
        int comma = csv.IndexOf(',');
        csv = csv.Substring(comma + 1);
        comma = csv.IndexOf(',');
        try
        {
            specialMessageType = int.Parse(csv.Substring(0, comma));
        }
        catch (Exception) { }
        csv = csv.Substring(comma + 1);
        comma = csv.IndexOf(',');
        name = csv.Substring(0, comma);
        csv = csv.Substring(comma + 1);
        comma = csv.IndexOf(',');
        try
        {
            id = long.Parse(csv.Substring(0, comma));
        }
        catch (Exception) { }
        message = csv.Substring(comma + 1);
    }
    /// <summary>
    /// Writes an empty prefix field and the four fields the string constructor reads back.
    /// Alliance fields are left out.
    /// </summary>
    public override string ToString()
    {
        return "," + specialMessageType.ToString() + "," + name + "," + id + "," + message;
    }
}
