// Stand-in for GUIQuadMgr of the GUI quad library: one atlas material and its sprites. Nothing is rendered; on
// each repaint the visible sprites are handed to the engine's draw record with their screen rects.
using System.Collections.Generic;
using UnityEngine;

public class GUIQuadMgr : MonoBehaviour
{
	// the game's UI layout is 960 x 640 (wider on wider screens)
	const float UI_HEIGHT = 640f;

	GUIManager.Layers m_layer;
	Material m_material;
	List<QuadSpriteType> m_sprites = new List<QuadSpriteType>();

	public GUIManager.Layers LayerNumber
	{
		set { m_layer = value; }
	}

	public Material material
	{
		get
		{
			if (m_material == null)
				m_material = new Material(Shader.Find("GUIManager"));
			return m_material;
		}
	}

	public void RemoveSprite(QuadSpriteType s)
	{
		m_sprites.Remove(s);
	}

	public void ReleaseQuadMgr()
	{
		m_sprites.Clear();
		if (m_material != null)
			m_material.mainTexture = null;
	}

	internal QuadSpriteType AddSprite(GUIQuadObj quad)
	{
		QuadSpriteType s = new QuadSpriteType();
		s.m_quad = quad;
		m_sprites.Add(s);
		return s;
	}

	// Quads lie under every IMGUI draw, the nearer layers over the farther.
	void OnGUI()
	{
		GUI.depth = 1000 + (int)m_layer;
		if (Event.current.type != EventType.Repaint || m_material == null || m_material.mainTexture == null)
			return;
		float scale = Screen.height / UI_HEIGHT;
		foreach (QuadSpriteType s in m_sprites)
		{
			GUIQuadObj quad = s.m_quad;
			if (quad == null || !quad.Visible || quad.Tint.a <= 0f || !quad.gameObject.active)
				continue;
			// two opposite corners, through the transforms so that the rotations of the quad and its parents count
			Vector2 a = ToScreen(quad.transform, Vector3.zero);
			Vector2 b = ToScreen(quad.transform, new Vector3(-quad.mWidth * quad.Scale.x, -quad.mHeight * quad.Scale.y, 0f));
			Rect rect = Rect.MinMaxRect(System.Math.Min(a.x, b.x) * scale, System.Math.Min(a.y, b.y) * scale, System.Math.Max(a.x, b.x) * scale, System.Math.Max(a.y, b.y) * scale);
			EngineHost.RecordDraw(m_material.mainTexture.name, null, rect);
		}
	}

	// A point of a quad's local space in UI pixels: up the transforms to the UI root (the GUIManager's object, under
	// which every layer and result UI sits; a quad may hang under a quad of another layer), then out of the mirrored
	// UI space. Rounded to 1/100 px against the noise of the rotations and the layers' 0.001 nudge; 0 - v turns -0 into 0.
	Vector2 ToScreen(Transform t, Vector3 p)
	{
		for (; t != null && t.GetComponent(typeof(GUIManager)) == null; t = t.parent)
			p = t.localPosition + t.localRotation * p;
		return new Vector2(0f - (float)System.Math.Round(p.x, 2), 0f - (float)System.Math.Round(p.y, 2));
	}
}

// Stand-in for the library's sprite handle, made by GUIQuadObj.InitQuad.
public class QuadSpriteType
{
	internal GUIQuadObj m_quad;
}
