/*
 * Carries friend lists as protobuf-net arrays. The first two fields hold Game Center and Facebook
 * id arrays. The remaining fields hold per-friend details for each of those two networks: name,
 * user id, alliance name, id and status, battle rank, level, and alliance flag frame and banner.
 * Each detail is kept in its own array, one array per field.
 */
using ProtoBuf;

[ProtoContract]
public class FriendsData {
	/// <summary>
	/// These two id arrays are the only values the two-argument constructor sets.
	/// </summary>
	private string[] _gameCenterIds;
	private string[] _facebookIds;
	
	/// <summary>
	/// Game Center detail arrays, tags 3 through 11. Nothing in this class checks that they have
	/// the same length or line up with gameCenterIds by index.
	/// </summary>
	private string[] _gcNames;
	private long[] _gcUserIds;
	private string[] _gcAllianceNames;
	private long[] _gcAllianceIds;
	private int[] _gcAllianceStatuses;
	private int[] _gcBattleRanks;
	private int[] _gcLevels;
	private int[] _gcAllianceFrames;
	private int[] _gcAllianceBanners;
	
	/// <summary>
	/// Facebook detail arrays, tags 12 through 20, with the same layout as the gc arrays. No length
	/// or order checks are made here either.
	/// </summary>
	private string[] _facebookNames;
	private long[] _facebookUserIds;
	private string[] _facebookAllianceNames;
	private long[] _facebookAllianceIds;
	private int[] _facebookAllianceStatuses;
	private int[] _facebookBattleRanks;
	private int[] _facebookLevels;
	private int[] _facebookAllianceFrames;
	private int[] _facebookAllianceBanners;

	public FriendsData() { }
	/// <summary>
	/// Stores the caller's id array references directly. Every detail array stays null until it is
	/// assigned.
	/// </summary>
	public FriendsData(string[] gameCenterIds, string[] facebookIds) {
		this.gameCenterIds = gameCenterIds;
		this.facebookIds = facebookIds;
	}
	
	[ProtoMember(1)]
	public string[] gameCenterIds {
		get { return _gameCenterIds; }
		set { _gameCenterIds = value; }
	}

	[ProtoMember(2)]
	public string[] facebookIds {
		get { return _facebookIds; }
		set { _facebookIds = value; }
	}

	[ProtoMember(3)]
	public string[] gcNames {
		get { return _gcNames; }
		set { _gcNames = value; }
	}
	
	[ProtoMember(4)]
	public long[] gcUserIds {
		get { return _gcUserIds; }
		set { _gcUserIds = value; }
	}
	
	[ProtoMember(5)]
	public string[] gcAllianceNames {
		get { return _gcAllianceNames; }
		set { _gcAllianceNames = value; }
	}
	
	[ProtoMember(6)]
	public long[] gcAllianceIds {
		get { return _gcAllianceIds; }
		set { _gcAllianceIds = value; }
	}
	
	[ProtoMember(7)]
	public int[] gcAllianceStatuses {
		get { return _gcAllianceStatuses; }
		set { _gcAllianceStatuses = value; }
	}
	
	[ProtoMember(8)]
	public int[] gcBattleRanks {
		get { return _gcBattleRanks; }
		set { _gcBattleRanks = value; }
	}
	
	[ProtoMember(9)]
	public int[] gcLevels {
		get { return _gcLevels; }
		set { _gcLevels = value; }
	}
	
	[ProtoMember(10)]
	public int[] gcAllianceFrames {
		get { return _gcAllianceFrames; }
		set { _gcAllianceFrames = value; }
	}
	
	[ProtoMember(11)]
	public int[] gcAllianceBanners {
		get { return _gcAllianceBanners; }
		set { _gcAllianceBanners = value; }
	}
	
	/// <summary>
	/// Tags 3 to 20 are laid out as two blocks of nine in the same order, so a new per-friend field
	/// has to be added to both blocks under fresh tag numbers.
	/// </summary>
	[ProtoMember(12)]
	public string[] facebookNames {
		get { return _facebookNames; }
		set { _facebookNames = value; }
	}
	
	[ProtoMember(13)]
	public long[] facebookUserIds {
		get { return _facebookUserIds; }
		set { _facebookUserIds = value; }
	}
	
	[ProtoMember(14)]
	public string[] facebookAllianceNames {
		get { return _facebookAllianceNames; }
		set { _facebookAllianceNames = value; }
	}
	
	[ProtoMember(15)]
	public long[] facebookAllianceIds {
		get { return _facebookAllianceIds; }
		set { _facebookAllianceIds = value; }
	}
	
	[ProtoMember(16)]
	public int[] facebookAllianceStatuses {
		get { return _facebookAllianceStatuses; }
		set { _facebookAllianceStatuses = value; }
	}
	
	[ProtoMember(17)]
	public int[] facebookBattleRanks {
		get { return _facebookBattleRanks; }
		set { _facebookBattleRanks = value; }
	}
	
	[ProtoMember(18)]
	public int[] facebookLevels {
		get { return _facebookLevels; }
		set { _facebookLevels = value; }
	}
	
	[ProtoMember(19)]
	public int[] facebookAllianceFrames {
		get { return _facebookAllianceFrames; }
		set { _facebookAllianceFrames = value; }
	}
	
	[ProtoMember(20)]
	public int[] facebookAllianceBanners {
		get { return _facebookAllianceBanners; }
		set { _facebookAllianceBanners = value; }
	}
}
