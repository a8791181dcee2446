using System;
using System.IO;
using ProtoBuf.Meta;

/// <summary>
/// NetClient's serializer for the wire messages; protobuf-net's default model reads and writes
/// their contracts.
/// </summary>
public class MyProtoBuffer
{
	public void Serialize(Stream stream, object obj)
	{
		RuntimeTypeModel.Default.Serialize(stream, obj);
	}
	
	/// <summary>
	/// Fills obj from the stream when it is not null, and returns the object read.
	/// </summary>
	public object Deserialize(Stream stream, object obj, Type type)
	{
		return RuntimeTypeModel.Default.Deserialize(stream, obj, type);
	}
}
