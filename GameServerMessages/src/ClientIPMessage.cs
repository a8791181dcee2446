/*
 * Wraps one IP address string as protobuf field 1; the text is stored as given and is not parsed
 * or validated here.
 */
using ProtoBuf;

[ProtoContract]
public class ClientIPMessage
{
    private string _clientIP;
    [ProtoMember(1)]
    public string clientIP
    {
        get
        {
            return this._clientIP;
        }
        set
        {
            this._clientIP = value;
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
