using System;
using ProtoBuf;

/// <summary>
/// Same save payload as ProtoSaveFile, but the tag numbers mean different types: field 1 is a long
/// here, a string there.
/// </summary>
[ProtoContract]
public class ProtoSaveFileWithUserId {
	public ProtoSaveFileWithUserId ()
	{
	}

	public ProtoSaveFileWithUserId (long userId, string userName, byte[] data, string versionNumber, DateTime timestamp, long additionalId)
	{
		this.userId = userId;
		this.userName = userName;
		this.data = data;
		this.versionNumber = versionNumber;
		this.timestamp = timestamp;
		this.additionalId = additionalId;
	}

	[ProtoMember(1)]
	public long userId { get; set; }

	[ProtoMember(2)]
	public string userName { get; set; }

	[ProtoMember(3)]
	public byte[] data { get; set; }

	[ProtoMember(4)]
	public string versionNumber { get; set; }

	[ProtoMember(5)]
	public DateTime timestamp { get; set; }

	[ProtoMember(6)]
	public long additionalId { get; set; }

	/// <summary>
	/// Throws NullReferenceException when data is null; an empty payload is sent and read back as
	/// empty, so it does not throw.
	/// </summary>
	public override string ToString ()
	{
		return userId + ": " + data.Length;
	}
}
