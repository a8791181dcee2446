using ProtoBuf;

/// <summary>
/// This message indicates that the client is meant to mark an alliance message 'seen'. Server can and should ignore it if no such
/// message exists anymore or the player doesn't have rights to see alliance board at this moment.
/// </summary>
[ProtoContract]
public class AllianceBoardMessageSeen
{
    /// <summary>
    /// This value identifies the message to mark as seen, so it has to match the board item's
    /// timestamp exactly, with the same unit and no rounding.
    /// </summary>
    private long _timeStampTicks;

    public AllianceBoardMessageSeen() { }

    public AllianceBoardMessageSeen(long timeStampTicks)
    {
        this.timeStampTicks = timeStampTicks;
    }

    [ProtoMember(1)]
    public long timeStampTicks
    {
        get { return this._timeStampTicks; }
        set { this._timeStampTicks = value; }
    }
}
