using ProtoBuf;

/// <summary>
/// This message is part of the turn sync process, and indicates that the client is meant to add/remove units to its squads.
/// </summary>
[ProtoContract]
public class AllocateUnitAction
{
    // These fields are private, only to prevent us accidentally getting a property name wrong in other code and encountering something that compiles but doesn't do the right thing at runtime.
    private byte _slot;
    /// <summary>
    /// slot and unitType are single bytes on the wire, so each is limited to 0 to 255.
    /// </summary>
    private byte _unitType;
    /// <summary>
    /// The same message both adds and removes units, and false means a removal.
    /// </summary>
    private bool _adding;
    private System.DateTime _timestamp;

    public AllocateUnitAction()
    {
    }

    /// <summary>
    /// timestamp places the action within the turn sync order, so it should come from the shared
    /// turn clock.
    /// </summary>
    public AllocateUnitAction(byte slot, byte unitType, bool adding, System.DateTime timestamp)
    {
        this.slot = slot;
        this.unitType = unitType;
        this.adding = adding;
        this.timestamp = timestamp;
    }

    [ProtoMember(1)]
    public byte slot
    {
        get { return this._slot; }
        set { this._slot = value; }
    }

    [ProtoMember(2)]
    public byte unitType
    {
        get { return this._unitType; }
        set { this._unitType = value; }
    }

    [ProtoMember(3)]
    public bool adding
    {
        get { return this._adding; }
        set { this._adding = value; }
    }

    [ProtoMember(4)]
    public System.DateTime timestamp
    {
        get { return this._timestamp; }
        set { this._timestamp = value; }
    }
}
