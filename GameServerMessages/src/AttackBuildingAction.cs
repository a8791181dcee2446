using ProtoBuf;
using System;

/// <summary>
/// This message is part of the turn sync process, and indicates that the client is meant to attack a certain building,
/// that usually takes effect next turn, though other players can exploit their AoE by attacking instead.
/// or, when attacking a neutral building with no other attackers, this can happen instantly.
/// </summary>
[ProtoContract]
public class AttackBuildingAction
{
    // These fields are private, only to prevent us accidentally getting a property name wrong in other code and encountering something that compiles but doesn't do the right thing at runtime.
    /// <summary>
    /// The slot here is an int, while AllocateUnitAction sends its slot as a byte, so the two must
    /// be kept in range of each other.
    /// </summary>
    private int _attackerSlot;
    private int _buildingId;
    private DateTime _timestamp;

    public AttackBuildingAction()
    {
    }

    public AttackBuildingAction(int attackerSlot, int buildingId, DateTime timestamp)
    {
        this.attackerSlot = attackerSlot;
        this.buildingId = buildingId;
        this.timestamp = timestamp;
    }

    [ProtoMember(1)]
    public int attackerSlot
    {
        get { return this._attackerSlot; }
        set { this._attackerSlot = value; }
    }

    [ProtoMember(2)]
    public int buildingId
    {
        get { return this._buildingId; }
        set { this._buildingId = value; }
    }

    /// <summary>
    /// The order of attacks within a turn may depend on this value, so it should come from the same
    /// clock as the other turn actions.
    /// </summary>
    [ProtoMember(3)]
    public DateTime timestamp
    {
        get { return this._timestamp; }
        set { this._timestamp = value; }
    }
}
