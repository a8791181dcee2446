/*
 * Protobuf message with a pnId string and a newUserId; the string constructor leaves newUserId at
 * 0.
 */
using ProtoBuf;

[ProtoContract]
public class PushNotificationIDMessage
{
	public PushNotificationIDMessage(){}

	public PushNotificationIDMessage(string id)
	{
		pnId = id;
	}

	[ProtoMember(1)]
	public string pnId { get; set; }

	[ProtoMember(2)]
	public long newUserId { get; set; }
}
