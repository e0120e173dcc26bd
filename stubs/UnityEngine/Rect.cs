// Stand-in for the Unity engine: Rect, RectOffset, Color, Color32, Mathf and Random.
using System;

namespace UnityEngine
{
	public struct Rect
	{
		float m_x, m_y, m_width, m_height;

		public Rect(float x, float y, float width, float height)
		{
			m_x = x;
			m_y = y;
			m_width = width;
			m_height = height;
		}

		public Rect(Rect source)
		{
			this = source;
		}

		public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax)
		{
			return new Rect(xmin, ymin, xmax - xmin, ymax - ymin);
		}

		public float x { get { return m_x; } set { m_x = value; } }
		public float y { get { return m_y; } set { m_y = value; } }
		public float width { get { return m_width; } set { m_width = value; } }
		public float height { get { return m_height; } set { m_height = value; } }

		public float xMin
		{
			get { return m_x; }
			set { float xmax = xMax; m_x = value; m_width = xmax - m_x; }
		}

		/// <summary>
		/// yMin has only a getter in this stub; Unity's Rect also lets it be set, moving the top
		/// edge.
		/// </summary>
		public float yMin
		{
			get { return m_y; }
		}

		public float xMax
		{
			get { return m_x + m_width; }
			set { m_width = value - m_x; }
		}

		public float yMax
		{
			get { return m_y + m_height; }
			set { m_height = value - m_y; }
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public bool Contains(Vector3 point)
		{
			return Contains(new Vector2(point.x, point.y));
		}

		public override string ToString()
		{
			return "(x:" + m_x.ToString("F2") + ", y:" + m_y.ToString("F2") + ", width:" + m_width.ToString("F2") + ", height:" + m_height.ToString("F2") + ")";
		}
	}

	public class RectOffset
	{
		public RectOffset()
		{
		}

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1f)
		{
		}

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

		public static Color operator *(Color c, float d)
		{
			return new Color(c.r * d, c.g * d, c.b * d, c.a * d);
		}

		public static implicit operator Color(Color32 c)
		{
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf
	{
		public const float PI = 3.14159274f;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Min(float a, float b) { return a < b ? a : b; }

		public static float Clamp(float v, float min, float max)
		{
			return v < min ? min : (v > max ? max : v);
		}

		internal static float Clamp01(float v)
		{
			return Clamp(v, 0f, 1f);
		}

		public static float Lerp(float from, float to, float t)
		{
			return from + (to - from) * Clamp01(t);
		}

		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp01(t);
			t = -2f * t * t * t + 3f * t * t;
			return to * t + from * (1f - t);
		}

		public static float PingPong(float t, float length)
		{
			float l2 = length * 2f;
			float r = t - (float)Math.Floor(t / l2) * l2;
			return length - Math.Abs(r - length);
		}
	}

	// A fixed seed, so that runs repeat exactly.
	public static class Random
	{
		static System.Random s_random = new System.Random(0);

		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return s_random.Next(min, max);
		}
	}
}
