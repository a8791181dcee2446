/*
 * Protobuf login message holding a user id, a sid string and an additional id.
 */
using ProtoBuf;

[ProtoContract]
public class ProtoUCLogin {
	[ProtoMember(1)]
	public long userId { get; set; }

	[ProtoMember(2)]
	public string sid { get; set; }

	[ProtoMember(3)]
	public long additionalId { get; set; }

	/// <summary>
	/// Shows only the two ids, for example "5: 0".
	/// </summary>
	public override string ToString ()
	{
		return userId + ": " + additionalId;
	}
}
