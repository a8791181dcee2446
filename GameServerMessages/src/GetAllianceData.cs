/*
 * Describes one alliance for protobuf-net transfer: id, name, description, battle rank, type,
 * minimum rank, member count, flag frame and banner, and total war bullets. There is only a
 * parameterless constructor, so a sender fills each property one by one, and unset numbers stay 0
 * while unset strings stay null.
 */
using ProtoBuf;

[ProtoContract]
public class GetAllianceData {
	private long _allianceId;
	private string _name;
	private string _description;
	
	/// <summary>
	/// These four ints are tags 4 to 7.
	/// </summary>
	private int _battleRank;
	private int _type;
	private int _minRank;
	private int _memberCount;
	
	private short _frame;
	private short _banner;

	private int _totalWarBullets;
	
	public GetAllianceData() { }
	
	[ProtoMember(1)]
	public long allianceId {
		get { return _allianceId; }
		set { _allianceId = value; }
	}

	[ProtoMember(2)]
	public string name {
		get { return _name; }
		set { _name = value; }
	}

	[ProtoMember(3)]
	public string description {
		get { return _description; }
		set { _description = value; }
	}

	[ProtoMember(4)]
	public int battleRank {
		get { return _battleRank; }
		set { _battleRank = value; }
	}

	[ProtoMember(5)]
	public int type {
		get { return _type; }
		set { _type = value; }
	}

	[ProtoMember(6)]
	public int minRank {
		get { return _minRank; }
		set { _minRank = value; }
	}
	
	[ProtoMember(7)]
	public int memberCount {
		get { return _memberCount; }
		set { _memberCount = value; }
	}
	
	/// <summary>
	/// flagFrame and flagBanner are shorts backed by _frame and _banner, the same naming that
	/// EditAlliance uses for its flag fields.
	/// </summary>
	[ProtoMember(8)]
	public short flagFrame {
		get { return _frame; }
		set { _frame = value; }
	}
	
	[ProtoMember(9)]
	public short flagBanner {
		get { return _banner; }
		set { _banner = value; }
	}
	
	[ProtoMember(10)]
	public int totalWarBullets {
		get { return _totalWarBullets; }
		set { _totalWarBullets = value; }
	}
}
