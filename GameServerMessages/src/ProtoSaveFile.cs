using System;
using ProtoBuf;

/// <summary>
/// Save upload keyed by user-name strings rather than numeric ids.
/// </summary>
[ProtoContract]
public class ProtoSaveFile {
	public ProtoSaveFile ()
	{
	}

	public ProtoSaveFile (string user, string saveFileUser, byte[] data, string versionNumber, DateTime timestamp)
	{
		this.user = user;
		this.saveFileUser = saveFileUser;
		this.data = data;
		this.versionNumber = versionNumber;
		this.timestamp = timestamp;
	}

	[ProtoMember(1)]
	public string user { get; set; }

	[ProtoMember(2)]
	public string saveFileUser { get; set; }

	[ProtoMember(3)]
	public byte[] data { get; set; }

	[ProtoMember(4)]
	public string versionNumber { get; set; }

	[ProtoMember(5)]
	public DateTime timestamp { get; set; }
		
	/// <summary>
	/// Throws NullReferenceException when data is null; an empty byte array is sent and read back as
	/// empty, so it does not throw.
	/// </summary>
	public override string ToString ()
	{
		// Prints only the payload length, not the save bytes.
		return user + ": " + data.Length;
	}
}
