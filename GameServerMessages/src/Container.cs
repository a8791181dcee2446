/*
 * Packs parallel arrays of names, byte blobs and order numbers into one protobuf-net message under
 * tags 1 to 3.
 */
using ProtoBuf;

[ProtoContract]
public class Container
{
    private string[] _name;
    [ProtoMember(1)]
    public string[] name
    {
        get { return this._name; }
        set { this._name = value; }
    }
    private byte[][] _data;
    [ProtoMember(2)]
    public byte[][] data
    {
        get { return this._data; }
        set { this._data = value; }
    }
    private int[] _orderNumber;
    [ProtoMember(3)]
    public int[] orderNumber
    {
        get { return this._orderNumber; }
        set { this._orderNumber = value; }
    }
    public Container()
    {
    }

    /// <summary>
    /// Stores the three array references as passed; nothing checks that they are non-null or that
    /// their lengths match.
    /// </summary>
    public Container(string[] name, byte[][] data, int[] orderNumber)
    {
        this.name = name;
        this.data = data;
        this.orderNumber = orderNumber;
    }

    public override string ToString()
    {
        return name + ": " + data.Length;
    }
}
