// Stand-in for GUIHelper, the immediate-mode line-drawing helper.
using System;
using UnityEngine;

public static class GUIHelper
{
	static Texture2D m_lineTex;

	// A one-pixel line drawn as a GUI texture in the current GUI.color; exact for the axis-parallel lines the
	// scripts draw (a slanted line would cover its bounding rect).
	public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color)
	{
		if (m_lineTex == null)
		{
			m_lineTex = new Texture2D(1, 1, TextureFormat.RGB24, false);
			m_lineTex.name = "GUIHelper.line";
		}
		Color savedColor = GUI.color;
		GUI.color = color;
		float x = Math.Min(pointA.x, pointB.x);
		float y = Math.Min(pointA.y, pointB.y);
		GUI.DrawTexture(new Rect(x, y, Math.Max(Math.Abs(pointB.x - pointA.x), 1f), Math.Max(Math.Abs(pointB.y - pointA.y), 1f)), m_lineTex);
		GUI.color = savedColor;
	}
}
