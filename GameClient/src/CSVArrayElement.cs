using System.Collections.Generic;

// One row of a CSV table: its values by the column names of the table's first line.
public class CSVArrayElement {

	private Dictionary<string, string> values = new Dictionary<string, string>();

	public CSVArrayElement(string[] ids, string[] fields)
	{
		for (int i = 0; i < ids.Length && i < fields.Length; i++) {
			values[ids[i].Trim()] = fields[i].Trim();
		}
	}

	public string GetWithId(string id)
	{
		return values[id];
	}
}
