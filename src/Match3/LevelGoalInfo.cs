using System.Collections.Generic;

/// <summary>
/// A goal of the level: the goal prefab's name and the parameters its Deserialize read.
/// </summary>
public class LevelGoalInfo {
	public string name;
	Dictionary<string, Parameter> parameters = new Dictionary<string, Parameter>();

	public Parameter this[string key] {
		get {
			if (!parameters.ContainsKey(key)) parameters[key] = new Parameter();
			return parameters[key];
		}
	}
}
