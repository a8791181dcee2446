using ProtoBuf;

/// <summary>
/// This message is part of the turn sync process, and indicates that the client is meant to do something within its alliance UI, that usually takes effect next turn.
/// (Though manipulating promotion status of another player will take effect instantly, too).
/// Specifically, this message can mean yes/accept/join, or, in-game, promoting/demoting/kicking.
/// </summary>
[ProtoContract]
public class AllianceAction
{
    /// <summary>
    /// The values are the wire form of promotionStatus, which is sent as a byte, so every value has
    /// to stay below 256 and must not be renumbered once clients depend on it.
    /// </summary>
    public enum PromotionStatusType
    {
        NONE = 0,
        COMMANDER = 1,
        CAPTAIN = 2,
        /// <summary>
        /// The ranks shown in-game start at 101, which keeps them apart from the 0 to 2 values
        /// above.
        /// </summary>
        PRIVATE = 101,
        SERGEANT = 102,
        LIUTENANT = 103
    }

    // These fields are private, only to prevent us accidentally getting a property name wrong in other code and encountering something that compiles but doesn't do the right thing at runtime.
    private long _targetUserId;
    private byte _actionType;
    /// <summary>
    /// This holds a PromotionStatusType value as a byte, so that the message keeps the compact wire
    /// type.
    /// </summary>
    private byte _promotionStatus;
    private System.DateTime _timestamp;

    public AllianceAction()
    {
    }

    /// <summary>
    /// This overload leaves promotionStatus at 0, which is NONE, for actions that do not change
    /// rank.
    /// </summary>
    public AllianceAction(long targetUserId, byte actionType, System.DateTime timestamp)
    {
        this.targetUserId = targetUserId;
        this.actionType = actionType;
        this.timestamp = timestamp;
    }

    public AllianceAction(long targetUserId, byte actionType, byte promotionStatus, System.DateTime timestamp)
    {
        this.targetUserId = targetUserId;
        this.actionType = actionType;
        this.promotionStatus = promotionStatus;
        this.timestamp = timestamp;
    }

    /// <summary>
    /// ProtoMember numbers are the wire identity of each field: renaming a property is safe, but
    /// renumbering or reusing a tag breaks older clients.
    /// </summary>
    [ProtoMember(1)]
    public long targetUserId
    {
        get { return this._targetUserId; }
        set { this._targetUserId = value; }
    }

    [ProtoMember(2)]
    public byte actionType
    {
        get { return this._actionType; }
        set { this._actionType = value; }
    }

    [ProtoMember(3)]
    public byte promotionStatus
    {
        get { return this._promotionStatus; }
        set { this._promotionStatus = value; }
    }

    /// <summary>
    /// protobuf-net writes DateTime as its own time format, and Kind is not carried unless it is
    /// configured, so both sides should agree on UTC.
    /// </summary>
    [ProtoMember(4)]
    public System.DateTime timestamp
    {
        get { return this._timestamp; }
        set { this._timestamp = value; }
    }
}
