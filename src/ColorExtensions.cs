using UnityEngine;

public static class ColorExtensions
{
	/// <summary>
	/// The same colour with only its alpha replaced.
	/// </summary>
	public static Color GetWithAlpha(this Color color, float alpha)
	{
		color.a = alpha;
		return color;
	}
}
