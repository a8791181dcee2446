/*
 * Wraps a raw gift bag byte array as protobuf field 1; nothing here interprets its contents.
 */
using ProtoBuf;

[ProtoContract]
public class GiftBagMessage {
	private byte[] _giftBag;
	
	public GiftBagMessage() { }
	
	[ProtoMember(1)]
	public byte[] giftBag {
		get { return _giftBag; }
		set { _giftBag = value; }
	}
}
