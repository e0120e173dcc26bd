// Stand-in for the Unity engine: the immediate-mode GUI. Controls answer the host's mouse and key
// events inside GUI.matrix, groups, scroll views and windows; every draw is recorded (EngineHost.RecordDraw).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's immediate-mode GUI. Each control takes an id from a counter kept per script
	/// and per window, then tests the current Event against its rect as mapped through GUI.matrix
	/// and the stack of group, scroll-view and window clips. On Repaint, each control hands the
	/// visible part of its rect to EngineHost.RecordDraw. Windows are stored when declared, then
	/// called by BeginEvent for input and by EndEvent for drawing, from back to front.
	/// </summary>
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		MouseDrag = 3,
		KeyDown = 4,
		Repaint = 7,
		Layout = 8,
		Used = 12
	}

	public class Event
	{
		internal EventType m_type;
		internal Vector2 m_mousePosition;
		internal string m_text;
		internal string m_keyName;
		internal static Event s_current;

		public static Event current
		{
			get { return s_current; }
		}

		public EventType type
		{
			get { return m_type; }
		}

		/// <summary>
		/// Use is internal here, so scripts cannot mark an event as used; in Unity, Event.Use is
		/// public.
		/// </summary>
		internal void Use()
		{
			m_type = EventType.Used;
		}
	}

	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4
	}

	public class GUIContent
	{
		internal string m_text;

		public GUIContent(string text)
		{
			m_text = text;
		}
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; }

		internal GUIStyleState Copy()
		{
			return (GUIStyleState)MemberwiseClone();
		}
	}

	public class GUIStyle
	{
		// deterministic text metrics: every character is this wide, every line this high
		internal const float CharWidth = 10f;
		internal const float LineHeight = 20f;
		internal string m_name = "";

		public GUIStyle()
		{
			normal = new GUIStyleState();
			hover = new GUIStyleState();
			active = new GUIStyleState();
			onNormal = new GUIStyleState();
			onHover = new GUIStyleState();
			onActive = new GUIStyleState();
			border = new RectOffset();
			padding = new RectOffset();
			overflow = new RectOffset();
		}

		public GUIStyle(GUIStyle other)
		{
			m_name = other.m_name;
			normal = other.normal.Copy();
			hover = other.hover.Copy();
			active = other.active.Copy();
			onNormal = other.onNormal.Copy();
			onHover = other.onHover.Copy();
			onActive = other.onActive.Copy();
			border = new RectOffset(other.border.left, other.border.right, other.border.top, other.border.bottom);
			padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
			overflow = new RectOffset(other.overflow.left, other.overflow.right, other.overflow.top, other.overflow.bottom);
			font = other.font;
			alignment = other.alignment;
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
			wordWrap = other.wordWrap;
		}

		internal GUIStyle(string name) : this()
		{
			m_name = name;
		}

		public GUIStyleState normal { get; set; }
		public GUIStyleState hover { get; set; }
		public GUIStyleState active { get; set; }
		public GUIStyleState onNormal { get; set; }
		public GUIStyleState onHover { get; set; }
		public GUIStyleState onActive { get; set; }
		public RectOffset border { get; set; }
		public RectOffset padding { get; set; }
		public RectOffset overflow { get; set; }
		public Font font { get; set; }
		public TextAnchor alignment { get; set; }
		public float fixedWidth { get; set; }
		public float fixedHeight { get; set; }
		public bool wordWrap { get; set; }

		/// <summary>
		/// The style's font is ignored here, while Unity measures text with the font, so sizes
		/// differ from Unity's.
		/// </summary>
		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = (content.m_text ?? "").Split('\n');
			int longest = 0;
			foreach (string l in lines)
				longest = Math.Max(longest, l.Length);
			return new Vector2(longest * CharWidth + padding.left + padding.right, lines.Length * LineHeight + padding.top + padding.bottom);
		}

		/// <summary>
		/// Word wrap here splits lines by character count, while Unity breaks at word boundaries.
		/// For example, 25 characters at an inner width of 100 give ceil(250 / 100) = 3 lines.
		/// </summary>
		public float CalcHeight(GUIContent content, float width)
		{
			string[] lines = (content.m_text ?? "").Split('\n');
			int count = 0;
			float inner = width - padding.left - padding.right;
			foreach (string l in lines)
			{
				if (wordWrap && inner > CharWidth)
					count += Math.Max(1, (int)Math.Ceiling(l.Length * CharWidth / inner));
				else
					count++;
			}
			return count * LineHeight + padding.top + padding.bottom;
		}
	}

	public class GUISkin : ScriptableObject
	{
		internal List<GUIStyle> m_customStyles = new List<GUIStyle>();

		public GUISkin()
		{
			box = new GUIStyle("box");
			button = new GUIStyle("button");
			label = new GUIStyle("label");
			textField = new GUIStyle("textfield");
			window = new GUIStyle("window");
			verticalScrollbarThumb = new GUIStyle("verticalscrollbarthumb");
		}

		public Font font { get; set; }
		public GUIStyle box { get; set; }
		public GUIStyle button { get; set; }
		public GUIStyle label { get; set; }
		public GUIStyle textField { get; set; }
		public GUIStyle window { get; set; }
		public GUIStyle verticalScrollbarThumb { get; set; }

		public GUIStyle FindStyle(string styleName)
		{
			foreach (GUIStyle s in new GUIStyle[] { box, button, label, textField, window, verticalScrollbarThumb })
				if (string.Equals(s.m_name, styleName, StringComparison.OrdinalIgnoreCase))
					return s;
			foreach (GUIStyle s in m_customStyles)
				if (string.Equals(s.m_name, styleName, StringComparison.OrdinalIgnoreCase))
					return s;
			return null;
		}

		// a .guiskin file: the names of the skin's custom styles, one a line
		internal static GUISkin FromNames(string[] lines)
		{
			GUISkin skin = new GUISkin();
			foreach (string line in lines)
				if (line.Trim().Length > 0)
					skin.m_customStyles.Add(new GUIStyle(line.Trim()));
			return skin;
		}

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s = FindStyle(styleName);
			if (s == null)
			{
				Debug.Log("Unable to find style '" + styleName + "' in skin '" + name + "'");
				return new GUIStyle();
			}
			return s;
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 p = GUI.Unclip(pivotPoint);
			Matrix4x4 t = Matrix4x4.TRS(p, Quaternion.Euler(0f, 0f, angle), new Vector3(1f, 1f, 1f)) * Matrix4x4.TRS(-p, Quaternion.identity, new Vector3(1f, 1f, 1f));
			GUI.matrix = t * GUI.matrix;
		}

		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Vector3 p = GUI.Unclip(pivotPoint);
			Matrix4x4 t = Matrix4x4.TRS(p, Quaternion.identity, new Vector3(scale.x, scale.y, 1f)) * Matrix4x4.TRS(-p, Quaternion.identity, new Vector3(1f, 1f, 1f));
			GUI.matrix = t * GUI.matrix;
		}
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		// a group, scroll view or window: where its local (0,0) lies before GUI.matrix, and what of the screen it shows
		struct Clip
		{
			public Vector2 offset;
			public Rect screen;
		}

		// a window as GUI.Window left it: drawn after (above) all scripts, given input before them
		class WindowState
		{
			public int id;
			public Rect rect;
			public WindowFunction func;
			public string text;
			public GUIStyle style;
			public Matrix4x4 matrix;
			public GUISkin skin;
			public bool enabled;
			public Color color;
		}

		const float ScrollbarWidth = 16f;

		static Matrix4x4 s_matrix = Matrix4x4.identity;
		static GUISkin s_skin;
		static GUISkin s_defaultSkin;
		static List<Clip> s_clips = new List<Clip>();
		static Dictionary<object, int> s_containers = new Dictionary<object, int>();
		static int s_container;
		static int s_controlId;
		internal static int s_hotControl;
		internal static int s_keyboardControl;
		internal static string s_focusedName = "";
		static string s_nextControlName;
		static bool s_tabToNext;
		internal static int s_depth;
		static List<WindowState> s_windows = new List<WindowState>();
		static List<WindowState> s_newWindows = new List<WindowState>();
		// window ids, the front one first
		static List<int> s_windowOrder = new List<int>();

		public static Matrix4x4 matrix
		{
			get { return s_matrix; }
			set { s_matrix = value; }
		}

		public static GUISkin skin
		{
			get
			{
				if (s_skin == null)
				{
					if (s_defaultSkin == null)
						s_defaultSkin = new GUISkin();
					s_skin = s_defaultSkin;
				}
				return s_skin;
			}
			set { s_skin = value; }
		}

		public static bool enabled { get; set; } = true;
		/// <summary>
		/// The color is stored and passed on to windows, but Record never applies it, while Unity
		/// tints every control drawn with it.
		/// </summary>
		public static Color color { get; set; } = Color.white;

		public static int depth
		{
			get { return s_depth; }
			set { s_depth = value; }
		}

		// The player loop, for each event: BeginEvent, then BeginOnGUI + OnGUI for each script, then EndEvent.
		internal static void BeginEvent(Event e)
		{
			Event.s_current = e;
			s_nextControlName = null;
			s_tabToNext = false;
			s_newWindows = new List<WindowState>();
			if (e.m_type != EventType.Layout && e.m_type != EventType.Repaint)
				DispatchToWindows(e);
		}

		// state that Unity resets for each script's OnGUI; control ids are counted per script and per window
		internal static void BeginOnGUI(object container)
		{
			s_matrix = Matrix4x4.identity;
			s_skin = null;
			enabled = true;
			color = Color.white;
			s_clips.Clear();
			s_clips.Add(new Clip { offset = Vector2.zero, screen = new Rect(0f, 0f, Screen.width, Screen.height) });
			int number;
			if (!s_containers.TryGetValue(container, out number))
			{
				number = s_containers.Count + 1;
				s_containers[container] = number;
			}
			s_container = number;
			s_controlId = 0;
		}

		internal static void EndEvent(Event e)
		{
			s_windows = s_newWindows;
			s_windowOrder.RemoveAll(id => !s_windows.Exists(w => w.id == id));
			if (e.m_type == EventType.Layout || e.m_type == EventType.Repaint)
			{
				List<WindowState> front = Ordered();
				for (int i = front.Count - 1; i >= 0; i--)
					CallWindow(front[i], e);
			}
			Event.s_current = null;
		}

		static List<WindowState> Ordered()
		{
			List<WindowState> list = new List<WindowState>(s_windows);
			list.Sort((p, q) => s_windowOrder.IndexOf(p.id).CompareTo(s_windowOrder.IndexOf(q.id)));
			return list;
		}

		// Input goes to the windows first, the front one first: a mouse press to the window under it (which then
		// takes the press and comes to the front), other events to each window until one uses it.
		static void DispatchToWindows(Event e)
		{
			foreach (WindowState w in Ordered())
			{
				if (e.m_type == EventType.Used)
					return;
				bool press = e.m_type == EventType.MouseDown;
				if (press && !WindowScreenRect(w).Contains(e.m_mousePosition))
					continue;
				CallWindow(w, e);
				if (press)
				{
					if (e.m_type != EventType.Used)
						e.Use();
					BringWindowToFront(w.id);
					return;
				}
			}
		}

		static Rect WindowScreenRect(WindowState w)
		{
			Matrix4x4 saved = s_matrix;
			s_matrix = w.matrix;
			Rect r = ToScreen(w.rect, Vector2.zero);
			s_matrix = saved;
			return r;
		}

		static void CallWindow(WindowState w, Event e)
		{
			Event.s_current = e;
			BeginOnGUI("window " + w.id);
			s_matrix = w.matrix;
			s_skin = w.skin;
			enabled = w.enabled;
			color = w.color;
			s_clips.Add(new Clip { offset = new Vector2(w.rect.x, w.rect.y), screen = Intersect(s_clips[0].screen, WindowScreenRect(w)) });
			Record(Background(w.style), w.text, new Rect(0f, 0f, w.rect.width, w.rect.height));
			try
			{
				w.func(w.id);
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}
		}

		static Clip Top
		{
			get { return s_clips.Count == 0 ? new Clip { offset = Vector2.zero, screen = new Rect(0f, 0f, Screen.width, Screen.height) } : s_clips[s_clips.Count - 1]; }
		}

		internal static Vector3 Unclip(Vector2 p)
		{
			Vector2 o = Top.offset;
			return new Vector3(p.x + o.x, p.y + o.y, 0f);
		}

		static Rect ToScreen(Rect r, Vector2 o)
		{
			float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
			foreach (Vector2 c in new Vector2[] { new Vector2(r.xMin, r.yMin), new Vector2(r.xMax, r.yMin), new Vector2(r.xMin, r.yMax), new Vector2(r.xMax, r.yMax) })
			{
				Vector3 s = s_matrix.MultiplyPoint3x4(new Vector3(c.x + o.x, c.y + o.y, 0f));
				minX = Math.Min(minX, s.x);
				minY = Math.Min(minY, s.y);
				maxX = Math.Max(maxX, s.x);
				maxY = Math.Max(maxY, s.y);
			}
			return Rect.MinMaxRect(minX, minY, maxX, maxY);
		}

		internal static Rect ScreenRect(Rect r)
		{
			return ToScreen(r, Top.offset);
		}

		static Rect Intersect(Rect a, Rect b)
		{
			float xMin = Math.Max(a.xMin, b.xMin), yMin = Math.Max(a.yMin, b.yMin);
			return Rect.MinMaxRect(xMin, yMin, Math.Max(xMin, Math.Min(a.xMax, b.xMax)), Math.Max(yMin, Math.Min(a.yMax, b.yMax)));
		}

		static void PushClip(Rect local, Vector2 scroll)
		{
			Clip outer = Top;
			Clip c = new Clip();
			c.offset = new Vector2(outer.offset.x + local.x - scroll.x, outer.offset.y + local.y - scroll.y);
			c.screen = Intersect(outer.screen, ToScreen(local, outer.offset));
			s_clips.Add(c);
		}

		static Vector2 LocalMouse
		{
			get
			{
				Vector2 m = Event.current.m_mousePosition;
				Vector3 p = s_matrix.inverseAffine.MultiplyPoint3x4(new Vector3(m.x, m.y, 0f));
				return new Vector2(p.x - Top.offset.x, p.y - Top.offset.y);
			}
		}

		// the mouse is over r and r is not clipped away there
		static bool Hit(Rect r)
		{
			return r.Contains(LocalMouse) && Top.screen.Contains(Event.current.m_mousePosition);
		}

		static bool IsRepaint
		{
			get { return Event.current != null && Event.current.m_type == EventType.Repaint; }
		}

		// what a group or scroll view hides is not drawn; the part that shows is recorded
		internal static void Record(Texture texture, string text, Rect r)
		{
			if (!IsRepaint)
				return;
			Rect screen = ScreenRect(r);
			Rect shown = Intersect(screen, Top.screen);
			if (screen.xMax < Top.screen.xMin || screen.xMin > Top.screen.xMax || screen.yMax < Top.screen.yMin || screen.yMin > Top.screen.yMax)
				return;
			if (shown.width * shown.height <= 0f && screen.width * screen.height > 0f)
				return;
			EngineHost.RecordDraw((object)texture == null ? null : texture.name, text, shown);
		}

		static Texture2D Background(GUIStyle style)
		{
			return style == null ? null : style.normal.background;
		}

		static int NextId()
		{
			int id = s_container * 100000 + ++s_controlId;
			if (s_nextControlName != null)
			{
				if (id == s_keyboardControl)
					s_focusedName = s_nextControlName;
				s_nextControlName = null;
			}
			return id;
		}

		// Button logic: pressed inside, released inside.
		static bool Clicked(int id, Rect r)
		{
			Event e = Event.current;
			if (e == null || !enabled)
				return false;
			if (e.m_type == EventType.MouseDown && Hit(r))
			{
				s_hotControl = id;
				s_keyboardControl = 0;
				e.Use();
			}
			else if (e.m_type == EventType.MouseUp && s_hotControl == id)
			{
				s_hotControl = 0;
				e.Use();
				return Hit(r);
			}
			return false;
		}

		public static bool Button(Rect position, string text)
		{
			return Button(position, text, skin.button);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			int id = NextId();
			Record(Background(style), text, position);
			return Clicked(id, position);
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			return Toggle(position, value, text, skin.button);
		}

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			int id = NextId();
			Record(value ? style.onNormal.background : style.normal.background, text, position);
			return Clicked(id, position) ? !value : value;
		}

		public static int Toolbar(Rect position, int selected, string[] texts)
		{
			int result = selected;
			float w = texts.Length == 0 ? 0f : position.width / texts.Length;
			for (int i = 0; i < texts.Length; i++)
				if (Button(new Rect(position.x + i * w, position.y, w, position.height), texts[i]))
					result = i;
			return result;
		}

		// a press on the bar sets the value at that point (there is no dragging)
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			int id = NextId();
			Record(null, null, position);
			Event e = Event.current;
			if (e == null || !enabled)
				return value;
			if (e.m_type == EventType.MouseDown && Hit(position) && position.width > 0f)
			{
				s_hotControl = id;
				e.Use();
				return leftValue + (rightValue - leftValue) * Mathf.Clamp01((LocalMouse.x - position.x) / position.width);
			}
			if (e.m_type == EventType.MouseUp && s_hotControl == id)
			{
				s_hotControl = 0;
				e.Use();
			}
			return value;
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			return EditText(position, text, maxLength, skin.textField, text);
		}

		public static string PasswordField(Rect position, string password, char maskChar, int maxLength)
		{
			return PasswordField(position, password, maskChar, maxLength, skin.textField);
		}

		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style)
		{
			return EditText(position, password, maxLength, style, new string(maskChar, (password ?? "").Length));
		}

		// A press gives the field the keyboard; typed text is added, Backspace takes the last character,
		// Tab hands the keyboard to the next field, Escape takes it away, Return does nothing (one line).
		static string EditText(Rect position, string text, int maxLength, GUIStyle style, string shown)
		{
			string name = s_nextControlName;
			int id = NextId();
			text = text ?? "";
			Record(Background(style), shown, position);
			Event e = Event.current;
			if (e == null || !enabled)
				return text;
			if (s_tabToNext && e.m_type == EventType.Used)
			{
				s_tabToNext = false;
				s_keyboardControl = id;
				s_focusedName = name ?? "";
				return text;
			}
			if (e.m_type == EventType.MouseDown && Hit(position))
			{
				s_keyboardControl = id;
				s_focusedName = name ?? "";
				e.Use();
			}
			else if (e.m_type == EventType.KeyDown && s_keyboardControl == id)
			{
				if (e.m_text != null)
					text += e.m_text;
				else if (e.m_keyName == "Backspace" && text.Length > 0)
					text = text.Substring(0, text.Length - 1);
				else if (e.m_keyName == "Tab")
					s_tabToNext = true;
				else if (e.m_keyName == "Escape")
					s_keyboardControl = 0;
				if (maxLength > 0 && text.Length > maxLength)
					text = text.Substring(0, maxLength);
				e.Use();
			}
			return text;
		}

		public static void SetNextControlName(string name)
		{
			s_nextControlName = name;
		}

		public static string GetNameOfFocusedControl()
		{
			return s_keyboardControl == 0 ? "" : s_focusedName;
		}

		public static void Label(Rect position, string text)
		{
			Label(position, text, skin.label);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record(Background(style), text, position);
		}

		public static void Box(Rect position, string text)
		{
			Box(position, text, skin.box);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Record(Background(style), text, position);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Record(image, null, position);
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			return Window(id, clientRect, func, text, skin.window);
		}

		// the window function runs later: for input before the scripts, for drawing after them
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			WindowState w = new WindowState();
			w.id = id;
			w.rect = clientRect;
			w.func = func;
			w.text = text;
			w.style = style;
			w.matrix = s_matrix;
			w.skin = skin;
			w.enabled = enabled;
			w.color = color;
			s_newWindows.RemoveAll(x => x.id == id);
			s_newWindows.Add(w);
			if (!s_windowOrder.Contains(id))
				s_windowOrder.Insert(0, id);
			return clientRect;
		}

		public static void BringWindowToFront(int windowID)
		{
			if (s_windowOrder.Remove(windowID))
				s_windowOrder.Insert(0, windowID);
		}

		public static void BringWindowToBack(int windowID)
		{
			if (s_windowOrder.Remove(windowID))
				s_windowOrder.Add(windowID);
		}

		public static void FocusWindow(int windowID)
		{
			BringWindowToFront(windowID);
		}

		public static void BeginGroup(Rect position)
		{
			PushClip(position, Vector2.zero);
		}

		public static void EndGroup()
		{
			if (s_clips.Count > 1)
				s_clips.RemoveAt(s_clips.Count - 1);
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			return BeginScrollView(position, scrollPosition, viewRect, false, false);
		}

		// The position is kept within the content; a vertical bar (at the right edge) shows when the content
		// is higher than the view, and a press on it above or below the thumb scrolls a page.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			int id = NextId();
			bool bar = alwaysShowVertical || viewRect.height > position.height;
			Rect view = new Rect(position.x, position.y, bar ? Math.Max(0f, position.width - ScrollbarWidth) : position.width, position.height);
			float maxX = Math.Max(0f, viewRect.width - view.width);
			float maxY = Math.Max(0f, viewRect.height - view.height);
			scrollPosition = new Vector2(Mathf.Clamp(scrollPosition.x, 0f, maxX), Mathf.Clamp(scrollPosition.y, 0f, maxY));
			if (bar)
			{
				Rect track = new Rect(view.xMax, position.y, position.width - view.width, position.height);
				float thumbHeight = viewRect.height > 0f ? Math.Min(1f, view.height / viewRect.height) * track.height : track.height;
				float thumbY = track.y + (maxY > 0f ? scrollPosition.y / maxY * (track.height - thumbHeight) : 0f);
				Record(Background(skin.verticalScrollbarThumb), null, new Rect(track.x, thumbY, track.width, thumbHeight));
				Event e = Event.current;
				if (e != null && enabled && e.m_type == EventType.MouseDown && Hit(track))
				{
					float y = LocalMouse.y;
					if (y < thumbY)
						scrollPosition.y = Math.Max(0f, scrollPosition.y - view.height);
					else if (y > thumbY + thumbHeight)
						scrollPosition.y = Math.Min(maxY, scrollPosition.y + view.height);
					s_hotControl = id;
					e.Use();
				}
			}
			PushClip(view, scrollPosition);
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			EndGroup();
		}
	}

	public static class Graphics
	{
		/// <summary>
		/// sourceRect and the four borders are ignored and the whole texture is recorded at
		/// screenRect, while Unity draws only the source area and keeps the borders unstretched.
		/// </summary>
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder)
		{
			GUI.Record(texture, null, screenRect);
		}
	}
}
