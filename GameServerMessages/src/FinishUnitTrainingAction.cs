/*
 * Reports that unit training finished in a given building at a given time, as a protobuf-net
 * message with two fields.
 */
using ProtoBuf;
using System;

[ProtoContract]
public class FinishUnitTrainingAction {
	private int _buildingId;
	private DateTime _timestamp;

	public FinishUnitTrainingAction() { }

	public FinishUnitTrainingAction(int buildingId, DateTime timestamp) {
		this.buildingId = buildingId;
		this.timestamp = timestamp;
	}
	
	[ProtoMember(1)]
	public int buildingId {
		get { return _buildingId; }
		set { _buildingId = value; }
	}

	/// <summary>
	/// A DateTime is a struct, so an instance made with the parameterless constructor holds
	/// DateTime.MinValue here until it is set.
	/// </summary>
	[ProtoMember(2)]
	public DateTime timestamp {
		get { return _timestamp; }
		set { _timestamp = value; }
	}
}
