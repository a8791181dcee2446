/*
 * Protobuf action carrying one name string, set by the one-argument constructor.
 */
using ProtoBuf;

[ProtoContract]
public class SaveAsAction
{
    [ProtoMember(1)]
    public string saveName { get; set; }

    public SaveAsAction() {}

    public SaveAsAction(string name)
    {
        this.saveName = name;
    }
}
