/*
 * Carries a list of int random seeds under tag 1. An empty array writes nothing and reads back as
 * null.
 */
using ProtoBuf;

[ProtoContract]
public class BaseLayoutRandomSeedsMessage
{
    private int[] _randomSeeds;

    public BaseLayoutRandomSeedsMessage() { }

    [ProtoMember(1)]
    public int[] randomSeeds
    {
        get { return this._randomSeeds; }
        set { this._randomSeeds = value; }
    }
}
