/// <summary>
/// The board's area in the match-3 scene; windows place text over the field at its position.
/// </summary>
public class FieldArea : MonoBehaviourAssistant<FieldArea> {
}
