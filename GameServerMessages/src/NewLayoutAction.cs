/*
 * Protobuf message carrying a layout index plus buildings and destroyables, each sent as separate
 * arrays of ids, x positions and y positions. The constructor stores the given array references as
 * they are.
 */
using ProtoBuf;

[ProtoContract]
public class NewLayoutAction
{
	public NewLayoutAction() {}

	/// <summary>
	/// Nothing here checks that the id, X and Y arrays of a group have equal lengths.
	/// </summary>
	public NewLayoutAction(
		int layoutIndex,
		int[] buildingIds,
		int[] buildingPositionsX,
		int[] buildingPositionsY,
		int[] destroyableIds,
		int[] destroyablePositionsX,
		int[] destroyablePositionsY
	)
	{
		this.layoutIndex = layoutIndex;
		this.buildingIds = buildingIds;
		this.buildingPositionsX = buildingPositionsX;
		this.buildingPositionsY = buildingPositionsY;
		this.destroyableIds = destroyableIds;
		this.destroyablePositionsX = destroyablePositionsX;
		this.destroyablePositionsY = destroyablePositionsY;
	}

	[ProtoMember(1)]
	public int layoutIndex { get; set; }

	/// <summary>
	/// Arrays are repeated fields; an empty one writes no elements, so it may be read back as null.
	/// </summary>
	[ProtoMember(2)]
	public int[] buildingIds { get; set; }

	[ProtoMember(3)]
	public int[] buildingPositionsX { get; set; }

	[ProtoMember(4)]
	public int[] buildingPositionsY { get; set; }

	[ProtoMember(5)]
	public int[] destroyableIds { get; set; }

	[ProtoMember(6)]
	public int[] destroyablePositionsX { get; set; }

	[ProtoMember(7)]
	public int[] destroyablePositionsY { get; set; }
}
