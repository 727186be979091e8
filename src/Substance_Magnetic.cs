/// <summary>
/// Magnetic piece: its look (two palette colours) is set by ObjectUIHandle; no behaviour of its own.
/// </summary>
public class Substance_Magnetic : Substance {
}
