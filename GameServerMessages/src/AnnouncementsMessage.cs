/*
 * Carries announcements to the client as parallel arrays of main topics, main contents, secondary
 * contents and icon ids under tags 1 to 4. It adds one giftMedalsForLatest count and one DateTime
 * timestamp for the whole message.
 */
using ProtoBuf;
using System;

/// <summary>
/// Used for transmitting announcements to the client
/// </summary>
[ProtoContract]
public class AnnouncementsMessage
{
    private string[] _mainTopics;
    private string[] _mainContents;
    private string[] _secondaryContents;
    /// <summary>
    /// iconIds is a byte[], so protobuf-net writes it as one bytes field, and each icon id is
    /// limited to 0 to 255.
    /// </summary>
    private byte[] _iconIds;
    private int _giftMedalsForLatest;
    private DateTime _timestamp;

    public AnnouncementsMessage() { }

    [ProtoMember(1)]
    public string[] mainTopics
    {
        get { return this._mainTopics; }
        set { this._mainTopics = value; }
    }

    [ProtoMember(2)]
    public string[] mainContents
    {
        get { return this._mainContents; }
        set { this._mainContents = value; }
    }

    [ProtoMember(3)]
    public string[] secondaryContents
    {
        get { return this._secondaryContents; }
        set { this._secondaryContents = value; }
    }

    [ProtoMember(4)]
    public byte[] iconIds
    {
        get { return this._iconIds; }
        set { this._iconIds = value; }
    }

    [ProtoMember(5)]
    public int giftMedalsForLatest
    {
        get { return this._giftMedalsForLatest; }
        set { this._giftMedalsForLatest = value; }
    }

    [ProtoMember(6)]
    public DateTime timestamp
    {
        get { return this._timestamp; }
        set { this._timestamp = value; }
    }
}
