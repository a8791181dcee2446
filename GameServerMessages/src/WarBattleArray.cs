/*
 * Protobuf message of eleven public array fields describing war battles. The class does not link
 * their lengths, so reading them by a shared index relies on the sender filling them alike.
 */
using ProtoBuf;
using System;

[ProtoContract]
public class WarBattleArray
{
    [ProtoMember(1)]
    public long[] WarID;

    [ProtoMember(2)]
    public DateTime[] timestamp;

    [ProtoMember(3)]
    public long[] player1;

    [ProtoMember(4)]
    public long[] player2;

    [ProtoMember(5)]
    public string[] player1Name;

    [ProtoMember(6)]
    public string[] player2Name;

    [ProtoMember(7)]
    public int[] winner;

    [ProtoMember(8)]
    public int[] attacker;

    [ProtoMember(9)]
    public int[] resultPoints;

    [ProtoMember(10)]
    public int[] player1Rank;

    [ProtoMember(11)]
    public int[] player2Rank;
}
