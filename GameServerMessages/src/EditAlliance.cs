/*
 * Holds the settings for an alliance edit as a protobuf-net contract: name, lock type, minimum
 * battle rank, flag frame and banner, and description. Both constructors only assign properties
 * and do no validation.
 */
using ProtoBuf;

[ProtoContract]
public class EditAlliance {
	private string _allianceName;
	private byte _lockType;
	private int _miniumBattleRank;
	private short _frame;
	private short _banner;
	private string _description;

	public EditAlliance() { }
	/// <summary>
	/// The frame and banner parameters are stored through flagFrame and flagBanner, which are tags
	/// 4 and 5, while miniumBattleRank keeps its spelling as tag 3.
	/// </summary>
	public EditAlliance(string allianceName, byte lockType, int miniumBattleRank, short frame, short banner, string description) {
		this.allianceName = allianceName;
		this.lockType = lockType;
		this.miniumBattleRank = miniumBattleRank;
		this.flagFrame = frame;
		this.flagBanner = banner;
		this.description = description;
	}

	[ProtoMember(1)]
	public string allianceName {
		get { return _allianceName; }
		set { _allianceName = value; }
	}

	[ProtoMember(2)]
	public byte lockType {
		get { return _lockType; }
		set { _lockType = value; }
	}

	[ProtoMember(3)]
	public int miniumBattleRank {
		get { return _miniumBattleRank; }
		set { _miniumBattleRank = value; }
	}

	/// <summary>
	/// The property is named flagFrame, but its backing field is _frame. flagBanner and _banner
	/// follow the same pattern.
	/// </summary>
	[ProtoMember(4)]
	public short flagFrame {
		get { return _frame; }
		set { _frame = value; }
	}

	[ProtoMember(5)]
	public short flagBanner {
		get { return _banner; }
		set { _banner = value; }
	}

	[ProtoMember(6)]
	public string description {
		get { return _description; }
		set { _description = value; }
	}
}
