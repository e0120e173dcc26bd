/// <summary>
/// Display limits: _N(x) keeps a value within N decimal digits (for example _5 gives at most
/// 99999), on both sides of zero.
/// </summary>
public static class LIMIT
{
	public static int _2(int v)		{ return (int)Clamp(v, 99L); }
	public static int _5(int v)		{ return (int)Clamp(v, 99999L); }
	public static int _6(int v)		{ return (int)Clamp(v, 999999L); }
	public static long _6(long v)	{ return Clamp(v, 999999L); }
	public static long _7(long v)	{ return Clamp(v, 9999999L); }
	public static long _10(long v)	{ return Clamp(v, 9999999999L); }

	private static long Clamp(long v, long max)
	{
		if (v > max)
			return max;
		if (v < -max)
			return -max;
		return v;
	}
}
