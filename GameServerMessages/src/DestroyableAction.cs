/*
 * Protobuf message holding an id, an integer action code and a timestamp; the empty constructor
 * lets protobuf-net create instances when deserializing.
 */
using ProtoBuf;

[ProtoContract]
public class DestroyableAction
{

    /// <summary>
    /// Tag numbers identify fields on the wire, so renumbering them breaks compatibility with
    /// existing peers.
    /// </summary>
    [ProtoMember(1)]
    public int id { get; set; }

    [ProtoMember(2)]
    public int destroyableAction { get; set; }

    [ProtoMember(3)]
    public System.DateTime timestamp { get; set; }

    public DestroyableAction()
    {
    }

    public DestroyableAction(int id, int destroyableAction, System.DateTime timestamp)
    {
        this.id = id;
        this.destroyableAction = destroyableAction;
        this.timestamp = timestamp;
    }
}
