/*
 * Holds one purchase as a protobuf-net contract with the same fields as InAppPurchaseAndroid
 * except reason and channelid. The constructor fills the item, purchase data, signature, time and
 * special-offer flag, and leaves success and verificationServerConnectionFailed false until they
 * are assigned.
 */
using System;
using ProtoBuf;

[ProtoContract]
public class InAppPurchaseMessageGooglePlay
{
    private string _itemID;
    private string _purchaseData;
    private string _signature;
    private DateTime _timestamp;
    private bool _isSuccess;
    private bool _verificationServerConnectionFailed = false;
    private bool _isSpecialOfferPurchase = false;

    /// <summary>
    /// Lets protobuf-net create an instance before it sets the tagged properties.
    /// </summary>
    public InAppPurchaseMessageGooglePlay()
    {
    }
    public InAppPurchaseMessageGooglePlay(string itemID, string purchaseData, string signature, DateTime timestamp, bool isSpecialOffer)
    {
        this.itemID = itemID;
        this.purchaseData = purchaseData;
        this.signature = signature;
        this.timestamp = timestamp;
        this.isSpecialOfferPurchase = isSpecialOffer;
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

    /// <summary>
    /// Tag 3 is not used in this class, so signature keeps tag 4, as in InAppPurchaseAndroid, where
    /// tag 3 is reason. Renumbering it would stop messages that were already serialized from
    /// reading back their signature.
    /// </summary>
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

}
