/*
 * Wraps an int id array as protobuf field 1; the constructor keeps the caller's array reference.
 */
using ProtoBuf;

[ProtoContract]
public class DonateTroopsIdsMessage {
	private int[] _ids;

	public DonateTroopsIdsMessage() { }
	public DonateTroopsIdsMessage(int[] ids) { this.ids = ids; }

	[ProtoMember(1)]
	public int[] ids {
		get { return _ids; }
		set { _ids = value; }
	}
}
