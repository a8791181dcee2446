[ProtoBuf.ProtoContractAttribute]
public class DestroyableAction
{

    /// <summary>
    /// Tag numbers identify fields in stored data; never renumber them.
    /// </summary>
    [ProtoBuf.ProtoMemberAttribute(1)]
    public int id { get; set; }

    [ProtoBuf.ProtoMemberAttribute(2)]
    public int destroyableAction { get; set; }

    [ProtoBuf.ProtoMemberAttribute(3)]
    public System.DateTime timestamp { get; set; }

    /// <summary>
    /// protobuf-net uses this constructor when deserializing.
    /// </summary>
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
