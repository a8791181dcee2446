using System;

/// <summary>
/// One alliance chat message with the UTC time the server stamped it with.
/// </summary>
public class AllianceChatMessageItem
{
	public ChatMessage message;
	public DateTime time;
	
	public AllianceChatMessageItem(ChatMessage message, DateTime time)
	{
		this.message = message;
		this.time = time;
	}
}
