// A destroyable's id and map cell, as the layout message sends them.
public class DestroyableBaseMapCheck
{
	public int id;
	public int xPos;
	public int yPos;

	public DestroyableBaseMapCheck(int id, int xPos, int yPos)
	{
		this.id = id;
		this.xPos = xPos;
		this.yPos = yPos;
	}
}
