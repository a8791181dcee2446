/*
 * Carries a slot number and a timestamp as protobuf-net tags 1 and 2 for a unit deployment.
 */
using ProtoBuf;
using System;

[ProtoContract]
public class DeployUnitAction
{
    private int _slot;
    [ProtoMember(1)]
    public int slot
    {
        get
        {
            return this._slot;
        }
        set
        {
            this._slot = value;
        }
    }
    private System.DateTime _timestamp;
    [ProtoMember(2)]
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
    public DeployUnitAction()
    {
    }
    /// <summary>
    /// Fills both fields through their setters; protobuf-net uses the parameterless constructor
    /// when reading.
    /// </summary>
    public DeployUnitAction(int slot, DateTime timestamp)
    {
        this.slot = slot;
        this.timestamp = timestamp;
    }
}
