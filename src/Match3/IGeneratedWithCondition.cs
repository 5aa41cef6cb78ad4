/// <summary>
/// Content with a generation condition, asked through GenerationCondition.
/// </summary>
public interface IGeneratedWithCondition {
	bool GenerationCondition();
}
