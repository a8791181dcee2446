/// <summary>
/// One player row of the top list the server sends.
/// </summary>
public class TopListItem
{
	public long id;
	public string name;
	/// <summary>
	/// battleRank is the number the top list prints after the name, with its digits grouped in
	/// threes.
	/// </summary>
	public int battleRank;
	public long allianceId;
	public int level;
	public bool isWarMaster;
	public string allianceName;
	public short allianceStatus;
	public short allianceFrame;
	public short allianceBanner;
	
	/// <summary>
	/// Copies each argument into the field of the same name without checking it, so a null name or
	/// allianceName stays null.
	/// </summary>
	public TopListItem(long id, string name, int battleRank, long allianceId, int level, bool isWarMaster,
		string allianceName, short allianceStatus, short allianceFrame, short allianceBanner)
	{
		this.id = id;
		this.name = name;
		this.battleRank = battleRank;
		this.allianceId = allianceId;
		this.level = level;
		this.isWarMaster = isWarMaster;
		this.allianceName = allianceName;
		this.allianceStatus = allianceStatus;
		this.allianceFrame = allianceFrame;
		this.allianceBanner = allianceBanner;
	}
}
