using ProtoBuf;
using System;

/// <summary>
/// Wire message for one hit on a building. Each property's ProtoMember number is its identity on
/// the wire, so renumbering or reusing a number breaks decoding against peers built with the old
/// numbers.
/// </summary>
[ProtoContractAttribute()]
public class BuildingDamageAction
{
    private int fi_buildingId;
    [ProtoMemberAttribute(1)]
    public int buildingId
    {
        get
        {
            return this.fi_buildingId;
        }
        set
        {
            this.fi_buildingId = value;
        }
    }
    private int fi_attackerUnitId;
    [ProtoMemberAttribute(2)]
    public int attackerUnitId
    {
        get
        {
            return this.fi_attackerUnitId;
        }
        set
        {
            this.fi_attackerUnitId = value;
        }
    }
    private float fi_damageBonus;
    [ProtoMemberAttribute(3)]
    public float damageBonus
    {
        get
        {
            return this.fi_damageBonus;
        }
        set
        {
            this.fi_damageBonus = value;
        }
    }
    private int fi_cardType;
    [ProtoMemberAttribute(4)]
    public int cardType
    {
        get
        {
            return this.fi_cardType;
        }
        set
        {
            this.fi_cardType = value;
        }
    }
    private float fi_damageReduction;
    [ProtoMemberAttribute(5)]
    public float damageReduction
    {
        get
        {
            return this.fi_damageReduction;
        }
        set
        {
            this.fi_damageReduction = value;
        }
    }
    /// <summary>
    /// Carries the hit point value the sender computed after this hit, so the receiver can compare
    /// it with its own result.
    /// </summary>
    private float fi_clientBuildingHpAfterHit;
    [ProtoMemberAttribute(6)]
    public float clientBuildingHpAfterHit
    {
        get
        {
            return this.fi_clientBuildingHpAfterHit;
        }
        set
        {
            this.fi_clientBuildingHpAfterHit = value;
        }
    }
    /// <summary>
    /// protobuf-net encodes DateTime in its own layout rather than as a plain number, so both ends
    /// must decode it with protobuf-net.
    /// </summary>
    private System.DateTime fi_timestamp;
    [ProtoMemberAttribute(7)]
    public System.DateTime timestamp
    {
        get
        {
            return this.fi_timestamp;
        }
        set
        {
            this.fi_timestamp = value;
        }
    }
    /// <summary>
    /// Parameterless constructor used by protobuf-net when it creates the object before filling
    /// fields.
    /// </summary>
    public BuildingDamageAction()
    {
    }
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
