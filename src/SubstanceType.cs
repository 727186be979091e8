/// <summary>
/// Substance of a piece; its suffix in the piece name (group_index_size_substance) is mapped in
/// SubstanceManager.suffixToSubstance.
/// </summary>
public enum SubstanceType
{
	Wood,
	Fire,
	Magnetic,
	Glass
}
