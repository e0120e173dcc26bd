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
			Vector2 pos = Vector2.zero;
			for (GUIQuadObj q = quad; q != null; q = q.mParent)
				pos = pos + q.Location;
			Rect rect = new Rect(pos.x * scale, pos.y * scale, quad.mWidth * quad.Scale.x * scale, quad.mHeight * quad.Scale.y * scale);
			EngineHost.RecordDraw(m_material.mainTexture.name, null, rect);
		}
	}
}

// Stand-in for the library's sprite handle, made by GUIQuadObj.InitQuad.
public class QuadSpriteType
{
	internal GUIQuadObj m_quad;
}
