using ProtoBuf;
using System;

/// <summary>
/// Named command with one integer parameter and a send time. Field numbers 1 to 3 fix the wire
/// layout.
/// </summary>
[ProtoContractAttribute()]
public class Command
{
    private string fi_name;
    [ProtoMemberAttribute(1)]
    public string name
    {
        get
        {
            return this.fi_name;
        }
        set
        {
            this.fi_name = value;
        }
    }
    private int fi_parameter;
    [ProtoMemberAttribute(2)]
    public int parameter
    {
        get
        {
            return this.fi_parameter;
        }
        set
        {
            this.fi_parameter = value;
        }
    }
    private DateTime fi_timestamp;
    [ProtoMemberAttribute(3)]
    public DateTime timestamp
    {
        get
        {
            return this.fi_timestamp;
        }
        set
        {
            this.fi_timestamp = value;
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
