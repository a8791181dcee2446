/*
 * Protobuf message of an hours count, an offer id and a start time, set through properties.
 */
using System;
using ProtoBuf;

[ProtoContract]
public class SpecialOfferMessage
{
    [ProtoMember(1)]
    public int hoursValid { get; set; }

    [ProtoMember(2)]
    public int offerId { get; set; }

    [ProtoMember(3)]
    public DateTime offerStartTime { get; set; }
}
