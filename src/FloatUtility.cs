/// <summary>
/// Small float helpers for placing markers on sliders.
/// </summary>
public static class FloatUtility
{
	/// <summary>
	/// Maps a value from the range [oldMin, oldMax] onto [newMin, newMax], keeping its relative
	/// position. A value outside the old range lands outside the new one.
	/// </summary>
	public static float ConvertFloatBetweenRanges(float value, float oldMin, float oldMax, float newMin, float newMax)
	{
		float oldRange = oldMax - oldMin;
		if (oldRange == 0f)
		{
			return newMin;
		}
		return newMin + (value - oldMin) * (newMax - newMin) / oldRange;
	}
}
