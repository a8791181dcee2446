/*
 * Protobuf login message carrying a user id, umid, token and additional id.
 */
using ProtoBuf;

[ProtoContract]
public class ProtoDLLogin {
	[ProtoMember(1)]
	public long userId { get; set; }

	[ProtoMember(2)]
	public long umid { get; set; }

	[ProtoMember(3)]
	public string token { get; set; }

	[ProtoMember(4)]
	public long additionalId { get; set; }

	/// <summary>
	/// Prints only userId and additionalId, so the token is left out of the text.
	/// </summary>
	public override string ToString ()
	{
		return userId + ": " + additionalId;
	}
}
