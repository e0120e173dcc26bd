// Stand-in for the Unity engine: Transform with parent/children and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		internal Vector3 m_localPosition = Vector3.zero;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = new Vector3(1f, 1f, 1f);

		internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		/// <summary>
		/// The world scale here multiplies the local scales per axis up the parent chain and
		/// ignores rotation, and the property is internal. Unity's public lossyScale also takes the
		/// parents' rotations into account.
		/// </summary>
		internal Vector3 lossyScale
		{
			get
			{
				Vector3 s = m_localScale;
				if ((object)m_parent != null)
					s = Vector3.Scale(m_parent.lossyScale, s);
				return s;
			}
		}

		public Vector3 position
		{
			get
			{
				if ((object)m_parent == null)
					return m_localPosition;
				return m_parent.TransformPoint(m_localPosition);
			}
			set
			{
				if ((object)m_parent == null)
					m_localPosition = value;
				else
					m_localPosition = m_parent.InverseTransformPoint(value);
			}
		}

		public Quaternion rotation
		{
			get
			{
				if ((object)m_parent == null)
					return m_localRotation;
				return m_parent.rotation * m_localRotation;
			}
			set
			{
				if ((object)m_parent == null)
					m_localRotation = value;
				else
					m_localRotation = Quaternion.Inverse(m_parent.rotation) * value;
			}
		}

		/// <summary>
		/// Only a getter in this stub; Unity's eulerAngles can also be set.
		/// </summary>
		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
		}

		/// <summary>
		/// Read-only here, while Unity's right can also be set.
		/// </summary>
		public Vector3 right
		{
			get { return rotation * new Vector3(1f, 0f, 0f); }
		}

		/// <summary>
		/// Internal here, unlike Unity, where TransformPoint and InverseTransformPoint are public.
		/// </summary>
		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
			if ((object)m_parent == null)
				return local;
			return m_parent.TransformPoint(local);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			if ((object)m_parent != null)
				p = m_parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
			return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		internal Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.m_parent != null)
					t = t.m_parent;
				return t;
			}
		}

		// Setting the parent keeps the world position, rotation and scale, as in Unity.
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if ((object)value == (object)m_parent)
					return;
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				if ((object)m_parent != null)
					m_parent.m_children.Remove(this);
				m_parent = value;
				EngineHost.s_changes++;
				if ((object)value != null)
				{
					value.m_children.Add(this);
					Vector3 ps = value.lossyScale;
					m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				}
				else
					m_localScale = scale;
				position = pos;
				rotation = rot;
				// a child follows its new root in or out of the scene
				GameObject go = m_gameObject;
				bool prefab = (object)value != null && value.m_gameObject.m_isPrefab;
				if (go.m_isPrefab != prefab && !go.m_destroyed)
				{
					GameObject.SetPrefabTree(go, prefab);
					if (!prefab)
						go.RunPendingAwake();
				}
				else if (!prefab)
					go.RunPendingAwake();
			}
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.m_children)
					if (child.m_gameObject.name == part)
					{
						next = child;
						break;
					}
				if ((object)next == null)
					return null;
				t = next;
			}
			return t;
		}

		public int childCount
		{
			get { return m_children.Count; }
		}

		public int GetChildCount()
		{
			return m_children.Count;
		}

		public Transform GetChild(int index)
		{
			return m_children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return m_children.ToArray().GetEnumerator();
		}
	}
}
