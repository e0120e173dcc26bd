// Stand-in for the Unity engine: audio. A source plays its clip for the clip's length; no sound is made.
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
			try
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
			}
			catch (IOException)
			{
			}
			return 1f;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		internal float m_playTime = -1f;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public int priority { get; set; } = 128;

		internal bool isPlaying
		{
			get
			{
				if (m_playTime < 0f || (object)clip == null)
					return false;
				return loop || Time.time < m_playTime + clip.length;
			}
		}

		public void Play()
		{
			m_playTime = Time.time;
		}

		public void Play(ulong delay)
		{
			m_playTime = Time.time + delay / 44100f;
		}

		public void Stop()
		{
			m_playTime = -1f;
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
