/*
 * Protobuf request made of a flag, a text id and a timestamp.
 */
using System;
using ProtoBuf;

[ProtoContract]
public class RequestTopList
{
    [ProtoMember(1)]
    public bool isAlliance { get; set; }

    [ProtoMember(2)]
    public string localizationId { get; set; }

    [ProtoMember(3)]
    public DateTime timestamp { get; set; }

    public RequestTopList() {}

    /// <summary>
    /// Fills tags 1, 2 and 3 in parameter order; the timeStamp argument sets the timestamp
    /// property.
    /// </summary>
    public RequestTopList(bool isAlliance, string localizationId, DateTime timeStamp)
    {
        this.isAlliance = isAlliance;
        this.localizationId = localizationId;
        this.timestamp = timeStamp;
    }
}
