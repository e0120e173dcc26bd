// Stand-in for the Unity engine: GameObject with its components, active flags, Find, tags and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's GameObject: a component list that starts with its Transform, an active flag
	/// checked up the parent chain, and RunAwake called on components once the object is active in
	/// the scene. The cached answers of activeInHierarchy, GetComponent and FindAnimation are only
	/// valid while EngineHost.s_changes is unchanged, so each change to flags, components or the
	/// tree must increment that counter. Messages finds message methods by reflection and calls
	/// them.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_keepOnLoad;
		internal bool m_isPrefab;
		internal static bool s_creatingPrefab;
		string m_tag = "Untagged";
		int m_layer;
		// activeInHierarchy as of EngineHost.s_changes == m_activeChanges
		bool m_active;
		int m_activeChanges = -1;
		// the last GetComponent answer, as of EngineHost.s_changes == m_lastChanges
		Type m_lastType;
		Component m_lastComponent;
		int m_lastChanges = -1;
		// FindAnimation's answer, as of EngineHost.s_changes == m_animationChanges
		Animation m_animation;
		int m_animationChanges = -1;
		// the coroutines that the scripts of this object run
		internal int m_coroutineCount;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			m_isPrefab = s_creatingPrefab;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (!m_isPrefab)
				EngineHost.AddToScene(this);
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Renderer renderer
		{
			get { return (Renderer)GetComponent(typeof(Renderer)); }
		}

		public Animation animation
		{
			get { return (Animation)GetComponent(typeof(Animation)); }
		}

		public AudioSource audio
		{
			get { return (AudioSource)GetComponent(typeof(AudioSource)); }
		}

		public string tag
		{
			get { return m_tag; }
			// Any string is stored here, while Unity throws when the tag is not defined in the
			// project's tag list.
			set { m_tag = value; }
		}

		public int layer
		{
			get { return m_layer; }
			// Any int is stored here, while Unity accepts only layers 0 to 31 and logs an error
			// otherwise.
			set { m_layer = value; }
		}

		internal bool activeInHierarchy
		{
			get
			{
				if (m_activeChanges != EngineHost.s_changes)
				{
					m_active = true;
					for (Transform t = m_transform; (object)t != null; t = t.m_parent)
					{
						if (!t.m_gameObject.m_activeSelf)
						{
							m_active = false;
							break;
						}
					}
					m_activeChanges = EngineHost.s_changes;
				}
				return m_active;
			}
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			m_activeSelf = value;
			EngineHost.s_changes++;
			if (value)
				RunPendingAwake();
			else
				StopInactiveCoroutines();
		}

		public void SetActiveRecursively(bool state)
		{
			SetFlagTree(this, state);
			if (state)
				RunPendingAwake();
			else
				StopInactiveCoroutines();
		}

		// a deactivated object's coroutines end at once, as in Unity (a disabled script keeps them)
		void StopInactiveCoroutines()
		{
			if (activeInHierarchy)
				return;
			foreach (Component c in m_components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if ((object)b != null)
					b.StopAllCoroutines();
			}
			foreach (Transform child in m_transform.m_children.ToArray())
				child.m_gameObject.StopInactiveCoroutines();
		}

		static void SetFlagTree(GameObject go, bool state)
		{
			go.m_activeSelf = state;
			EngineHost.s_changes++;
			foreach (Transform child in go.m_transform.m_children)
				SetFlagTree(child.m_gameObject, state);
		}

		internal bool inScene
		{
			get { return !m_isPrefab && !m_destroyed; }
		}

		// Awake of the components of active objects that have not had it yet (after activation, entering the scene).
		internal void RunPendingAwake()
		{
			if (!inScene || !activeInHierarchy)
				return;
			foreach (Component c in m_components.ToArray())
				c.RunAwake();
			foreach (Transform child in m_transform.m_children.ToArray())
				child.m_gameObject.RunPendingAwake();
		}

		internal void EnterScene()
		{
			SetPrefabTree(this, false);
			RunPendingAwake();
		}

		internal static void SetPrefabTree(GameObject go, bool prefab)
		{
			if (go.m_isPrefab != prefab)
			{
				go.m_isPrefab = prefab;
				if (prefab)
					EngineHost.RemoveFromScene(go);
				else
					EngineHost.AddToScene(go);
			}
			foreach (Transform child in go.m_transform.m_children)
				SetPrefabTree(child.m_gameObject, prefab);
		}

		// Instantiate: copies this tree (components created, fields copied afterwards by the caller).
		internal static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			s_creatingPrefab = true;
			GameObject copy;
			try
			{
				copy = new GameObject(src.name);
			}
			finally
			{
				s_creatingPrefab = false;
			}
			copy.m_activeSelf = src.m_activeSelf;
			copy.m_tag = src.m_tag;
			copy.m_layer = src.m_layer;
			map[src] = copy;
			map[src.m_transform] = copy.m_transform;
			copy.m_transform.m_localPosition = src.m_transform.m_localPosition;
			copy.m_transform.m_localRotation = src.m_transform.m_localRotation;
			copy.m_transform.m_localScale = src.m_transform.m_localScale;
			if ((object)parent != null)
			{
				copy.m_transform.m_parent = parent;
				parent.m_children.Add(copy.m_transform);
			}
			foreach (Component c in src.m_components)
			{
				if (c is Transform || !IsAlive(c))
					continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.m_gameObject = copy;
				copy.m_components.Add(nc);
				map[c] = nc;
			}
			EngineHost.s_changes++;
			foreach (Transform child in src.m_transform.m_children)
				CloneTree(child.m_gameObject, copy.m_transform, map);
			return copy;
		}

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_gameObject = this;
			m_components.Add(c);
			EngineHost.s_changes++;
			if (inScene && activeInHierarchy)
				c.RunAwake();
			return c;
		}

		public Component AddComponent(string className)
		{
			Type type = FindType(className);
			if (type == null)
				throw new ArgumentException("AddComponent: no component class named " + className);
			return AddComponent(type);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal static Type FindType(string className)
		{
			Type t = typeof(GameObject).Assembly.GetType("UnityEngine." + className);
			if (t != null)
				return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				t = a.GetType(className);
				if (t != null && typeof(Component).IsAssignableFrom(t))
					return t;
			}
			return null;
		}

		public Component GetComponent(Type type)
		{
			if (m_lastChanges == EngineHost.s_changes && (object)m_lastType == type)
				return m_lastComponent;
			Component found = null;
			for (int i = 0; i < m_components.Count && (object)found == null; i++)
			{
				Component c = m_components[i];
				if (!c.m_destroyed && type.IsInstanceOfType(c))
					found = c;
			}
			m_lastType = type;
			m_lastComponent = found;
			m_lastChanges = EngineHost.s_changes;
			return found;
		}

		// GetComponent(typeof(Animation)) for the player loop
		internal Animation FindAnimation()
		{
			if (m_animationChanges != EngineHost.s_changes)
			{
				m_animation = null;
				foreach (Component c in m_components)
				{
					Animation a = c as Animation;
					if ((object)a != null && !a.m_destroyed)
					{
						m_animation = a;
						break;
					}
				}
				m_animationChanges = EngineHost.s_changes;
			}
			return m_animation;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy)
				return null;
			Component c = GetComponent(type);
			if ((object)c != null)
				return c;
			foreach (Transform child in m_transform.m_children)
			{
				c = child.m_gameObject.GetComponentInChildren(type);
				if ((object)c != null)
					return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> list = new List<T>();
			CollectInChildren(list);
			return list.ToArray();
		}

		void CollectInChildren<T>(List<T> list) where T : Component
		{
			if (!activeInHierarchy)
				return;
			foreach (Component c in m_components)
				if (IsAlive(c) && c is T)
					list.Add((T)c);
			foreach (Transform child in m_transform.m_children)
				child.m_gameObject.CollectInChildren(list);
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in EngineHost.s_scene)
			{
				if (!go.activeInHierarchy || go.name != path[path.Length - 1])
					continue;
				Transform t = go.m_transform;
				bool match = true;
				for (int i = path.Length - 2; i >= 0 && match; i--)
				{
					t = t.m_parent;
					match = (object)t != null && t.m_gameObject.name == path[i];
				}
				if (match && name.StartsWith("/") && (object)t.m_parent != null)
					match = false;
				if (match)
					return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in EngineHost.s_scene)
				if (go.activeInHierarchy && go.m_tag == tag)
					return go;
			return null;
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy)
				return;
			// A missing receiver is logged with Debug.Log here, while Unity reports it as an
			// error; BroadcastMessage below does the same.
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!activeInHierarchy)
				return;
			if (!BroadcastTree(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
				Debug.Log("BroadcastMessage " + methodName + " has no receiver!");
		}

		bool BroadcastTree(string methodName, object parameter)
		{
			if (!activeInHierarchy)
				return false;
			bool found = Deliver(methodName, parameter);
			foreach (Transform child in m_transform.m_children.ToArray())
				found |= child.m_gameObject.BroadcastTree(methodName, parameter);
			return found;
		}

		bool Deliver(string methodName, object value)
		{
			bool found = false;
			foreach (Component c in m_components.ToArray())
			{
				if (!IsAlive(c))
					continue;
				MethodInfo m = Messages.Find(c.GetType(), methodName);
				if (m == null)
					continue;
				found = true;
				Messages.Invoke(c, m, value);
			}
			return found;
		}
	}

	// Lookup of message methods (any accessibility, walking the base classes; the most derived wins).
	internal static class Messages
	{
		// the messages that the player loop sends to every script each frame, looked up once a type
		internal sealed class Loop
		{
			internal MethodInfo m_start;
			internal MethodInfo m_update;
			internal MethodInfo m_lateUpdate;
			internal MethodInfo m_onGUI;
		}

		static Dictionary<(Type, string), MethodInfo> s_cache = new Dictionary<(Type, string), MethodInfo>();
		static Dictionary<Type, Loop> s_loops = new Dictionary<Type, Loop>();

		internal static Loop FindLoop(Type type)
		{
			Loop loop;
			if (!s_loops.TryGetValue(type, out loop))
			{
				loop = new Loop();
				loop.m_start = Find(type, "Start");
				loop.m_update = Find(type, "Update");
				loop.m_lateUpdate = Find(type, "LateUpdate");
				loop.m_onGUI = Find(type, "OnGUI");
				s_loops[type] = loop;
			}
			return loop;
		}

		internal static MethodInfo Find(Type type, string name)
		{
			MethodInfo found;
			if (s_cache.TryGetValue((type, name), out found))
				return found;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
				if (found != null)
					break;
			}
			s_cache[(type, name)] = found;
			return found;
		}

		internal static object Invoke(object target, MethodInfo m, object value)
		{
			try
			{
				if (m.GetParameters().Length == 0)
					return m.Invoke(target, null);
				return m.Invoke(target, new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				// as in Unity, an exception in a message is logged and the caller goes on
				Debug.LogException(e.InnerException);
				return null;
			}
		}
	}
}
