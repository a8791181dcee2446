/*
 * Protobuf record for one user: id, name, alliance id, name and status, rank, level, country text,
 * a flag and a previous war id.
 */
using ProtoBuf;

[ProtoContract]
public class UserInfo
{
    [ProtoMember(1)]
    public long id { get; set; }

    [ProtoMember(2)]
    public string name { get; set; }

    [ProtoMember(3)]
    public long allianceID { get; set; }

    [ProtoMember(4)]
    public long battleRank { get; set; }

    [ProtoMember(5)]
    public string allianceName { get; set; }

    /// <summary>
    /// Kept as a raw long rather than a DateTime, so the reader converts it itself.
    /// </summary>
    [ProtoMember(6)]
    public long shieldEndTimeTicks { get; set; }

    [ProtoMember(7)]
    public long level { get; set; }

    [ProtoMember(8)]
    public byte allianceStatus { get; set; }

    [ProtoMember(9)]
    public string countryID { get; set; }

    [ProtoMember(10)]
    public bool isWarMaster { get; set; }

    [ProtoMember(11)]
    public int previousScheduledWarId { get; set; }
}
