/*
 * Carries one move as a protobuf-net contract: a move type string, an int id, byte x and y
 * coordinates and a timestamp. The constructor sets all of them, and each is sent as its own
 * numbered field.
 */
using System;
using ProtoBuf;

[ProtoContract]
public class MoveAction
{
    private string _moveType;
    private int _id;
    private byte _x;
    private byte _y;
    private DateTime _timestamp;

    public MoveAction()
    {
    }
    public MoveAction(string moveType, int id, byte x, byte y, DateTime timestamp)
    {
        this.moveType = moveType;
        this.id = id;
        this.x = x;
        this.y = y;
        this.timestamp = timestamp;
    }

    [ProtoMember(1)]
    public string moveType
    {
        get { return _moveType; }
        set { _moveType = value; }
    }

    [ProtoMember(2)]
    public int id
    {
        get { return _id; }
        set { _id = value; }
    }

    /// <summary>
    /// Because each coordinate is a byte, it is limited to the range 0 to 255.
    /// </summary>
    [ProtoMember(3)]
    public byte x
    {
        get { return _x; }
        set { _x = value; }
    }

    [ProtoMember(4)]
    public byte y
    {
        get { return _y; }
        set { _y = value; }
    }

    [ProtoMember(5)]
    public DateTime timestamp
    {
        get { return _timestamp; }
        set { _timestamp = value; }
    }
}
