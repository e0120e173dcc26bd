// Stand-in for the Unity engine: Input (mouse state fed by EngineHost; the mouse is also touch finger 0, as a
// phone would report it), Screen and Time.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public float deltaTime { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public enum KeyCode
	{
		LeftControl = 306,
		LeftAlt = 308
	}

	public static class Input
	{
		internal static Vector2 s_mouseGui;
		internal static Vector2 s_mouseGuiBefore;
		internal static bool s_button;
		internal static bool s_buttonDown;
		internal static bool s_buttonUp;
		internal static bool s_anyKey;

		// bottom-left origin, as in Unity
		public static Vector3 mousePosition
		{
			get { return new Vector3(s_mouseGui.x, Screen.height - s_mouseGui.y, 0f); }
		}

		public static bool multiTouchEnabled { get; set; }

		public static Touch[] touches
		{
			get
			{
				if (!s_button && !s_buttonDown && !s_buttonUp)
					return new Touch[0];
				Touch touch = new Touch();
				touch.position = mousePosition;
				touch.deltaPosition = new Vector2(s_mouseGui.x - s_mouseGuiBefore.x, s_mouseGuiBefore.y - s_mouseGui.y);
				touch.deltaTime = Time.deltaTime;
				touch.phase = s_buttonDown ? TouchPhase.Began : s_buttonUp ? TouchPhase.Ended : touch.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
				return new Touch[] { touch };
			}
		}

		public static bool anyKey
		{
			get { return s_anyKey || s_button; }
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_buttonDown;
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && (s_button || s_buttonDown);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_buttonUp;
		}

		public static bool GetKey(KeyCode key)
		{
			return false;
		}
	}

	public static class Screen
	{
		internal static int s_width = 960;
		internal static int s_height = 640;

		public static int width
		{
			get { return s_width; }
		}

		public static int height
		{
			get { return s_height; }
		}

		public static int sleepTimeout { get; set; }
	}

	// A fixed step a frame (1/Application.targetFrameRate, 30 frames a second when unset), so runs repeat exactly.
	public static class Time
	{
		internal static double s_time;
		internal static int s_frameCount;

		public static float deltaTime
		{
			get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); }
		}

		public static float time
		{
			get { return (float)s_time; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)s_time; }
		}

		public static int frameCount
		{
			get { return s_frameCount; }
		}
	}
}
