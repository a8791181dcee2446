/*
 * Lists generated destroyable objects as four parallel int arrays: ids, x, y and type. The arrays
 * are tags 1 to 4, and there is only a parameterless constructor.
 */
using ProtoBuf;

[ProtoContract]
public class GeneratedDestroyablesMessage {
	private int[] _ids;
	private int[] _x;
	private int[] _y;
	private int[] _type;
	
	public GeneratedDestroyablesMessage() { }
	
	/// <summary>
	/// All four arrays are set separately, and nothing here checks that their lengths match.
	/// </summary>
	[ProtoMember(1)]
	public int[] ids {
		get { return _ids; }
		set { _ids = value; }
	}

	[ProtoMember(2)]
	public int[] x {
		get { return _x; }
		set { _x = value; }
	}

	[ProtoMember(3)]
	public int[] y {
		get { return _y; }
		set { _y = value; }
	}

	[ProtoMember(4)]
	public int[] type {
		get { return _type; }
		set { _type = value; }
	}
}
