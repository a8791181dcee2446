/*
 * Holds one Android purchase as a protobuf-net contract. The constructor fills the item, purchase
 * data, signature, time, special-offer flag and channel, while reason, success and
 * verificationServerConnectionFailed stay at their defaults until they are assigned through their
 * properties. Tags 1 to 9 are all used, with no gaps.
 */
using System;
using ProtoBuf;

[ProtoContract]
public class InAppPurchaseAndroid
{
    private string _itemID;
    private string _purchaseData;
    /// <summary>
    /// Starts at 0, and no constructor parameter sets it, so only the property can change it.
    /// </summary>
    private int _reason = 0;
    private string _signature;
    private DateTime _timestamp;
    private bool _isSuccess = false;
    private bool _verificationServerConnectionFailed = false;
    private bool _isSpecialOfferPurchase = false;
    private int _channelid;



    /// <summary>
    /// Lets protobuf-net create an instance before it fills the tagged properties during
    /// deserialization.
    /// </summary>
    public InAppPurchaseAndroid()
    {
    }
    /// <summary>
    /// channelID is stored through the lower-case channelid property, which is wire field 9.
    /// </summary>
    public InAppPurchaseAndroid(string itemID, string purchaseData, string signature, DateTime timestamp, bool isSpecialOffer, int channelID)
    {
        this.itemID = itemID;
        this.purchaseData = purchaseData;
        this.signature = signature;
        this.timestamp = timestamp;
        this.isSpecialOfferPurchase = isSpecialOffer;
        this.channelid = channelID;
    }

    [ProtoMember(1)]
    public string itemID
    {
        get { return _itemID; }
        set { _itemID = value; }
    }

    [ProtoMember(2)]
    public string purchaseData
    {
        get { return _purchaseData; }
        set { _purchaseData = value; }
    }

    [ProtoMember(3)]
    public int reason
    {
        get { return _reason; }
        set { _reason = value; }
    }

    [ProtoMember(4)]
    public string signature
    {
        get { return _signature; }
        set { _signature = value; }
    }

    [ProtoMember(5)]
    public DateTime timestamp
    {
        get { return _timestamp; }
        set { _timestamp = value; }
    }

    /// <summary>
    /// Stays false until it is set through the property. By default protobuf-net leaves false and
    /// zero values off the wire, so they read back as the default.
    /// </summary>
    [ProtoMember(6)]
    public bool success
    {
        get { return _isSuccess; }
        set { _isSuccess = value; }
    }

    [ProtoMember(7)]
    public bool verificationServerConnectionFailed
    {
        get { return _verificationServerConnectionFailed; }
        set { _verificationServerConnectionFailed = value; }
    }

    [ProtoMember(8)]
    public bool isSpecialOfferPurchase
    {
        get { return _isSpecialOfferPurchase; }
        set { _isSpecialOfferPurchase = value; }
    }

    [ProtoMember(9)]
    public int channelid
    {
        get { return _channelid; }
        set { _channelid = value; }
    }


}
