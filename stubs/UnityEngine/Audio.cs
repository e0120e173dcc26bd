// Stand-in for the Unity engine: audio. No sound is made.
using System.IO;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		internal float m_length;

		public float length
		{
			get { return m_length; }
		}

		// length of a WAV from its header; other formats count as one second
		internal static float FileLength(string file)
		{
			byte[] d = File.ReadAllBytes(file);
			if (d.Length >= 44 && d[0] == 'R' && d[1] == 'I' && d[2] == 'F' && d[3] == 'F')
			{
				int byteRate = d[28] | (d[29] << 8) | (d[30] << 16) | (d[31] << 24);
				int i = 12;
				while (i + 8 <= d.Length)
				{
					int size = d[i + 4] | (d[i + 5] << 8) | (d[i + 6] << 16) | (d[i + 7] << 24);
					if (d[i] == 'd' && d[i + 1] == 'a' && d[i + 2] == 't' && d[i + 3] == 'a')
						return byteRate > 0 ? (float)size / byteRate : 0f;
					i += 8 + size;
				}
			}
			return 1f;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public int priority { get; set; } = 128;

		/// <summary>
		/// Play, its delayed form and Stop do nothing here; in Unity they start and stop the clip's
		/// playback.
		/// </summary>
		public void Play()
		{
		}

		public void Play(ulong delay)
		{
		}

		public void Stop()
		{
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
