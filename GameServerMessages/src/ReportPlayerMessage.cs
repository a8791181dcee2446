/*
 * Protobuf message naming two players, each by name and numeric id, plus one more text field. The
 * informer uses tags 1 and 2 and the reported player uses 3 to 5.
 */
using ProtoBuf;

[ProtoContract]
public class ReportPlayerMessage
{
    [ProtoMember(1)]
    public string informerName { get; set; }

    [ProtoMember(2)]
    public long informerId { get; set; }

    [ProtoMember(3)]
    public string reportedName { get; set; }

    [ProtoMember(4)]
    public long reportedId { get; set; }

    [ProtoMember(5)]
    public string reportedMessage { get; set; }

    public ReportPlayerMessage() {}

    /// <summary>
    /// Arguments follow tag order, so each parameter fills the tag of the same position, 1 through
    /// 5.
    /// </summary>
    public ReportPlayerMessage(string informerName, long informerId,
        string reportedName, long reportedId, string reportedMessage)
    {
        this.informerName = informerName;
        this.informerId = informerId;
        this.reportedName = reportedName;
        this.reportedId = reportedId;
        this.reportedMessage = reportedMessage;
    }
}
