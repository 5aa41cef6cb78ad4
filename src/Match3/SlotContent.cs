using System.Collections.Generic;

/// <summary>
/// A piece placed by the level: its prefab name, its layer and the parameters its Deserialize read.
/// </summary>
public class SlotContent {
	public enum Type {
		Chip,
		Block,
		Modifier
	}

	public string name;
	public Type type;
	Dictionary<string, Parameter> parameters = new Dictionary<string, Parameter>();

	public Parameter this[string key] {
		get {
			if (!parameters.ContainsKey(key)) parameters[key] = new Parameter();
			return parameters[key];
		}
	}
}
