/*
 * Holds only a timestamp, set by the second constructor or, when read, through the property under
 * tag 1.
 */
using ProtoBuf;
using System;

[ProtoContract]
public class BattleEndAction
{
    private DateTime _timestamp;

    public BattleEndAction()
    {
    }

    public BattleEndAction(DateTime timestamp)
    {
        this.timestamp = timestamp;
    }

    [ProtoMember(1)]
    public DateTime timestamp
    {
        get { return this._timestamp; }
        set { this._timestamp = value; }
    }
}
