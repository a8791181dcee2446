/*
 * Wraps a single int seed, serialized by protobuf-net under tag 1.
 */
using ProtoBuf;

[ProtoContract]
public class BlueprintRandomSeed
{
    private int _seed;

    public BlueprintRandomSeed()
    { }

    [ProtoMember(1)]
    public int seed
    {
        get { return this._seed; }
        set { this._seed = value; }
    }
}
