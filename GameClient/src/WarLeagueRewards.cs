// What a war league gives the alliances ranked 1st, 2nd and 3rd (index 0 = 1st).
public class WarLeagueRewards {
	public int[] allianceMedals;
	public int[] allianceTokens;
}
