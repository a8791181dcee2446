/*
 * Carries an alliance id, an array of chat message strings and a new-message count as protobuf
 * fields 1 to 3.
 */
using ProtoBuf;

[ProtoContract]
public class GetAllianceChatMessages {
	private long _allianceId;
	private string[] _messages;
	private int _newMessagesAmount;
	
	public GetAllianceChatMessages() { }
	public GetAllianceChatMessages(long allianceId, string[] messages, int newMessagesAmount) {
		this.allianceId = allianceId;
		this.messages = messages;
		this.newMessagesAmount = newMessagesAmount;
	}
	
	[ProtoMember(1)]
	public long allianceId {
		get { return _allianceId; }
		set { _allianceId = value; }
	}

	[ProtoMember(2)]
	public string[] messages {
		get { return _messages; }
		set { _messages = value; }
	}

	/// <summary>
	/// This count is a separate int and is not derived from messages. It may differ from the
	/// array's length.
	/// </summary>
	[ProtoMember(3)]
	public int newMessagesAmount {
		get { return _newMessagesAmount; }
		set { _newMessagesAmount = value; }
	}
}
