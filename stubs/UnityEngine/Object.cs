// Stand-in for the Unity engine: the base object with instance ids, destroyed-equals-null,
// deferred Destroy, DontDestroyOnLoad and Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId = 0;
		internal int m_instanceId;
		internal bool m_destroyed;
		string m_name = "";

		public Object()
		{
			m_instanceId = --s_nextId;
		}

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		internal static bool IsAlive(Object o)
		{
			return (object)o != null && !o.m_destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null;
			bool bNull = (object)b == null;
			if (aNull && bNull)
				return true;
			if (bNull)
				return a.m_destroyed;
			if (aNull)
				return b.m_destroyed;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return IsAlive(o);
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (other != null && (object)o == null)
				return false;
			return this == o;
		}

		public override int GetHashCode()
		{
			return m_instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!IsAlive(obj))
				return;
			EngineHost.ScheduleDestroy(obj, Time.time + t);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			Component c = target as Component;
			if ((object)c != null)
				go = c.gameObject;
			if ((object)go != null)
				go.transform.root.gameObject.m_keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in EngineHost.s_scene)
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.m_components)
					if (IsAlive(c) && type.IsInstanceOfType(c))
						return c;
			}
			return null;
		}

		public static Object Instantiate(Object original)
		{
			return Instantiate(original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiate(original, new PosRot { position = position, rotation = rotation });
		}

		class PosRot
		{
			public Vector3 position;
			public Quaternion rotation;
		}

		static Object Instantiate(Object original, PosRot at)
		{
			if (!IsAlive(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			Component srcComp = original as Component;
			if ((object)srcComp != null)
				srcGo = srcComp.gameObject;
			if ((object)srcGo == null)
				return original.CloneAsset();

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = GameObject.CloneTree(srcGo, null, map);
			copy.name = srcGo.name + "(Clone)";
			if (at != null)
			{
				copy.transform.position = at.position;
				copy.transform.rotation = at.rotation;
			}
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component from = pair.Key as Component;
				if ((object)from != null && !(from is Transform))
					((Component)pair.Value).CopyFieldsFrom(from, map);
			}
			copy.EnterScene();
			if ((object)srcComp != null)
				return map[srcComp];
			return copy;
		}

		// Assets that are not GameObjects (textures, clips...) are copied member by member.
		internal virtual Object CloneAsset()
		{
			Object o = (Object)MemberwiseClone();
			o.m_instanceId = --s_nextId;
			o.name = name + "(Clone)";
			return o;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			return (ScriptableObject)Activator.CreateInstance(type, true);
		}
	}
}
