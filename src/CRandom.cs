/// <summary>
/// The project's own seeded generator (SplitMix64): its sequence depends only on the seed, the same
/// on every platform and runtime.
/// </summary>
public class CRandom
{
	private ulong m_state;

	public CRandom(int seed)
	{
		Seed(seed);
	}

	public void Seed(int seed)
	{
		m_state = (ulong)(uint)seed;
	}

	public ulong Next()
	{
		ulong z = (m_state += 0x9E3779B97F4A7C15UL);
		z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
		z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
		return z ^ (z >> 31);
	}

	// [min, max); min when the range is empty
	public int Range(int min, int max)
	{
		if (max <= min)
			return min;
		return (int)(min + (long)(Next() % (ulong)((long)max - min)));
	}

	// [0, 1)
	public float Value()
	{
		return (Next() >> 40) * (1.0f / (1 << 24));
	}
}
