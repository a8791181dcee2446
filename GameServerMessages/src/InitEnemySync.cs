/*
 * Protobuf message whose only field, number 1, carries initEnemyTime.
 */
using System;
using ProtoBuf;

[ProtoContract]
public class InitEnemySync
{
	[ProtoMember(1)]
	public DateTime initEnemyTime { get; set; }
}
