/*
 * Wraps one quad GameObject that shows a texture, together with a uid and a type, and the type
 * picks the quad's depth. The quad is created on the first setPhoto call. Until then, setView,
 * setPosition and setSize do nothing and getView returns false. release destroys the quad and
 * restores the defaults, so the next setPhoto builds a fresh one.
 */
#region

using UnityEngine;

#endregion

public class CUiPhoto
{
    public enum eType
    {
        PT_USERRANK,
        PT_AVATA,
        PT_TITLE,
        PT_RANK,
    }

    private uint m_uid;
    private GameObject m_goUi;
    /// <summary>
    /// PT_AVATA is the default, and release restores it.
    /// </summary>
    private eType m_type = eType.PT_AVATA;

    public void setUid(uint uid)
    {
        m_uid = uid;
    }

    public uint getUid()
    {
        return m_uid;
    }

    public void setType(eType type)
    {
        m_type = type;
    }

    public eType getType()
    {
        return m_type;
    }

    public void setView(bool _view)
    {
        if (m_goUi != null)
        {
            m_goUi.active = _view;
        }
    }

    public bool getView()
    {
        if (m_goUi != null)
        {
            return m_goUi.active;
        }
        return (false);
    }

    public void setPhoto(Texture2D tex)
    {
        // Unity's bool conversion also treats a destroyed object as absent, so a destroyed quad
        // gets rebuilt here.
        if (!m_goUi)
        {
            m_goUi = new GameObject();
            m_goUi.name = "Photo : " + tex.name;
            m_goUi.layer = LayerMask.NameToLayer("UITileLayer");
            m_goUi.transform.localPosition = Vector3.zero;
            m_goUi.AddComponent("MeshFilter");
            m_goUi.AddComponent("MeshRenderer");

            MeshRenderer mr = m_goUi.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
            mr.castShadows = false;
            mr.receiveShadows = false;

            // Each new quad gets its own material that uses the texture.
            Material mat = new Material(Shader.Find("GUIManager"));
            mat.name = "mat";
            mat.mainTexture = tex;
            mr.renderer.material = mat;

            MeshFilter mf = m_goUi.GetComponent(typeof(MeshFilter)) as MeshFilter;
            mf.mesh = new Mesh();

            // The quad grows into negative x and y from its origin, one unit per texture pixel. A
            // 64 by 64 texture gives corners (0,0), (0,-64), (-64,-64) and (-64,0).
            Vector3[] vert = new Vector3[4];
            vert[0] = new Vector3(0.0f, 0.0f, 0.0f);
            vert[1] = new Vector3(0.0f, -mat.mainTexture.height, 0.0f);
            vert[2] = new Vector3(-mat.mainTexture.width, -mat.mainTexture.height, 0.0f);
            vert[3] = new Vector3(-mat.mainTexture.width, 0.0f, 0.0f);

            mf.mesh.vertices = vert;

            Vector2[] uv = new Vector2[4];
            uv[0] = new Vector2(0.0f, 1.0f); // left, top
            uv[1] = new Vector2(0.0f, 0.0f); // left, bottom
            uv[2] = new Vector2(1.0f, 0.0f); // right, bottom
            uv[3] = new Vector2(1.0f, 1.0f); // right, top

            mf.mesh.uv = uv;
            // The indices split the quad into two triangles that share the edge from vertex 1 to
            // vertex 3.
            mf.mesh.triangles = new[] { 0, 3, 1, 1, 3, 2 };
        }
        else
        {
            // For an existing quad only the texture and vertices are replaced. The UVs and
            // triangles stay the same, and any earlier setSize is overwritten by the new texture
            // size.
            MeshRenderer mr = m_goUi.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
            mr.renderer.material.mainTexture = tex;

            Vector3[] vert = new Vector3[4];
            vert[0] = new Vector3(0.0f, 0.0f, 0.0f);
            vert[1] = new Vector3(0.0f, -tex.height, 0.0f);
            vert[2] = new Vector3(-tex.width, -tex.height, 0.0f);
            vert[3] = new Vector3(-tex.width, 0.0f, 0.0f);

            MeshFilter mf = m_goUi.GetComponent(typeof(MeshFilter)) as MeshFilter;
            mf.mesh.vertices = vert;
        }
    }

    public void setPosition(GameObject go, Vector2 pos)
    {
        setPosition(go, pos, 0);
    }

    public void setPosition(GameObject go, Vector2 pos, float offDepth)
    {
        // The depths are 91 for user rank, 92 for avatar, 93 for title and 100 for rank. The z
        // value is depth + offDepth - 90, so an avatar with no offset lands at z 2. A title is
        // also moved 128 further down.
        float depth = 91;
        switch (m_type)
        {
            case eType.PT_USERRANK:
                depth = 91;
                break;

            case eType.PT_AVATA:
                depth = 92;
                break;

            case eType.PT_TITLE:
                depth = 93;
                pos.y += 128.0f;
                break;

            case eType.PT_RANK:
                depth = 100; //91 ~ 100 rank icon
                break;
        }

        if (m_goUi != null)
        {
            // A null go keeps the current parent and only moves the quad.
            if (go != null)
            {
                m_goUi.transform.parent = go.transform;
            }

            m_goUi.transform.localPosition = new Vector3(-pos.x, -pos.y, depth + offDepth - 90.0f);
            m_goUi.transform.localRotation = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);
        }
    }

    /// <summary>
    /// Resizes the quad's vertices without touching the UVs, so the whole texture stretches to the
    /// new size.
    /// </summary>
    public void setSize(Vector2 size)
    {
        if (!m_goUi)
        {
            return;
        }

        Vector3[] vert = new Vector3[4];
        vert[0] = new Vector3(0.0f, 0.0f, 0.0f);
        vert[1] = new Vector3(0.0f, -size.y, 0.0f);
        vert[2] = new Vector3(-size.x, -size.y, 0.0f);
        vert[3] = new Vector3(-size.x, 0.0f, 0.0f);

        MeshFilter mf = m_goUi.GetComponent(typeof(MeshFilter)) as MeshFilter;
        mf.mesh.vertices = vert;
    }

    /// <summary>
    /// Clears the uid, destroys the quad and resets the type, so the object can be reused for
    /// another photo.
    /// </summary>
    public void release()
    {
        m_uid = 0;
        if (m_goUi != null)
        {
            Object.Destroy(m_goUi);
        }

        m_goUi = null;
        m_type = eType.PT_AVATA;
    }
};
