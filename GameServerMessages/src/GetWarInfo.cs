/*
 * Carries the state of one war as a protobuf-net message with thirteen fields: the war id, the
 * alliances' ids, names, scores, member counts and flag frames and banners as parallel arrays, the
 * league, player score and last attack strings, attack and defense data strings, and the current
 * war end and next war start times. Three constructors are available: an empty one for
 * deserialization, one that sets only the war id, and one that sets every field.
 */
using ProtoBuf;
using System;

[ProtoContract]
public class GetWarInfo {
	private int _warId;
	
	/// <summary>
	/// Alliance arrays that index the same alliances. Nothing here enforces matching lengths across
	/// allianceIds, allianceNames, allianceScores, allianceMemberCounts and the flag arrays.
	/// </summary>
	private long[] _allianceIds;
	private string[] _allianceNames;
	private int[] _allianceScores;

	private int _league;
	/// <summary>
	/// Player scores are sent as strings, unlike the int alliance scores, so any parsing happens
	/// outside this class.
	/// </summary>
	private string[] _playerScores;
	private int[] _allianceMemberCounts;

	/// <summary>
	/// When they are unset, both times hold DateTime.MinValue.
	/// </summary>
	private DateTime _currentWarEndTime;
	private DateTime _nextWarStartTime;
	private string[] _lastAttacks;

	private short[] _allianceFlagFrames;
	private short[] _allianceFlagBanners;
	private string[] _allianceAttackDefenseData;

	public GetWarInfo() { }
	/// <summary>
	/// Sets only warId. Every array stays null, league stays 0, and both times stay
	/// DateTime.MinValue.
	/// </summary>
	public GetWarInfo(int warId) {
		this.warId = warId;
	}
	/// <summary>
	/// The parameters follow tag order 1 to 13, so a new field added at the end under tag 14 keeps
	/// the pattern.
	/// </summary>
	public GetWarInfo(int warId, 
			long[] allianceIds, 
			string[] allianceNames, 
			int[] allianceScores,
			int league, 
			string[] playerScores, 
			int[] allianceMemberCounts,
			DateTime currentWarEndTime,
			DateTime nextWarStartTime,
			string[] lastAttacks,
			short[] allianceFlagFrames,
			short[] allianceFlagBanners,
			string[] allianceAttackDefenseData) {
		this.warId = warId;
		this.allianceIds = allianceIds;
		this.allianceNames = allianceNames;
		this.allianceScores = allianceScores;
		this.league = league;
		this.playerScores = playerScores;			
		this.allianceMemberCounts = allianceMemberCounts;
		this.currentWarEndTime = currentWarEndTime; 
		this.nextWarStartTime = nextWarStartTime; 
		this.lastAttacks = lastAttacks; 
		this.allianceFlagFrames = allianceFlagFrames;
		this.allianceFlagBanners = allianceFlagBanners;
		this.allianceAttackDefenseData = allianceAttackDefenseData;
	}
	
	[ProtoMember(1)]
	public int warId {
		get { return _warId; }
		set { _warId = value; }
	}

	[ProtoMember(2)]
	public long[] allianceIds {
		get { return _allianceIds; }
		set { _allianceIds = value; }
	}

	[ProtoMember(3)]
	public string[] allianceNames {
		get { return _allianceNames; }
		set { _allianceNames = value; }
	}

	[ProtoMember(4)]
	public int[] allianceScores {
		get { return _allianceScores; }
		set { _allianceScores = value; }
	}

	[ProtoMember(5)]
	public int league {
		get { return _league; }
		set { _league = value; }
	}

	[ProtoMember(6)]
	public string[] playerScores {
		get { return _playerScores; }
		set { _playerScores = value; }
	}
	
	[ProtoMember(7)]
	public int[] allianceMemberCounts {
		get { return _allianceMemberCounts; }
		set { _allianceMemberCounts = value; }
	}

	[ProtoMember(8)]
	public DateTime currentWarEndTime {
		get { return _currentWarEndTime; }
		set { _currentWarEndTime = value; }
	}

	[ProtoMember(9)]
	public DateTime nextWarStartTime {
		get { return _nextWarStartTime; }
		set { _nextWarStartTime = value; }
	}

	[ProtoMember(10)]
	public string[] lastAttacks {
		get { return _lastAttacks; }
		set { _lastAttacks = value; }
	}

	[ProtoMember(11)]
	public short[] allianceFlagFrames {
		get { return _allianceFlagFrames; }
		set { _allianceFlagFrames = value; }
	}
	
	[ProtoMember(12)]
	public short[] allianceFlagBanners {
		get { return _allianceFlagBanners; }
		set { _allianceFlagBanners = value; }
	}

	[ProtoMember(13)]
	public string[] allianceAttackDefenseData {
		get { return _allianceAttackDefenseData; }
		set { _allianceAttackDefenseData = value; }
	}
}
