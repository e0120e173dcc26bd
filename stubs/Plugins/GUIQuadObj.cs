// Stand-in for GUIQuadObj of the GUI quad library: one textured quad of a GUIQuadMgr's atlas, on its own GameObject.
// Location is in UI pixels (relative to mParent once parented); the transform follows it in the mirrored UI space
// that CUiPhoto.setPosition and CSceneHud.AddText also use (local position = -Location).
using UnityEngine;

public class GUIQuadObj : MonoBehaviour
{
	public enum ColliderType
	{
		None
	}

	public int mUiEnum;
	public float mDepth;
	public int mWidth;
	public int mHeight;
	public Vector2 mUV;
	public ColliderType mCollider;
	public GUIQuadObj mParent;

	Vector2 m_location;
	Vector3 m_rotation;
	Vector2 m_scale = new Vector2(1f, 1f);
	Color m_tint = Color.white;
	bool m_visible = true;
	QuadSpriteType m_sprite;

	public Vector2 Location
	{
		get { return m_location; }
		set
		{
			m_location = value;
			UpdateTransform();
		}
	}

	public Vector3 Rotation
	{
		get { return m_rotation; }
		set
		{
			m_rotation = value;
			UpdateTransform();
		}
	}

	public Vector2 Scale
	{
		get { return m_scale; }
		set { m_scale = value; }
	}

	public Color Tint
	{
		get { return m_tint; }
		set { m_tint = value; }
	}

	public bool Visible
	{
		get { return m_visible; }
		set { m_visible = value; }
	}

	public int Width
	{
		get { return mWidth; }
	}

	public QuadSpriteType QuadSprite
	{
		get { return m_sprite; }
	}

	public void InitQuad(GUIQuadMgr mgr)
	{
		m_sprite = mgr.AddSprite(this);
	}

	public void UpdateTransform()
	{
		transform.localPosition = new Vector3(-m_location.x, -m_location.y, mDepth);
		transform.localRotation = Quaternion.Euler(m_rotation.x, m_rotation.y, m_rotation.z);
	}
}
