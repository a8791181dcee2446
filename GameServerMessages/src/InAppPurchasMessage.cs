/*
 * Holds one in-app purchase as a protobuf-net contract. The constructor fills the item, receipt,
 * time and special-offer fields, while success, transactionID and
 * verificationServerConnectionFailed stay at their defaults until they are assigned through their
 * properties. Each public property maps to one numbered wire field.
 */
using System;
using ProtoBuf;

[ProtoContract]
public class InAppPurchasMessage
{
    private byte _itemIndex;
    private string _itemID;
    private string _receiptData;
    private DateTime _timestamp;
    private bool _isSuccess;
    private string _transactionID;
    private bool _verificationServerConnectionFailed = false;
    private bool _isSpecialOfferPurchase = false;

    /// <summary>
    /// protobuf-net uses this parameterless constructor to create an instance before it sets the
    /// tagged properties during deserialization.
    /// </summary>
    public InAppPurchasMessage()
    {
    }

    public InAppPurchasMessage(byte itemIndex, string itemID, string receiptData, bool isSpecialOffer, DateTime timestamp)
    {
        this.itemIndex = itemIndex;
        this.itemID = itemID;
        this.receiptData = receiptData;
        this.timestamp = timestamp;
        this.isSpecialOfferPurchase = isSpecialOffer;
    }

    /// <summary>
    /// The ProtoMember numbers define the wire format, not the order of the properties, so changing
    /// a number stops messages written with the old number from reading back into this property.
    /// </summary>
    [ProtoMember(1)]
    public byte itemIndex
    {
        get { return _itemIndex; }
        set { _itemIndex = value; }
    }

    [ProtoMember(2)]
    public string itemID
    {
        get { return _itemID; }
        set { _itemID = value; }
    }

    [ProtoMember(3)]
    public string receiptData
    {
        get { return _receiptData; }
        set { _receiptData = value; }
    }

    [ProtoMember(4)]
    public DateTime timestamp
    {
        get { return _timestamp; }
        set { _timestamp = value; }
    }

    /// <summary>
    /// The constructor does not set this, so it reads false until it is assigned.
    /// </summary>
    [ProtoMember(5)]
    public bool success
    {
        get { return _isSuccess; }
        set { _isSuccess = value; }
    }

    [ProtoMember(6)]
    public string transactionID
    {
        get { return _transactionID; }
        set { _transactionID = value; }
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
