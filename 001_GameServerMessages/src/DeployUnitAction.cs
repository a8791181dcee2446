using ProtoBuf;
using System;

/// <summary>
/// Asks to deploy the unit in the given slot at the given time. The range of valid slots is decided
/// by the receiver.
/// </summary>
[ProtoContractAttribute()]
public class DeployUnitAction
{
    private int fi_slot;
    [ProtoMemberAttribute(1)]
    public int slot
    {
        get
        {
            return this.fi_slot;
        }
        set
        {
            this.fi_slot = value;
        }
    }
    /// <summary>
    /// Same DateTime encoding as the other actions, so all of them can be ordered by time on one
    /// scale.
    /// </summary>
    private System.DateTime fi_timestamp;
    [ProtoMemberAttribute(2)]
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
    public DeployUnitAction()
    {
    }
    public DeployUnitAction(int slot, DateTime timestamp)
    {
        this.slot = slot;
        this.timestamp = timestamp;
    }
}
