/*
 * Wire message carrying a command name, one integer argument and a DateTime, read and written by
 * protobuf-net through the three properties, which only wrap their backing fields.
 */
using ProtoBuf;
using System;

/// <summary>
/// Named command with one integer parameter and a send time. Field numbers 1 to 3 fix the wire
/// layout.
/// </summary>
[ProtoContract]
public class Command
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
    /// <summary>
    /// An unset parameter and a parameter of 0 both read back as 0, so 0 cannot mark a missing
    /// value.
    /// </summary>
    private int _parameter;
    [ProtoMember(2)]
    public int parameter
    {
        get
        {
            return this._parameter;
        }
        set
        {
            this._parameter = value;
        }
    }
    private DateTime _timestamp;
    [ProtoMember(3)]
    public DateTime timestamp
    {
        get
        {
            return this._timestamp;
        }
        set
        {
            this._timestamp = value;
        }
    }
    public Command()
    {
    }
    public Command(string name, int parameter, DateTime timestamp)
    {
        this.name = name;
        this.parameter = parameter;
        this.timestamp = timestamp;
    }
}
