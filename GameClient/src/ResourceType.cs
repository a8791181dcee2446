/*
 * An amount of one resource kind, printed as the number followed by that kind's icon tag from
 * StringHelper.
 */
using System;

public class GameResource {
	
	public enum ResourceType {
		None,
		Coins,
		Supplies,
		Medals,
		AllianceMoney,
		Video,
	}
	
	public int amount;
	public ResourceType type;
	
	public GameResource(){}
	public GameResource(int newAmount, ResourceType newType){
		amount = newAmount;
		type = newType;
	}
	
	public string GetTypeNguiIcon(){
		// Coins and any kind without its own branch, such as None and Video, fall back to the
		// coins tag.
		string res = StringHelper.coinsTag;
		if(type == ResourceType.Supplies) {
			res = StringHelper.steelTag;
		} else if(type == ResourceType.AllianceMoney) {
			res = StringHelper.allianceTag;
		} else if (type == ResourceType.Medals) {
			res = StringHelper.medalsTag;
		}
		return res;
	}
	
	public static GameResource None(){
		return new GameResource(0,ResourceType.None);
	}
	
	public override string ToString(){
		return amount.ToString()+GetTypeNguiIcon();
	}

    public static GameResource operator *(GameResource resource, float multiplier)
    {
        // Rounds up after scaling: 10 times 0.25 is 2.5, which gives 3.
        return new GameResource((int)Math.Ceiling(resource.amount * multiplier), resource.type);
    }
	
	public static GameResource operator + (GameResource gr1, GameResource gr2) {
		// Sums the amounts and takes the type of the second operand, without checking the first.
		return new GameResource(gr1.amount + gr2.amount, gr2.type);
	}
}
