/*
 * Sends a single name string as protobuf field 1.
 */
using ProtoBuf;

[ProtoContract]
public class EnterNameAction {
	private string _name;

	public EnterNameAction() { }

	public EnterNameAction(string name) {
		this.name = name;
	}

	[ProtoMember(1)]
	public string name {
		get { return _name; }
		set { _name = value; }
	}
}
