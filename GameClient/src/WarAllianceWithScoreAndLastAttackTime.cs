using System;

// A struct: GVar fills a new array of them element by element.
public struct WarAllianceWithScoreAndLastAttackTime {
	public long id;
	public int score;
	public short banner;
	public short frame;
	public DateTime attackTime;
}
