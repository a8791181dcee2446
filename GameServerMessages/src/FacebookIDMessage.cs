/*
 * Pairs a Facebook id string with a user id as a protobuf-net message.
 */
using ProtoBuf;

[ProtoContract]
public class FacebookIDMessage {
	private string _facebookId;
	private long _newUserId;
	
	public FacebookIDMessage() { }
	public FacebookIDMessage(string id) { this.facebookId = id; }
	
	[ProtoMember(1)]
	public string facebookId {
		get { return _facebookId; }
		set { _facebookId = value; }
	}

	/// <summary>
	/// The constructor does not set this, so it stays 0 until assigned.
	/// </summary>
	[ProtoMember(2)]
	public long newUserId {
		get { return _newUserId; }
		set { _newUserId = value; }
	}
}
