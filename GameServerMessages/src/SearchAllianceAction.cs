/*
 * Protobuf action carrying one search string under tag 1, set through the constructor.
 */
using ProtoBuf;

[ProtoContract]
public class SearchAllianceAction
{
    [ProtoMember(1)]
    public string searchString { get; set; }

    public SearchAllianceAction() {}

    public SearchAllianceAction(string searchString)
    {
        this.searchString = searchString;
    }
}
