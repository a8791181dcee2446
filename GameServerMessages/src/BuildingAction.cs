using System;
using ProtoBuf;

[ProtoContract]
public class BuildingAction
{
    /// <summary>
    /// protobuf-net uses this parameterless constructor to create the object before filling its
    /// properties from the message.
    /// </summary>
    public BuildingAction() { }

    public BuildingAction(int id, int buildingAction, DateTime timestamp)
    {
        this.id = id;
        this.buildingAction = buildingAction;
        this.timestamp = timestamp;
    }

    /// <summary>
    /// Tags 1–3 identify the fields on the wire, so renumbering them breaks reading of existing
    /// messages.
    /// </summary>
    [ProtoMember(1)]
    public int id { get; set; }
    [ProtoMember(2)]
    public int buildingAction { get; set; }
    [ProtoMember(3)]
    public DateTime timestamp { get; set; }
}
