/*
 * Carries one troop donation between client and server, serialized with protobuf-net: the unit's
 * slot, type and three level bytes, the sender and receiver user ids, and the donor's name. Each
 * property maps to a numbered protobuf field. The parameterless constructor lets the serializer
 * create an empty instance before it fills in the properties.
 */
using ProtoBuf;

[ProtoContract]
public class DonateTroopsAction {
	private byte _unitType;
	private byte _damageLevel;
	private byte _healthLevel;
	private byte _sizeLevel;
	private long _senderUserId;
	private long _receiverUserId;
	private byte _unitSlot;
	private string _donatorName;

	public DonateTroopsAction() { }

	/// <summary>
	/// The arguments are in a different order from the field tags: unitSlot comes first here but is
	/// tag 7. This constructor does not set donatorName, so it stays null until assigned.
	/// </summary>
	public DonateTroopsAction(byte unitSlot, byte unitType, byte damageLevel, byte healthLevel, byte sizeLevel, long senderId, long receiverId) {
		this.unitSlot = unitSlot;
		this.unitType = unitType;
		this.damageLevel = damageLevel;
		this.healthLevel = healthLevel;
		this.sizeLevel = sizeLevel;
		this.senderUserId = senderId;
		this.receiverUserId = receiverId;
	}

	[ProtoMember(1)]
	public byte unitType {
		get { return _unitType; }
		set { _unitType = value; }
	}

	[ProtoMember(2)]
	public byte damageLevel {
		get { return _damageLevel; }
		set { _damageLevel = value; }
	}

	[ProtoMember(3)]
	public byte healthLevel {
		get { return _healthLevel; }
		set { _healthLevel = value; }
	}

	[ProtoMember(4)]
	public byte sizeLevel {
		get { return _sizeLevel; }
		set { _sizeLevel = value; }
	}

	[ProtoMember(5)]
	public long senderUserId {
		get { return _senderUserId; }
		set { _senderUserId = value; }
	}

	[ProtoMember(6)]
	public long receiverUserId {
		get { return _receiverUserId; }
		set { _receiverUserId = value; }
	}

	[ProtoMember(7)]
	public byte unitSlot {
		get { return _unitSlot; }
		set { _unitSlot = value; }
	}

	/// <summary>
	/// Tag numbers identify fields on the wire, so changing any of them breaks messages exchanged
	/// with peers that still use the old numbers.
	/// </summary>
	[ProtoMember(8)]
	public string donatorName {
		get { return _donatorName; }
		set { _donatorName = value; }
	}
}
