using System;

/// <summary>
/// The one random source of the game. Setting Seed fixes every later draw: the wall, the dice,
/// the seats and the AI's picks.
/// </summary>
public static class RandFuncs
{
	private static CRandom m_random = new CRandom(Environment.TickCount);

	public static int Seed
	{
		set { m_random.Seed(value); }
	}

	// [0, max)
	public static int RndRange(int max)
	{
		return m_random.Range(0, max);
	}

	// [min, max)
	public static int RndRange(int min, int max)
	{
		return m_random.Range(min, max);
	}

	// [0, 1)
	public static float Rnd()
	{
		return m_random.Value();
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
