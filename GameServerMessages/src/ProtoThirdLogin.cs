/*
 * Protobuf login message with user and additional ids, an account id, a token and a channel id.
 */
using ProtoBuf;

[ProtoContract]
public class ProtoThirdLogin {
	[ProtoMember(1)]
	public long userId { get; set; }

	[ProtoMember(2)]
	public long additionalId { get; set; }

	[ProtoMember(3)]
	public string accountId { get; set; }

	[ProtoMember(4)]
	public string token { get; set; }

	[ProtoMember(5)]
	public int channelId { get; set; }

	/// <summary>
	/// The text shows only the two ids, for example "42: 7", and leaves out the token.
	/// </summary>
	public override string ToString ()
	{
		return userId + ": " + additionalId;
	}
}
