using ProtoBuf;

/// <summary>
/// Carries one client address as text, field 1.
/// </summary>
[ProtoContractAttribute()]
public class ClientIPMessage
{
    private string fi_clientIP;
    [ProtoMemberAttribute(1)]
    public string clientIP
    {
        get
        {
            return this.fi_clientIP;
        }
        set
        {
            this.fi_clientIP = value;
        }
    }
    public ClientIPMessage()
    {
    }
    public ClientIPMessage(string clientIP)
    {
        this.clientIP = clientIP;
    }
}
