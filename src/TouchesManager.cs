/// <summary>
/// Manager slot for touch handling; touches are read through Inputs.
/// </summary>
public class TouchesManager : Manager {
}
