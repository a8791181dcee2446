/*
 * Protocol Buffers message carrying one integer id, serialized as field 1.
 */
using ProtoBuf;

namespace FenreTia.GameServerMessages
{
	[ProtoContract]
	public class TerrainChangeMessage
	{
		/// <summary>
		/// Parameterless constructor lets protobuf-net create instances when deserializing.
		/// </summary>
		public TerrainChangeMessage()
		{
		}

		public TerrainChangeMessage(int id)
		{
			this.id = id;
		}

		[ProtoMember(1)]
		public int id { get; set; }
	}
}
