// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour with coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken;

		public GameObject gameObject
		{
			get { return m_gameObject; }
		}

		public Transform transform
		{
			get { return m_gameObject.m_transform; }
		}

		public override string name
		{
			get { return m_gameObject.name; }
			set { m_gameObject.name = value; }
		}

		public Renderer renderer
		{
			get { return (Renderer)m_gameObject.GetComponent(typeof(Renderer)); }
		}

		public Animation animation
		{
			get { return (Animation)m_gameObject.GetComponent(typeof(Animation)); }
		}

		public AudioSource audio
		{
			get { return (AudioSource)m_gameObject.GetComponent(typeof(AudioSource)); }
		}

		public Component GetComponent(Type type)
		{
			return m_gameObject.GetComponent(type);
		}

		public void SendMessage(string methodName)
		{
			m_gameObject.SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			m_gameObject.SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName)
		{
			m_gameObject.BroadcastMessage(methodName);
		}

		internal void RunAwake()
		{
			if (m_awoken || !IsAlive(this))
				return;
			m_awoken = true;
			EngineHost.s_changes++;
			if (this is MonoBehaviour)
				((MonoBehaviour)this).CallMessage("Awake");
		}

		// Instantiate: copy the serialized state of `from` (for scripts: the public fields of the types Unity
		// serializes), re-pointing references that lead into the copied tree. Other fields keep their initial value.
		internal virtual void CopyFieldsFrom(Component from, Dictionary<Object, Object> map)
		{
			for (Type t = GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Component).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly)
						continue;
					if (engineType)
						f.SetValue(this, f.GetValue(from));
					else if (Serialized(f))
						f.SetValue(this, CopyValue(f.GetValue(from), map));
				}
			}
			Behaviour b = this as Behaviour;
			if ((object)b != null)
				b.m_enabled = ((Behaviour)from).m_enabled;
		}

		static bool Serialized(FieldInfo f)
		{
			// Only public fields count here; Unity also serializes private fields marked
			// SerializeField, and such fields stay at their initial value in a copy made here.
			return f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false) && SerializedType(f.FieldType, true);
		}

		static bool SerializedType(Type t, bool allowList)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly)
				return true;
			if (allowList && t.IsArray && t.GetArrayRank() == 1)
				return SerializedType(t.GetElementType(), false);
			if (allowList && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return SerializedType(t.GetGenericArguments()[0], false);
			return !t.IsAbstract && !t.IsGenericType && !t.IsArray && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null)
				return null;
			Object o = value as Object;
			if ((object)o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType && t.Assembly == typeof(Object).Assembly)
				return value;
			Array a = value as Array;
			if (a != null)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			// a [Serializable] class or struct: its serialized fields, copied in turn
			object obj = t.IsValueType ? value : Activator.CreateInstance(t, true);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (!f.IsInitOnly && Serialized(f))
					f.SetValue(obj, CopyValue(f.GetValue(value), map));
			return obj;
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			// Only the flag changes here; in Unity, changing enabled also calls the script's
			// OnEnable or OnDisable.
			set { m_enabled = value; }
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator m_routine;
		internal string m_methodName;
		internal MonoBehaviour m_owner;
		internal bool m_done;
		internal float m_waitUntil;
		internal object m_waitFor;
		internal int m_frame;

		internal Coroutine()
		{
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done = true;

		/// <summary>
		/// isDone is internal here, so game code cannot read it; Unity's AsyncOperation exposes
		/// isDone publicly.
		/// </summary>
		internal bool isDone
		{
			get { return m_done; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> m_coroutines = new List<Coroutine>();
		internal bool m_started;
		Messages.Loop m_loop;

		internal Messages.Loop loop
		{
			get
			{
				if (m_loop == null)
					m_loop = Messages.FindLoop(GetType());
				return m_loop;
			}
		}

		internal bool CallMessage(string name)
		{
			return CallMessage(Messages.Find(GetType(), name));
		}

		internal bool CallMessage(MethodInfo m)
		{
			if (m == null || m.GetParameters().Length != 0)
				return false;
			object result = Messages.Invoke(this, m, null);
			IEnumerator routine = result as IEnumerator;
			if (routine != null)
				StartCoroutine(routine);
			return true;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName);
			if (m == null)
			{
				Debug.Log("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = Messages.Invoke(this, m, value) as IEnumerator;
			if (routine == null)
				return null;
			return StartCoroutine(routine, methodName);
		}

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_routine = routine;
			co.m_methodName = methodName;
			co.m_owner = this;
			m_coroutines.Add(co);
			m_gameObject.m_coroutineCount++;
			// the body runs at once up to its first yield, as in Unity
			Coroutines.Step(co);
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in m_coroutines.ToArray())
				if (co.m_methodName == methodName)
					Coroutines.Stop(co);
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in m_coroutines.ToArray())
				Coroutines.Stop(co);
		}
	}

	// Advancing coroutines: yield null / 0 = next frame, WaitForSeconds, a nested Coroutine, WWW, AsyncOperation.
	// A coroutine resumes at most once a frame, and never in the frame in which it last yielded.
	internal static class Coroutines
	{
		// a wait of 0.1 s at 30 frames a second ends after 3 frames, not 4 through float rounding
		internal const float Epsilon = 1e-4f;

		internal static void Stop(Coroutine co)
		{
			co.m_done = true;
			if (co.m_owner.m_coroutines.Remove(co))
				co.m_owner.m_gameObject.m_coroutineCount--;
		}

		internal static bool Ready(Coroutine co)
		{
			if (co.m_frame >= Time.frameCount || co.m_waitUntil > Time.time + Epsilon)
				return false;
			object w = co.m_waitFor;
			if (w is Coroutine)
				return ((Coroutine)w).m_done;
			if (w is WWW)
				return ((WWW)w).isDone;
			if (w is AsyncOperation)
				return ((AsyncOperation)w).isDone;
			return true;
		}

		internal static void Step(Coroutine co)
		{
			if (co.m_done)
				return;
			bool more;
			try
			{
				more = co.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				Stop(co);
				return;
			}
			object y = co.m_routine.Current;
			co.m_frame = Time.frameCount;
			co.m_waitFor = y;
			co.m_waitUntil = 0f;
			if (y is WaitForSeconds)
				co.m_waitUntil = Time.time + ((WaitForSeconds)y).m_seconds;
		}
	}
}
