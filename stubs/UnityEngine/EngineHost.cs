// Stand-in for the Unity engine: the part of the engine that the host drives (not a Unity API).
// Scenes and prefabs are built by the host's builders, one Frame() is one step of the player loop, the
// host feeds mouse and key events (the mouse is also finger 0 of Input.touches), and every draw call of
// the last frame is listed in LastFrame.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		public struct DrawItem
		{
			public string Texture;
			public string Text;
			public Rect Rect;
		}

		class Pending
		{
			public Object obj;
			public float when;
		}

		public static string ResourcesFolder;
		static string s_prefsFolder;
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		// set when the app ends itself (the device's exit): the host stops its run after the frame
		public static bool QuitRequested;
		public static List<DrawItem> LastFrame = new List<DrawItem>();

		internal static List<GameObject> s_scene = new List<GameObject>();
		static List<Pending> s_destroy = new List<Pending>();
		static Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		internal static Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
		static List<Event> s_events = new List<Event>();
		static string s_level;
		static AsyncOperation s_levelOp;
		static Dictionary<MonoBehaviour, int> s_guiDepth = new Dictionary<MonoBehaviour, int>();
		// counts the changes to the scene (objects in or out, components added or destroyed, Awake, active flags,
		// parents): what is worked out from them (live scripts, activeInHierarchy, GetComponent) is kept until the next one
		internal static int s_changes;
		static int s_behavioursChanges = -1;
		static List<MonoBehaviour> s_behaviours;
		// those of s_behaviours that have an Update, a LateUpdate, an OnGUI
		static List<MonoBehaviour> s_updates;
		static List<MonoBehaviour> s_lateUpdates;
		static List<MonoBehaviour> s_onGUIs;

		// folder of the PlayerPrefs file: a fresh temporary folder unless the host names one
		public static string PrefsFolder
		{
			get
			{
				if (s_prefsFolder == null)
					s_prefsFolder = Path.Combine(Path.GetTempPath(), "engine-prefs-" + Guid.NewGuid().ToString("N"));
				return s_prefsFolder;
			}
			set { s_prefsFolder = value; }
		}

		public static void RegisterScene(string name, Action build)
		{
			s_scenes[name] = build;
		}

		// a GameObject outside the scene: no lifecycle, not found by Find; Instantiate copies it into the scene
		public static GameObject CreatePrefab(string name)
		{
			GameObject.s_creatingPrefab = true;
			try
			{
				return new GameObject(name);
			}
			finally
			{
				GameObject.s_creatingPrefab = false;
			}
		}

		public static void RegisterPrefab(string resourcesPath, GameObject prefab)
		{
			s_prefabs[resourcesPath] = prefab;
		}

		// gives an Animation component a clip (a shared asset: pass the same clip to every object that plays it)
		public static AnimationClip CreateClip(string name, float length)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			clip.m_length = length;
			return clip;
		}

		public static void AddClip(Animation animation, AnimationClip clip)
		{
			animation.AddClipState(clip, clip.name);
		}

		public static void SetScreen(int width, int height)
		{
			Screen.s_width = width;
			Screen.s_height = height;
		}

		public static void MouseDown(float x, float y)
		{
			AddEvent(EventType.MouseDown, x, y, null, null);
		}

		public static void MouseUp(float x, float y)
		{
			AddEvent(EventType.MouseUp, x, y, null, null);
		}

		// the held pointer moves to x, y
		public static void MouseMove(float x, float y)
		{
			AddEvent(EventType.MouseDrag, x, y, null, null);
		}

		public static void TypeText(string text)
		{
			AddEvent(EventType.KeyDown, Input.s_mouseGui.x, Input.s_mouseGui.y, text, null);
		}

		public static void Key(string keyName)
		{
			AddEvent(EventType.KeyDown, Input.s_mouseGui.x, Input.s_mouseGui.y, null, keyName);
		}

		static void AddEvent(EventType type, float x, float y, string text, string keyName)
		{
			Event e = new Event();
			e.m_type = type;
			e.m_mousePosition = new Vector2(x, y);
			e.m_text = text;
			e.m_keyName = keyName;
			s_events.Add(e);
		}

		public static void RecordDraw(string texture, string text, Rect screenRect)
		{
			DrawItem item = new DrawItem();
			item.Texture = texture;
			item.Text = text;
			item.Rect = screenRect;
			LastFrame.Add(item);
		}

		// OnApplicationQuit to every script, then the prefs are written
		public static void Quit()
		{
			foreach (MonoBehaviour b in Behaviours())
				b.CallMessage("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		internal static void AddToScene(GameObject go)
		{
			s_scene.Add(go);
			s_changes++;
		}

		internal static void RemoveFromScene(GameObject go)
		{
			s_scene.Remove(go);
			s_changes++;
		}

		internal static GameObject[] SceneObjects()
		{
			return s_scene.ToArray();
		}

		internal static void ScheduleDestroy(Object obj, float when)
		{
			Pending p = new Pending();
			p.obj = obj;
			p.when = when;
			s_destroy.Add(p);
		}

		internal static void RequestLevel(string name, AsyncOperation op = null)
		{
			if (!s_scenes.ContainsKey(name))
			{
				Debug.Log("Level '" + name + "' couldn't be loaded: no builder registered");
				return;
			}
			s_level = name;
			s_levelOp = op;
		}

		// the live scripts, in scene order; the list is not changed once made (a change makes a new one)
		static List<MonoBehaviour> Behaviours()
		{
			if (s_behavioursChanges == s_changes)
				return s_behaviours;
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_scene)
			{
				if (go.m_destroyed || !go.activeInHierarchy)
					continue;
				foreach (Component c in go.m_components)
				{
					MonoBehaviour b = c as MonoBehaviour;
					if ((object)b != null && !b.m_destroyed && b.m_awoken)
						list.Add(b);
				}
			}
			s_behaviours = list;
			s_updates = new List<MonoBehaviour>();
			s_lateUpdates = new List<MonoBehaviour>();
			s_onGUIs = new List<MonoBehaviour>();
			foreach (MonoBehaviour b in list)
			{
				if (b.loop.m_update != null)
					s_updates.Add(b);
				if (b.loop.m_lateUpdate != null)
					s_lateUpdates.Add(b);
				if (b.loop.m_onGUI != null)
					s_onGUIs.Add(b);
			}
			s_behavioursChanges = s_changes;
			return list;
		}

		static List<MonoBehaviour> Updates()
		{
			Behaviours();
			return s_updates;
		}

		static List<MonoBehaviour> LateUpdates()
		{
			Behaviours();
			return s_lateUpdates;
		}

		static List<MonoBehaviour> OnGUIs()
		{
			Behaviours();
			return s_onGUIs;
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.m_destroyed && b.m_enabled && b.m_gameObject.inScene && b.m_gameObject.activeInHierarchy;
		}

		// one step of the player loop
		public static void Frame()
		{
			Time.s_frameCount++;
			if (Time.s_frameCount > 1)
				Time.s_time += Time.deltaTime;

			Event[] events = s_events.ToArray();
			s_events.Clear();
			Input.s_buttonDown = Input.s_buttonUp = Input.s_anyKey = false;
			Input.s_mouseGuiBefore = Input.s_mouseGui;
			foreach (Event e in events)
			{
				Input.s_mouseGui = e.m_mousePosition;
				if (e.m_type == EventType.MouseDown)
				{
					Input.s_buttonDown = true;
					Input.s_button = true;
				}
				else if (e.m_type == EventType.MouseUp)
				{
					Input.s_buttonUp = true;
					Input.s_button = false;
				}
				else if (e.m_type != EventType.MouseDrag)
					Input.s_anyKey = true;
			}

			// Start of the scripts that have not had it; a script that a Start creates has its own in the same pass
			bool started = true;
			while (started)
			{
				started = false;
				foreach (MonoBehaviour b in Behaviours())
				{
					if (!b.m_started && Runs(b))
					{
						b.m_started = true;
						started = true;
						b.CallMessage(b.loop.m_start);
					}
				}
			}
			foreach (MonoBehaviour b in Updates())
				if (b.m_started && Runs(b))
					b.CallMessage(b.loop.m_update);
			StepCoroutines();
			foreach (GameObject go in SceneObjects())
			{
				if (go.m_destroyed || !go.activeInHierarchy)
					continue;
				Animation a = go.FindAnimation();
				if ((object)a != null && a.m_enabled)
					a.Advance(Time.deltaTime);
			}
			foreach (MonoBehaviour b in LateUpdates())
				if (b.m_started && Runs(b))
					b.CallMessage(b.loop.m_lateUpdate);

			// as in Unity, a Layout event comes before each input event and before the Repaint
			List<Event> guiEvents = new List<Event>();
			foreach (Event e in events)
			{
				guiEvents.Add(NewEvent(EventType.Layout, e.m_mousePosition));
				guiEvents.Add(e);
			}
			guiEvents.Add(NewEvent(EventType.Layout, Input.s_mouseGui));
			guiEvents.Add(NewEvent(EventType.Repaint, Input.s_mouseGui));
			foreach (Event e in guiEvents)
			{
				if (e.m_type == EventType.Repaint)
					LastFrame = new List<DrawItem>();
				RunOnGUI(e);
			}

			EndOfFrame();
		}

		// input goes to the top script first (lowest GUI.depth), drawing starts at the bottom
		static void RunOnGUI(Event e)
		{
			List<MonoBehaviour> ordered = new List<MonoBehaviour>();
			foreach (MonoBehaviour b in OnGUIs())
				if (b.m_started && Runs(b))
					ordered.Add(b);
			// by depth, keeping the list's order among equal depths
			for (int i = 1; i < ordered.Count; i++)
			{
				MonoBehaviour b = ordered[i];
				int d = Depth(b);
				int j = i - 1;
				for (; j >= 0 && Depth(ordered[j]) > d; j--)
					ordered[j + 1] = ordered[j];
				ordered[j + 1] = b;
			}
			if (e.m_type == EventType.Repaint)
				ordered.Reverse();
			GUI.BeginEvent(e);
			foreach (MonoBehaviour b in ordered)
			{
				if (!Runs(b))
					continue;
				Event.s_current = e;
				GUI.BeginOnGUI(b);
				GUI.s_depth = Depth(b);
				b.CallMessage(b.loop.m_onGUI);
				s_guiDepth[b] = GUI.s_depth;
			}
			GUI.EndEvent(e);
		}

		static Event NewEvent(EventType type, Vector2 mouse)
		{
			Event e = new Event();
			e.m_type = type;
			e.m_mousePosition = mouse;
			return e;
		}

		static int Depth(MonoBehaviour b)
		{
			int d;
			return s_guiDepth.TryGetValue(b, out d) ? d : 0;
		}

		static void StepCoroutines()
		{
			foreach (GameObject go in SceneObjects())
			{
				if (go.m_coroutineCount == 0)
					continue;
				foreach (Component c in go.m_components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if ((object)b == null)
						continue;
					foreach (Coroutine co in b.m_coroutines.ToArray())
					{
						if (b.m_destroyed || !go.activeInHierarchy)
							Coroutines.Stop(co);
						else if (Coroutines.Ready(co))
							Coroutines.Step(co);
					}
				}
			}
		}

		static void EndOfFrame()
		{
			foreach (Pending p in s_destroy.ToArray())
			{
				if (p.when <= Time.time + Coroutines.Epsilon)
				{
					s_destroy.Remove(p);
					DestroyNow(p.obj);
				}
			}
			if (s_level != null)
			{
				string level = s_level;
				AsyncOperation op = s_levelOp;
				s_level = null;
				s_levelOp = null;
				foreach (GameObject go in SceneObjects())
					if ((object)go.m_transform.m_parent == null && !go.m_keepOnLoad)
						DestroyNow(go);
				s_scenes[level]();
				if (op != null)
					op.m_done = true;
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed)
				return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if ((object)go != null)
			{
				if ((object)go.m_transform.m_parent != null)
					go.m_transform.m_parent.m_children.Remove(go.m_transform);
				DestroyTree(go);
			}
			else if ((object)c != null)
			{
				if (c is Transform)
					return;
				c.m_gameObject.m_components.Remove(c);
				DestroyComponent(c);
			}
			else
				obj.m_destroyed = true;
			s_changes++;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.m_transform.m_children.ToArray())
				DestroyTree(child.m_gameObject);
			foreach (Component c in go.m_components)
				DestroyComponent(c);
			go.m_destroyed = true;
			s_scene.Remove(go);
			s_changes++;
		}

		static void DestroyComponent(Component c)
		{
			c.m_destroyed = true;
			s_changes++;
			MonoBehaviour b = c as MonoBehaviour;
			if ((object)b != null)
			{
				foreach (Coroutine co in b.m_coroutines.ToArray())
					Coroutines.Stop(co);
				s_guiDepth.Remove(b);
			}
		}
	}
}
