// Stand-in for the Unity engine: rendering and scene components, storage only (nothing is rendered,
// no physics).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_materials = new Material[] { new Material((Shader)null) };

		public bool enabled { get; set; } = true;

		// as Renderer.material in Unity, each copy gets its own materials
		internal override void CopyFieldsFrom(Component from, Dictionary<Object, Object> map)
		{
			base.CopyFieldsFrom(from, map);
			Material[] own = new Material[m_materials.Length];
			for (int i = 0; i < own.Length; i++)
				own[i] = (Material)m_materials[i].CloneAsset();
			m_materials = own;
		}

		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }

		public Material material
		{
			// Unity copies the shared material on the first read of material; this stub returns
			// the stored one as is.
			get { return m_materials[0]; }
			set { m_materials[0] = value; }
		}

		public Material[] materials
		{
			get { return m_materials; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class Mesh : Object
	{
		internal override Object CloneAsset()
		{
			Mesh m = (Mesh)base.CloneAsset();
			m.uv = (Vector2[])uv.Clone();
			m.vertices = (Vector3[])vertices.Clone();
			m.triangles = (int[])triangles.Clone();
			return m;
		}

		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh { get; set; } = new Mesh();

		// as MeshFilter.mesh in Unity, each copy gets its own mesh
		internal override void CopyFieldsFrom(Component from, Dictionary<Object, Object> map)
		{
			base.CopyFieldsFrom(from, map);
			if ((object)mesh != null)
				mesh = (Mesh)mesh.CloneAsset();
		}
	}

	public sealed class Camera : Behaviour
	{
		public float fov { get; set; } = 60f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public float orthographicSize { get; set; } = 5f;
	}

	public class GUIElement : Behaviour
	{
	}

	public sealed class GUITexture : GUIElement
	{
		public Color color { get; set; }
		public Rect pixelInset { get; set; }
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; }
		public Font font { get; set; }
		public TextAnchor anchor { get; set; }
	}

	public sealed class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
	}

	public struct LayerMask
	{
		static Dictionary<string, int> s_layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};

		// user layers get numbers from 8 on, in the order they are asked for
		public static int NameToLayer(string layerName)
		{
			int layer;
			// Unity gives -1 for a layer name that is not defined; this stub never does.
			if (!s_layers.TryGetValue(layerName, out layer))
			{
				layer = 8 + s_layers.Count - 5;
				s_layers[layerName] = layer;
			}
			return layer;
		}
	}
}
