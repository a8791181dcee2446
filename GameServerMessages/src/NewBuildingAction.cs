/*
 * Protobuf message describing a building placement: its type, x and y coordinates, and a
 * timestamp.
 */
using System;
using ProtoBuf;

[ProtoContract]
public class NewBuildingAction
{
	public NewBuildingAction() {}

	public NewBuildingAction(int buildingType, byte x, byte y, DateTime timestamp)
	{
		this.buildingType = buildingType;
		this.x = x;
		this.y = y;
		this.timestamp = timestamp;
	}

	[ProtoMember(1)]
	public int buildingType { get; set; }

	/// <summary>
	/// The coordinates are bytes, so each one must lie between 0 and 255.
	/// </summary>
	[ProtoMember(2)]
	public byte x { get; set; }

	[ProtoMember(3)]
	public byte y { get; set; }
	
	[ProtoMember(4)]
	public DateTime timestamp { get; set; }
}
