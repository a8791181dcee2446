// A building's id and map cell, as the layout message sends them.
public class BuildingBaseMapCheck
{
	public int id;
	public int xPos;
	public int yPos;

	public BuildingBaseMapCheck(int id, int xPos, int yPos)
	{
		this.id = id;
		this.xPos = xPos;
		this.yPos = yPos;
	}
}
