/// <summary>
/// The buttons a PromtOverlay shows with its message: none (a wait), ok, ok and cancel, or all
/// three.
/// </summary>
public enum PromptType
{
    None,
    Single,
    Dual,
    Triple
}
