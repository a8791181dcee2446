/*
 * Protobuf message holding a single long id as field 1.
 */
using ProtoBuf;

[ProtoContract]
public class ListByID
{
	public ListByID()
	{
	}

	public ListByID(long id)
	{
		this.id = id;
	}

	[ProtoMember(1)]
	public long id { get; set; }
}
