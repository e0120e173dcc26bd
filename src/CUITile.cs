/*
 * A CTile that adds three effect objects (dora, select and tsumo), each parented to the tile body
 * and hidden by default. LoadUIEffect must run before the effect toggles have anything to act on.
 * The select and tsumo effects play their animation when shown, and Update hides them once it
 * stops. SetType picks the face by rewriting the body mesh's UVs, and animation events reach
 * OnAnimationEvent, which acts only on animEnd.
 */
using System;
using UnityEngine;

public class CUITile : CTile{

    GameObject m_goUIDoraEffect = null;
    GameObject m_goUISelectEffect = null;
    GameObject m_goUITsumoEffect = null;

    public Rect m_2Drect = new Rect();

	/// <summary>
	/// Needs a child named i_tile with an Animation, and a scene object named Game carrying CGame.
	/// The back texture comes from that game's settings.
	/// </summary>
	void Start () {
        GameObject goTile = CUtil.FindChild(gameObject, "i_tile");
        m_AnimTarget = goTile.GetComponent(typeof(Animation)) as Animation;

        GameObject goGameMgr = GameObject.Find("Game");
        m_scpGame = goGameMgr.GetComponent(typeof(CGame)) as CGame;

        UIDoraEffect(false);
        UISelectEffect(false);
        UITsumoEffect(false);

        SetBackTexture( m_scpGame.m_scpGlobal.m_scpSetting.m_eTileBackType);
	}

	void Update () {
        UpdateUIEffect();
	}

    /// <summary>
    /// Clears the dora effect on each start-up but leaves the select and tsumo effects as they
    /// were.
    /// </summary>
    public override void StartUp(short index, GlobalDefines.MJ_TILE_TYPE type) {
        base.StartUp(index, type);
        UIDoraEffect(false);
    }

    /// <summary>
    /// Calls Reset on the i_tile child's CUITileAnimEvent, whose Reset has an empty body.
    /// </summary>
    public override void RegisterAnimEvent() {
        GameObject goTile = CUtil.FindChild(gameObject, "i_tile");
        CUITileAnimEvent eventScp = goTile.GetComponent(typeof(CUITileAnimEvent)) as CUITileAnimEvent;
        eventScp.Reset();
    }

    public override void Show(bool bShow) {
        base.Show(bShow);
        if (bShow == false) {
            UISelectEffect(false);
            UIDoraEffect(false);
            UITsumoEffect(false);
        }
    }

    public override void SetType(GlobalDefines.MJ_TILE_TYPE type) {
        m_tile_type = type;

        MeshFilter mf = m_goBody.GetComponentInChildren(typeof(MeshFilter)) as MeshFilter;
        Vector2[] uvs = (Vector2[])mf.mesh.uv.Clone();

        // The face index is type minus one, with type 0 mapped to entry 34; for example, type 3
        // reads m_TileUVs[2].
        int index = (int)type - 1;
        if (type == 0) {
            index = 34;
        }

        // Each face spans 0.125 in u and v, so the four corners are the stored origin plus 0 or
        // 0.125 on each axis. The mesh needs at least four UVs.
        uvs[0] = m_TileUVs[index];
        uvs[1] = m_TileUVs[index] + new Vector2(0.125f, 0.0f);
        uvs[2] = m_TileUVs[index] + new Vector2(0.0f, 0.125f);
        uvs[3] = m_TileUVs[index] + new Vector2(0.125f, 0.125f);

        // The array must be assigned back, because mesh.uv returns a copy and editing it alone
        // would not change the mesh.
        mf.mesh.uv = uvs;
    }

    /// <summary>
    /// A prefab that fails to load leaves its field null, and the matching toggle then does
    /// nothing. Each call instantiates new objects and overwrites the fields.
    /// </summary>
    public void LoadUIEffect() {
        System.Object res_Dora;
        GameObject prefab_Dora;

        res_Dora = CResourceManager.Instance.Load("3DEffect/prefabs/eatpae_brink_pae_low", "prefab");
        prefab_Dora = res_Dora as GameObject;
        if (prefab_Dora != null) {
            m_goUIDoraEffect = (GameObject)GameObject.Instantiate(prefab_Dora);
            CUtil.setParentKeepLocalPos(m_goUIDoraEffect, m_goBody);
        }
        UIDoraEffect(false);

        System.Object res_Select;
        GameObject prefab_Select;

        res_Select = CResourceManager.Instance.Load("3DEffect/prefabs/pae_choice_low", "prefab");
        prefab_Select = res_Select as GameObject;
        if (prefab_Select != null) {
            m_goUISelectEffect = (GameObject)GameObject.Instantiate(prefab_Select);
            CUtil.setParentKeepLocalPos(m_goUISelectEffect, m_goBody);
        }
        UISelectEffect(false);

        System.Object res_Tsumo;
        GameObject prefab_Tsumo;

        res_Tsumo = CResourceManager.Instance.Load("3DEffect/prefabs/j_effect02", "prefab");
        prefab_Tsumo = res_Tsumo as GameObject;
        if (prefab_Tsumo != null) {
            m_goUITsumoEffect = (GameObject)GameObject.Instantiate(prefab_Tsumo);
            CUtil.setParentKeepLocalPos(m_goUITsumoEffect, m_goBody);
        }
        UITsumoEffect(false);
    }

    public void UIDoraEffect(bool bShow) {
        if (m_goUIDoraEffect) {
            // Only the root object's renderer is switched; the object stays active and child
            // renderers are left as they are.
            m_goUIDoraEffect.renderer.enabled = bShow;
        }
    }

    public void UISelectEffect(bool bShow) {

        if (m_goUISelectEffect) {

            // Switches the object's active flag and every child renderer together. Showing the
            // effect also starts its animation.
            m_goUISelectEffect.active = bShow;

            Renderer[] renderers = m_goUISelectEffect.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers) {
                renderer.enabled = bShow;
            }

            if (bShow) {
                m_goUISelectEffect.animation.Play();
            }

        }
    }

    public void UITsumoEffect(bool bShow) {
        if (m_goUITsumoEffect) {

            m_goUITsumoEffect.active = bShow;

            Renderer[] renderers = m_goUITsumoEffect.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers) {
                renderer.enabled = bShow;
            }

            if (bShow) {
                m_goUITsumoEffect.animation.Play();
            }

        }
    }


    /// <summary>
    /// Hides the select and tsumo effects once their animation has finished, so each show plays the
    /// effect once.
    /// </summary>
    void UpdateUIEffect() {
        if (m_goUISelectEffect && m_goUISelectEffect.active && !m_goUISelectEffect.animation.isPlaying) {
            this.UISelectEffect(false);
        }
        if (m_goUITsumoEffect && m_goUITsumoEffect.active && !m_goUITsumoEffect.animation.isPlaying) {
            this.UITsumoEffect(false);
        }
    }

    /// <summary>
    /// Land, slide and other tags are ignored here; only the end of a clip clears the playing flag.
    /// </summary>
    protected override void OnAnimationEvent(AnimationEvent animEvent) {
        if (animEvent.stringParameter == "animEnd") {
            m_bAnimPlay = false;
        }
    }

}
