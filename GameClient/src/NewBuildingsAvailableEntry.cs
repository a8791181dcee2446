using System;

// How many buildings of a type a level-up has made available that the player has not yet looked at.
[Serializable]
public class NewBuildingsAvailableEntry
{
	public Base.BuildingType buildingType;
	public byte amountAvailable;

	public NewBuildingsAvailableEntry(Base.BuildingType buildingType, byte amountAvailable)
	{
		this.buildingType = buildingType;
		this.amountAvailable = amountAvailable;
	}
}
