/*
 * Defines a protobuf-net message that reports one hit on a building: which building, which unit
 * attacked, a card type, bonus and reduction factors, the building's hit points as the client
 * computed them, and when the hit happened. Each property is a plain get/set over its backing
 * field. The ProtoMember numbers 1 to 7 are the wire tags, so renumbering one breaks exchange with
 * any peer built on the old numbers.
 */
using ProtoBuf;
using System;

[ProtoContract]
public class BuildingDamageAction
{
    private int _buildingId;
    [ProtoMember(1)]
    public int buildingId
    {
        get
        {
            return this._buildingId;
        }
        set
        {
            this._buildingId = value;
        }
    }
    private int _attackerUnitId;
    [ProtoMember(2)]
    public int attackerUnitId
    {
        get
        {
            return this._attackerUnitId;
        }
        set
        {
            this._attackerUnitId = value;
        }
    }
    private float _damageBonus;
    [ProtoMember(3)]
    public float damageBonus
    {
        get
        {
            return this._damageBonus;
        }
        set
        {
            this._damageBonus = value;
        }
    }
    private int _cardType;
    [ProtoMember(4)]
    public int cardType
    {
        get
        {
            return this._cardType;
        }
        set
        {
            this._cardType = value;
        }
    }
    private float _damageReduction;
    [ProtoMember(5)]
    public float damageReduction
    {
        get
        {
            return this._damageReduction;
        }
        set
        {
            this._damageReduction = value;
        }
    }
    /// <summary>
    /// Holds the hit points the sender reports after the hit; nothing in this class recomputes it
    /// or compares it with the bonus and reduction.
    /// </summary>
    private float _clientBuildingHpAfterHit;
    [ProtoMember(6)]
    public float clientBuildingHpAfterHit
    {
        get
        {
            return this._clientBuildingHpAfterHit;
        }
        set
        {
            this._clientBuildingHpAfterHit = value;
        }
    }
    private System.DateTime _timestamp;
    [ProtoMember(7)]
    public System.DateTime timestamp
    {
        get
        {
            return this._timestamp;
        }
        set
        {
            this._timestamp = value;
        }
    }
    /// <summary>
    /// Lets protobuf-net create an empty instance before filling the properties from the wire.
    /// </summary>
    public BuildingDamageAction()
    {
    }
    /// <summary>
    /// Sets all seven properties in tag order through their setters, for building a message to
    /// send.
    /// </summary>
    public BuildingDamageAction(int buildingId, int attackerUnitId, float damageBonus, int cardType, float damageReduction, float clientBuildingHpAfterHit, DateTime timestamp)
    {
        this.buildingId = buildingId;
        this.attackerUnitId = attackerUnitId;
        this.damageBonus = damageBonus;
        this.cardType = cardType;
        this.damageReduction = damageReduction;
        this.clientBuildingHpAfterHit = clientBuildingHpAfterHit;
        this.timestamp = timestamp;
    }
}
