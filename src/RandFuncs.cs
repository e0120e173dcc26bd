using System;

/// <summary>
/// The game's seeded random source for the wall, the dice, the seats and the AI's picks: setting
/// Seed fixes every later draw.
/// </summary>
public static class RandFuncs
{
	private static Random m_random = new Random();

	public static int Seed
	{
		set { m_random = new Random(value); }
	}

	// [0, max)
	public static int RndRange(int max)
	{
		return m_random.Next(max);
	}

	// [min, max)
	public static int RndRange(int min, int max)
	{
		return m_random.Next(min, max);
	}

	// [0, 1)
	public static float Rnd()
	{
		return (float)m_random.NextDouble();
	}

	// Fisher-Yates, in place
	public static void Shuffle<T>(T[] a)
	{
		for (int i = a.Length - 1; i > 0; i--)
		{
			int j = RndRange(i + 1);
			T tmp = a[i];
			a[i] = a[j];
			a[j] = tmp;
		}
	}
}
