/// <summary>
/// Corner of the shared photo a watermark is drawn in (see Polaroid).
/// </summary>
public enum WatermarkLocation
{
	BottomRight,
	TopRight
}
