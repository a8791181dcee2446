/*
 * Round-trips the chat and sync messages through protobuf-net, packed into a Container as
 * separately serialized payloads, and checks that ChatMessage parses from and prints back to its
 * comma-separated text form.
 */
using System;
using System.IO;
using ProtoBuf;
using Xunit;

public class MessageTests
{
	/// <summary>
	/// Serializes with protobuf-net into a fresh MemoryStream and returns every byte written; Read
	/// reverses this.
	/// </summary>
	static byte[] Bytes<T>(T message)
	{
		MemoryStream stream = new MemoryStream();
		Serializer.Serialize(stream, message);
		return stream.ToArray();
	}

	static T Read<T>(byte[] data)
	{
		return Serializer.Deserialize<T>(new MemoryStream(data));
	}

	[Fact]
	public void BatchOfMessagesCrossesTheWire()
	{
		DateTime now = new DateTime(2026, 12, 13, 10, 0, 0, DateTimeKind.Utc);
		ChatMessage chat = new ChatMessage("Ann", 42, "Wolves", 7, "hello, all");
		// The sync carries receipts 8 and 9, matching the container's order numbers.
		SyncConnection sync = new SyncConnection(3, 100, 200, 5, 12, new int[] { 8, 9 }, now, now.AddMinutes(-1));
		Container sent = new Container(new string[] { "ChatMessage", "sync" },
			new byte[][] { Bytes(chat), Bytes(sync) }, new int[] { 8, 9 });

		// Only the outer Container is decoded here; each entry in data stays raw bytes until it is
		// read with its own type below.
		Container got = Read<Container>(Bytes(sent));

		Assert.Equal(new string[] { "ChatMessage", "sync" }, got.name);
		Assert.Equal(new int[] { 8, 9 }, got.orderNumber);
		ChatMessage gotChat = Read<ChatMessage>(got.data[0]);
		Assert.Equal("Ann", gotChat.name);
		Assert.Equal(42, gotChat.id);
		Assert.Equal("Wolves", gotChat.allianceName);
		Assert.Equal(7, gotChat.allianceId);
		Assert.Equal("hello, all", gotChat.message);
		SyncConnection gotSync = Read<SyncConnection>(got.data[1]);
		Assert.Equal(new int[] { 8, 9 }, gotSync.messageReceipts);
		Assert.Equal(100, gotSync.coins);
		Assert.Equal(200, gotSync.supplies);
		Assert.Equal(12, gotSync.totalUnitsAmount);
		// The decoded time is turned to UTC before comparing, so the check does not depend on the
		// DateTimeKind the value comes back with.
		Assert.Equal(now, gotSync.currentTime.ToUniversalTime());
	}

	[Fact]
	public void ChatMessageFromCsvSkipsPrefixKeepsCommasAndLeavesBadIdAtZero()
	{
		// The first field is skipped and the second is the type; after name and id, the commas
		// that remain stay part of the message.
		ChatMessage chat = new ChatMessage("x,2,Ann,42,hi, there, all");
		Assert.Equal(2, chat.specialMessageType);
		Assert.Equal("Ann", chat.name);
		Assert.Equal(42, chat.id);
		Assert.Equal("hi, there, all", chat.message);

		// Fields that fail to parse as numbers stay 0 without throwing, while the text fields are
		// still taken.
		ChatMessage bad = new ChatMessage("x,q,Bob,notanid,msg");
		Assert.Equal(0, bad.specialMessageType);
		Assert.Equal(0, bad.id);
		Assert.Equal("Bob", bad.name);
		Assert.Equal("msg", bad.message);

		ChatMessage again = new ChatMessage(chat.ToString());
		// Parsing the ToString output gives the same four fields again, so ToString writes the
		// form the constructor reads.
		Assert.Equal((2, "Ann", 42L, "hi, there, all"), (again.specialMessageType, again.name, again.id, again.message));
	}
}
