/*
 * Pairs a Game Center id string with two long ids as a protobuf-net message.
 */
using ProtoBuf;

[ProtoContract]
public class GameCenterIDMessage {
	private string _gameCenterId;
	private long _newUserId;
	private long _newAdditionalId;
	
	public GameCenterIDMessage() { }
	public GameCenterIDMessage(string id) { this.gameCenterId = id; }
	
	[ProtoMember(1)]
	public string gameCenterId {
		get { return _gameCenterId; }
		set { _gameCenterId = value; }
	}

	/// <summary>
	/// The constructor sets only gameCenterId. This field and newAdditionalId stay 0 until
	/// assigned.
	/// </summary>
	[ProtoMember(2)]
	public long newUserId {
		get { return _newUserId; }
		set { _newUserId = value; }
	}

	[ProtoMember(3)]
	public long newAdditionalId {
		get { return _newAdditionalId; }
		set { _newAdditionalId = value; }
	}
}
